/*
 * Awards coins for time spent away from the game. Update writes the current local time to
 * PlayerPrefs every frame. On the next launch, Awake parses that stamp, turns the whole minutes
 * away into a coin amount, and shows the offline panel if at least one minute passed.
 * CollectHandle pays the amount once, while Collectx2Handle shows a video through the ad system
 * and pays double only on a SUCCEED result. totalEarned is static, so every instance shares it.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
public class OfflineEarningTimer : MonoBehaviour
{
    public static int totalEarned = 0;//获得的离线金币

    DateTime currentTime;
    DateTime lastTime;
    string lastQuitTime;

    public Text earnedText;
    public GameObject offLineBar;//离线收益弹窗UI

    public GameObject CollectBtnx2;

    public Text CollectText;
    public Text Collectx2Text;

    public int offlineMultiplier;//离线收益倍率
    private string[] lastTimeSplitted;

    int currHour;
    int currMinute;
    int currSecond;

    int lastHour;
    int lastMinute;
    int lastSecond;


    int currDay;
    int currMonth;
    int currYear;

    int lastDay;
    int lastMonth;
    int lastYear;

    private void Awake()
    {

        // The double-collect button shows only when both IsOpen and IsVideoFlag are true.
        if (Ad.AdsSystem.GetInstance().IsOpen)
            CollectBtnx2.SetActive(Ad.AdsSystem.GetInstance().IsVideoFlag);
        else
            CollectBtnx2.SetActive(false);


        currentTime = System.DateTime.Now;//获取现在的时间
        lastTimeSplitted = new string[6];

        offlineMultiplier = PlayerPrefs.GetInt("OfflineEarnValue", 1);//初始离线收益倍率
        Debug.Log(offlineMultiplier);


        //存储时间
        lastQuitTime = PlayerPrefs.GetString("SavedTime", System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));//获取获取上次记录的时间


        // This format must match the one Update writes; with no saved stamp the default is now,
        // which gives zero minutes and no panel.
        System.DateTime endTime = DateTime.ParseExact(lastQuitTime, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);


        double minuteTime = (currentTime - endTime).TotalMinutes;

        if ((int)minuteTime >= 1)//大于1分钟
        {
            Debug.Log("take earning" + minuteTime);
            // Time away is capped at 480 minutes; e.g. 600 minutes with earning_level 3 gives 480
            // * 3 * 3 = 4320 coins.
            minuteTime = Mathf.Clamp((int)minuteTime, 1, 480);
            totalEarned = (int)minuteTime * PlayerPrefs.GetInt("earning_level", 1) * PlayerPrefs.GetInt("earning_level", 1);//计算获得的离线金币数

            CollectText.text = totalEarned.ToString();
            Collectx2Text.text = string.Empty + totalEarned * 2;
            offLineBar.SetActive(true);//显示离线收益的面板

        }
        else
            Debug.Log("less than a minute");

    }

    /// <summary>
    /// 记录当前时间
    /// </summary>
    private void Update()
    {
        lastTime = System.DateTime.Now;//获取现在的时间
        string curTime = lastTime.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);//时间转换成字符串
        PlayerPrefs.SetString("SavedTime", curTime);//转换成的字符串写入
    }



    /// <summary>
    /// 收集金币
    /// </summary>
    public void CollectHandle()
    {
        GameManager._gameManager.SetCoin(PlayerPrefs.GetInt("Coin") + totalEarned);
        offLineBar.SetActive(false);
    }

    /// <summary>
    /// 观看视频获得双倍金币
    /// </summary>
    public void Collectx2Handle()
    {
        Ad.AdsSystem.GetInstance().ShowVideo(ShowVideoResult);
    }

    private void ShowVideoResult(string obj)
    {
        // Any result other than SUCCEED closes the panel without paying.
        if (obj == "SUCCEED")
        {
            GameManager._gameManager.SetCoin(PlayerPrefs.GetInt("Coin") + (totalEarned * 2));
            offLineBar.SetActive(false);
        }
        else
        {
            offLineBar.SetActive(false);
        }

    }
}
