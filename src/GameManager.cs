/*
 * Runs the menu, HUD and end-of-run screens for a level, and keeps the persistent economy in
 * PlayerPrefs: the coin total, the upgrade levels, and the speed and gold-per-pickup values
 * derived from them. Start builds moduleDict from the inspector list and fills each upgrade panel.
 * After that, the tab buttons and Buy methods look panels up by ModuleType. PlayerController adds
 * to CurrentCollectedCoin during a run and calls ShowGameOver or ShowWinUI. The collect methods
 * then bank the run's coins, record win or loss in switch_terrain and reload the active scene, so
 * each run starts in a fresh scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake; PlayerController reaches the manager only through this static.
    /// </summary>
    public static GameManager _gameManager;
    /// <summary>
    /// Read every frame by PlayerController to pick its behaviour; PlayButton sets Playing.
    /// </summary>
    public GameState gameState;

    public GameObject mCanvas;
    public AudioSource bgMusic;

    public Text TotalCoin;

    public Image EarningButtonImg;
    public Image SettingImg;
    public Image GoldImg;
    public Image SpeedImg;

    public GameObject evaluation;
    public GameObject SettingPage;

    public GameObject MenuUI;
    public GameObject HUdUI;
    public GameObject GameWinUI;
    [Header("GameOver")]
    public GameObject GameOverUI;
    public GameObject CoinEarnedAfterGameOver;
    public GameObject Particleobj;
    public GameObject OverCollectx2Btn;
    public GameObject WinCollectx2Btn;
    public GameObject LoseImage;

    [Header("HUDUI")]
    public Text CurrentPos;
    public Text CurrentLevelNo;
    public Text NextLevelNo;
    public Image ProgessBar;

    [Header("GameOverUi")]
    public Text EarnedMoney;
    public Text DoubleEarnedMoney;
    public Text ActualCoinText;

    [Header("LevelFinishUi")]
    public Text EarnedMoneyWin;
    public Text DoubleEarnedMoneyWin;
    public Text ActualCoinWinText;
    public GameObject coinafterfinish;
    /// <summary>
    /// Coins earned in the current run. PlayerController adds to it, and only the collect methods
    /// move it into the persistent Coin total.
    /// </summary>
    public int CurrentCollectedCoin = 0;

    [Header("Earning ")]
    public int[] priseForEarning;

    [Header("MaxSpeed")]
    public int[] priseForMaxSpeed;

    [Header("Speeding")]
    public int[] priseForSpeeding;

    public List<UIInfoModule> uIInfoModules = new List<UIInfoModule>();
    public List<Achievement> achievements = new List<Achievement>();
    /// <summary>
    /// Filled in Start. Add throws if uIInfoModules holds the same ModuleType twice, and the tab
    /// and Buy methods throw if any of the three types is missing.
    /// </summary>
    public Dictionary<ModuleType, UIInfoModule> moduleDict = new Dictionary<ModuleType, UIInfoModule>();


    //存储速度加成，金币加成，离线提升
    public Text EarningCostText;
    public Text SpeedCostText;
    public Text CoinCostText;

    public Text CoinLevelText;
    public Text SpeedLevelText;
    public Text EarnLevelText;

    public Text CurrSpeedText;
    public Text CurrGoldText;


    public Text Coins;

    public Sprite[] speedSprites;
    public Sprite[] goldSprites;
    public Sprite[] earnSprites;
    public Sprite[] settingSprites;


    private bool isCoinChange;


    void Awake()
    {
        _gameManager = this;
        mCanvas.SetActive(true);
        // init_speed is rewritten to 29 on every Awake, so CalculateSpeedUp scales from 29 unless
        // the key is deleted afterwards.
        SetPrefs("init_speed", 29);
    }
    public void ShowRank()
    {
        RankNum.SortNumRank(500);
    }
    // Use this for initialization
    void Start()
    {
        MenuUI.SetActive(true);
        HUdUI.SetActive(false);
        GameOverUI.SetActive(false);
        GameWinUI.SetActive(false);

        // Stores the speed for the current upgrade level; PlayerController reads curr_speed on its
        // Start. Example: speed_up_level 1 gives 1.05 × 29 = 30.45.
        PlayerPrefs.SetFloat("curr_speed", CalculateSpeedUp());

        for (int i = 0; i < uIInfoModules.Count; ++i)
        {
            UIInfoModule info = uIInfoModules[i];

            string cost = string.Empty;
            string level = string.Empty;
            string title = string.Empty;
            string desc = string.Empty;

            // Only SpeedUp, GoldEarn and OffEarn are handled; a module of any other type is shown
            // with empty strings.
            if (info.module == ModuleType.SpeedUp)
            {
                moduleDict.Add(ModuleType.SpeedUp, info);

                title = "速度提升";
                cost = string.Empty + CalaculateCostCoin(GetPrefs("speed_up_level", 1));
                level = "LV." + GetPrefs("speed_up_level", 1);
                desc = "速度:" + PlayerPrefs.GetFloat("curr_speed");
            }
            else if (info.module == ModuleType.GoldEarn)
            {
                moduleDict.Add(ModuleType.GoldEarn, info);

                title = "金币提升";
                cost = string.Empty + CalaculateCostCoin(GetPrefs("gold_level", 1));
                level = "LV." + GetPrefs("gold_level", 1);
                // Gold per pickup is the level squared, the same formula as CalculateGetGold.
                desc = "金币：" + GetPrefs("gold_level", 1) * GetPrefs("gold_level", 1);
            }
            else if (info.module == ModuleType.OffEarn)
            {
                moduleDict.Add(ModuleType.OffEarn, info);

                title = "离线赚取";

                cost = string.Empty + CalaculateCostCoin(GetPrefs("earning_level", 1));
                level = "LV." + GetPrefs("earning_level", 1);
                desc = "获得: " + GetPrefs("earning_level", 1) * GetPrefs("earning_level", 1) + "/分钟";
            }

            info.Title.text = title;
            info.SetModleInfo(cost, level, desc);
        }

        // Opens the speed tab by default, which depends on moduleDict being filled by the loop
        // above.
        SpeedButton();
        evaluation.SetActive(false);
        // Paired with the removal in OnDestroy, so a manager destroyed by a scene reload is no
        // longer called.
        EventManager.Instance.AddEventListener(Ad.AdsSystem.EVALUATION, evaluationHandle);
    }


    /// <summary>
    /// Eases the shown total (TempData.LastCoin) toward the stored total by 5% of the gap per
    /// frame, at least 1 and never past the target. Example: shown 0 and stored 1000 steps by 50,
    /// then 47; a gap of 10 gives 0.5, which is clamped up to 1. It does nothing while the counter
    /// is hidden.
    /// </summary>
    public void UpdateCoin()
    {
        if (SingletonMonoBehaviour<TempData>.instance.LastCoin != GetCoin() && TotalCoin.gameObject.activeInHierarchy)
        {
            //初始化定义开始分数
            if (SingletonMonoBehaviour<TempData>.instance.isFirst)
            {
                SingletonMonoBehaviour<TempData>.instance.LastCoin = GetCoin();
                TotalCoin.text = string.Empty + SingletonMonoBehaviour<TempData>.instance.LastCoin;
                SingletonMonoBehaviour<TempData>.instance.isFirst = false;
            }
            else if (SingletonMonoBehaviour<TempData>.instance.LastCoin < GetCoin())
            {
                SingletonMonoBehaviour<TempData>.instance.LastCoin += (int)Mathf.Clamp(0.05f * (GetCoin() - SingletonMonoBehaviour<TempData>.instance.LastCoin), 1, GetCoin() - SingletonMonoBehaviour<TempData>.instance.LastCoin);
                TotalCoin.text = string.Empty + SingletonMonoBehaviour<TempData>.instance.LastCoin;
            }
            else if (SingletonMonoBehaviour<TempData>.instance.LastCoin > GetCoin())
            {
                SingletonMonoBehaviour<TempData>.instance.LastCoin -= (int)Mathf.Clamp(0.05f * (SingletonMonoBehaviour<TempData>.instance.LastCoin - GetCoin()), 1, SingletonMonoBehaviour<TempData>.instance.LastCoin - GetCoin());
                TotalCoin.text = string.Empty + SingletonMonoBehaviour<TempData>.instance.LastCoin;
            }
        }
    }

    /// <summary>
    /// param must be a boxed bool or the cast throws. If the inspector reference is gone, the panel
    /// is found by its hierarchy path, and making it the last sibling draws it above the other
    /// canvas children.
    /// </summary>
    private void evaluationHandle(object param)
    {
        Debug.Log(param);
        if (evaluation == null)
        {
            evaluation = GameObject.Find("Canvas/EvaluationPanel");
        }
        Debug.Log(evaluation);
        evaluation.SetActive((bool)param);
        evaluation.transform.SetAsLastSibling();
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveEventListener(Ad.AdsSystem.EVALUATION, evaluationHandle);
    }

    /// <summary>
    /// Rewrites the run totals every frame, so the x2 labels and the value multiplied by ShowWinUI
    /// appear without separate refresh calls.
    /// </summary>
    private void Update()
    {
        UpdateCoin();
        EarnedMoney.text = CurrentCollectedCoin.ToString();
        DoubleEarnedMoney.text = (CurrentCollectedCoin * 2).ToString();
        Coins.text = CurrentCollectedCoin.ToString();

        EarnedMoneyWin.text = CurrentCollectedCoin.ToString();
        DoubleEarnedMoneyWin.text = (CurrentCollectedCoin * 2).ToString();
    }


    /// <summary>
    /// Ranks the run total with RankNum.SortNumRank and fills one achievements row per entry, so
    /// the returned array needs at least achievements.Count entries.
    /// </summary>
    public void ShowWinUI()
    {
        Particleobj.SetActive(true);
        HUdUI.SetActive(false);
        GameWinUI.SetActive(true);
        GameWinUI.transform.SetAsLastSibling();

        ActualCoinWinText.text = string.Empty + CurrentCollectedCoin.ToString();

        int[] SortNum = RankNum.SortNumRank(CurrentCollectedCoin);
        for (int i = 0; i < achievements.Count; i++)
        {
            string userName = "玩家" + (i + 1);
            int userValue = SortNum[i];
            // The row whose value equals the run total is labelled as the player. A top-three
            // place multiplies CurrentCollectedCoin: first ×10, second ×5, third ×2. Example: 120
            // coins in second place becomes 600, which a collect method then banks.
            if (userValue == CurrentCollectedCoin)
            {
                userName = "你";
                if (i == 0)
                {
                    CurrentCollectedCoin *= 10;
                }
                if (i == 1)
                {
                    CurrentCollectedCoin *= 5;
                }
                if (i == 2)
                {
                    CurrentCollectedCoin *= 2;
                }
            }
            // The label shows the slot's multiplier whoever holds the slot; places after third
            // show x1.
            string rankValue;
            if (i == 0)
            {
                rankValue = "x" + 10;
            }
            else if (i == 1)
            {
                rankValue = "x" + 5;
            }
            else if (i == 2)
            {
                rankValue = "x" + 2;
            }
            else
            {
                rankValue = "x" + 1;
            }
            achievements[i].SetTextValue(userName, userValue + string.Empty, rankValue);
        }
    }

    /// <summary>
    /// The x2 button is shown only when the ad system is open and its IsVideoFlag is true.
    /// </summary>
    public void ShowWinCollect()
    {
        coinafterfinish.SetActive(true);
        if (Ad.AdsSystem.GetInstance().IsOpen)
        {
            WinCollectx2Btn.SetActive(Ad.AdsSystem.GetInstance().IsVideoFlag);
        }
        else
        {
            WinCollectx2Btn.SetActive(false);
        }
    }

    public void ShowGameOver()
    {
        HUdUI.SetActive(false);
        GameOverUI.SetActive(true);
        Ad.AdsSystem.GetInstance().GameOver();

        if (Ad.AdsSystem.GetInstance().IsOpen)
        {
            OverCollectx2Btn.SetActive(Ad.AdsSystem.GetInstance().IsVideoFlag);
        }
        else
        {
            OverCollectx2Btn.SetActive(false);
        }

        // LoseImage is raised after GameOverUI so it sits on top. The evaluation panel, if
        // showing, is raised last so it stays above both.
        GameOverUI.transform.SetAsLastSibling();

        LoseImage.transform.SetAsLastSibling();
        ActualCoinText.text = string.Empty + CurrentCollectedCoin.ToString();
        // The earned-coins panel appears 0.5 seconds after the rest of the screen.
        StartCoroutine(ActDeact(CoinEarnedAfterGameOver, 0.5f, true));
        if (evaluation.activeSelf)
        {
            evaluation.transform.SetAsLastSibling();
        }
    }

    IEnumerator ActDeact(GameObject obj, float delay, bool state)
    {
        yield return new WaitForSeconds(delay);
        obj.SetActive(state);
    }

    /// <summary>
    /// 胜利后领取金币
    /// </summary>
    public void CollectCoinAfterWin()
    {
        // switch_terrain is saved as 1 after a win and 0 after a loss before the reload; the new
        // scene starts with a new manager and the updated total.
        SetCoin(GetCoin() + CurrentCollectedCoin);
        PlayerPrefs.SetInt("switch_terrain", 1);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// 胜利让后看广告双倍领取金币
    /// </summary>
    public void CollectDoubleCoinAfterWin()
    {
        Ad.AdsSystem.GetInstance().ShowVideo(ShowWinResult);
    }

    /// <summary>
    /// 失败后领取金币
    /// </summary>
    public void CollectCoinAfterOver()
    {
        SetCoin(GetCoin() + CurrentCollectedCoin);
        PlayerPrefs.SetInt("switch_terrain", 0);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// 失败后看广告双倍领取金币
    /// </summary>
    public void CollectDoubleCoinAfterOver()
    {
        Ad.AdsSystem.GetInstance().ShowVideo(ShowOverResult);
    }

    /// <summary>
    /// Only a SUCCEED result pays double. Any other result adds nothing for this run, but the scene
    /// still reloads.
    /// </summary>
    private void ShowOverResult(string obj)
    {
        if (obj == "SUCCEED")
        {
            SetCoin(GetCoin() + CurrentCollectedCoin * 2);
        }
        PlayerPrefs.SetInt("switch_terrain", 0);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Same flow as ShowOverResult, but records a win.
    /// </summary>
    private void ShowWinResult(string obj)
    {
        if (obj == "SUCCEED")
        {
            SetCoin(GetCoin() + CurrentCollectedCoin * 2);
        }
        PlayerPrefs.SetInt("switch_terrain", 1);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Each Buy method charges the cost of the current level, raises the level by one, refreshes
    /// its panel, and greys the panel if the next level is already unaffordable. With too few coins
    /// nothing changes. The stored curr_speed is recomputed only in Start, after the next reload.
    /// </summary>
    public void BuySpeeding()
    {
        int lastSpeedShouldCost = CalaculateCostCoin(GetPrefs("speed_up_level", 1));

        if (GetCoin() >= lastSpeedShouldCost)
        {
            SetCoin(GetCoin() - lastSpeedShouldCost);
            SetPrefs("speed_up_level", GetPrefs("speed_up_level", 1) + 1);
            moduleDict[ModuleType.SpeedUp].SetModleInfo(string.Empty + CalaculateCostCoin(GetPrefs("speed_up_level")), "LV." + GetPrefs("speed_up_level"),
        "速度:" + CalculateSpeedUp());

            if (GetCoin() < CalaculateCostCoin(GetPrefs("speed_up_level")))
            {
                moduleDict[ModuleType.SpeedUp].Setgray();
            }
        }
    }

    public void BuyMaxSpeed()
    {
    }

    public void BuyGoldEarn()
    {
        int lastGoldShouldCost = CalaculateCostCoin(GetPrefs("gold_level", 1));

        if (GetCoin() >= lastGoldShouldCost)
        {
            SetCoin(GetCoin() - lastGoldShouldCost);
            SetPrefs("gold_level", GetPrefs("gold_level", 1) + 1);
            moduleDict[ModuleType.GoldEarn].SetModleInfo(string.Empty + CalaculateCostCoin(GetPrefs("gold_level", 1)), "LV." + GetPrefs("gold_level", 1),
             "金币：" + GetPrefs("gold_level", 1) * GetPrefs("gold_level", 1));

            if (GetCoin() < CalaculateCostCoin(GetPrefs("gold_level", 1)))
            {
                moduleDict[ModuleType.GoldEarn].Setgray();
            }
        }
    }

    public void BuyEarning()
    {
        int lastEarningShouldCost = CalaculateCostCoin(GetPrefs("earning_level", 1));

        if (GetCoin() >= lastEarningShouldCost)
        {
            SetCoin(GetCoin() - lastEarningShouldCost);
            SetPrefs("earning_level", GetPrefs("earning_level", 1) + 1);
            moduleDict[ModuleType.OffEarn].SetModleInfo(string.Empty + CalaculateCostCoin(GetPrefs("earning_level", 1)), "LV." + GetPrefs("earning_level", 1),
             "获得: " + GetPrefs("earning_level", 1) * GetPrefs("earning_level", 1) + "/分钟");

            if (GetCoin() < CalaculateCostCoin(GetPrefs("earning_level", 1)))
            {
                moduleDict[ModuleType.OffEarn].Setgray();
            }
        }
    }

    /// <summary>
    /// Example: speed_up_level 3 with init_speed 29 gives 1.15 × 29 = 33.35.
    /// </summary>
    public float CalculateSpeedUp()
    {
        return (1 + 0.05f * GetPrefs("speed_up_level", 1)) * GetPrefs("init_speed", 1);
    }

    /// <summary>
    /// Level squared: gold level 4 earns 16 per pickup.
    /// </summary>
    public int CalculateGetGold()
    {
        return GetPrefs("gold_level", 1) * GetPrefs("gold_level", 1);
    }

    /// <summary>
    /// Cost is level squared × 200 × a tier that rises every five levels. Level 1 gives 200 and
    /// level 5 gives 5000 (tier 1); level 6 gives 36 × 200 × 2 = 14400. At level 0 the tier is
    /// clamped up to 1, but the cost is still 0.
    /// </summary>
    public int CalaculateCostCoin(int _level)
    {
        int tier = Mathf.CeilToInt(_level / 5f);
        tier = Mathf.Clamp(tier, 1, 100000);
        return _level * _level * 200 * tier;
    }


    /// <summary>
    /// The tab methods share one pattern. Sprite 0 marks the selected tab and sprite 1 the others,
    /// only the chosen panel is shown, and that buy panel is greyed or whitened against the current
    /// coin total.
    /// </summary>
    public void SpeedButton()
    {
        TotalCoin.gameObject.SetActive(true);
        SpeedImg.sprite = speedSprites[0];
        GoldImg.sprite = goldSprites[1];
        EarningButtonImg.sprite = earnSprites[1];
        SettingImg.sprite = settingSprites[1];

        moduleDict[ModuleType.SpeedUp].gameObject.SetActive(true);
        moduleDict[ModuleType.GoldEarn].gameObject.SetActive(false);
        moduleDict[ModuleType.OffEarn].gameObject.SetActive(false);
        SettingPage.SetActive(false);
        if (GetCoin() < CalaculateCostCoin(GetPrefs("speed_up_level", 1)))
        {
            moduleDict[ModuleType.SpeedUp].Setgray();
        }
        else
        {
            moduleDict[ModuleType.SpeedUp].SetWhite();
        }
    }

    public void EarningButton()
    {
        TotalCoin.gameObject.SetActive(true);
        SpeedImg.sprite = speedSprites[1];
        GoldImg.sprite = goldSprites[1];
        EarningButtonImg.sprite = earnSprites[0];
        SettingImg.sprite = settingSprites[1];

        moduleDict[ModuleType.SpeedUp].gameObject.SetActive(false);
        moduleDict[ModuleType.GoldEarn].gameObject.SetActive(false);
        moduleDict[ModuleType.OffEarn].gameObject.SetActive(true);
        SettingPage.SetActive(false);

        if (GetCoin() < CalaculateCostCoin(GetPrefs("earning_level", 1)))
        {
            moduleDict[ModuleType.OffEarn].Setgray();
        }
        else
        {
            moduleDict[ModuleType.OffEarn].SetWhite();
        }
    }

    public void SettingButton()
    {
        SpeedImg.sprite = speedSprites[1];
        GoldImg.sprite = goldSprites[1];
        EarningButtonImg.sprite = earnSprites[1];
        SettingImg.sprite = settingSprites[0];

        moduleDict[ModuleType.SpeedUp].gameObject.SetActive(false);
        moduleDict[ModuleType.GoldEarn].gameObject.SetActive(false);
        moduleDict[ModuleType.OffEarn].gameObject.SetActive(false);


        SettingPage.SetActive(true);
        // Hiding the counter also pauses the UpdateCoin easing, which runs only while the counter
        // is visible.
        TotalCoin.gameObject.SetActive(false);
    }

    public void GoldButton()
    {
        TotalCoin.gameObject.SetActive(true);
        SpeedImg.sprite = speedSprites[1];
        GoldImg.sprite = goldSprites[0];
        EarningButtonImg.sprite = earnSprites[1];
        SettingImg.sprite = settingSprites[1];

        moduleDict[ModuleType.SpeedUp].gameObject.SetActive(false);
        moduleDict[ModuleType.GoldEarn].gameObject.SetActive(true);
        moduleDict[ModuleType.OffEarn].gameObject.SetActive(false);
        SettingPage.SetActive(false);

        if (GetCoin() < CalaculateCostCoin(GetPrefs("gold_level", 1)))
        {
            moduleDict[ModuleType.GoldEarn].Setgray();
        }
        else
        {
            moduleDict[ModuleType.GoldEarn].SetWhite();
        }
    }

    //Play Button
    public void PlayButton()
    {
        gameState = GameState.Playing;
        MenuUI.SetActive(false);
        HUdUI.SetActive(true);

        if (PlayerPrefs.GetInt(Setting.MUSIC, 1) == 1)
        {
            bgMusic.Play();
        }
    }

    public void SetPrefs(string _key,int value)
    {
        PlayerPrefs.SetInt(_key, value);
    }

    public int GetPrefs(string _key,int defaultValue=1)
    {
        return PlayerPrefs.GetInt(_key, defaultValue);
    }

    public void SetCoin(int _value)
    {
        PlayerPrefs.SetInt("Coin", _value);
    }

    public int GetCoin()
    {
        // In the Windows editor a missing Coin key reads as 999999; on other platforms it reads as
        // 0.
        if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            return PlayerPrefs.GetInt("Coin", 999999);
        }
        return PlayerPrefs.GetInt("Coin", 0);
    }


    public void SetLevel(int _level)
    {
        PlayerPrefs.SetInt("level_num", _level);
    }

    public int GetLevel()
    {
        return PlayerPrefs.GetInt("level_num", 1);
    }




    /// <summary>
    /// After these deletions the getters fall back to their defaults: coins 0 (999999 in the
    /// Windows editor) and levels 1. init_speed is rewritten to 29 on the next Awake.
    /// </summary>
    public void DelectAllData()
    {
        PlayerPrefs.DeleteKey("Coin");
        PlayerPrefs.DeleteKey("S");
        PlayerPrefs.DeleteKey("MS");
        PlayerPrefs.DeleteKey("E");
        PlayerPrefs.DeleteKey("init_speed");
        PlayerPrefs.DeleteKey("curr_speed");
        PlayerPrefs.DeleteKey("speed_up_level");
        PlayerPrefs.DeleteKey("earning_level");
        PlayerPrefs.DeleteKey("gold_level");
        PlayerPrefs.DeleteKey("level_num");
        PlayerPrefs.DeleteKey("switch_terrain");
    }
}
