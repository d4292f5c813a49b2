/*
 * Shows and toggles two saved settings, Music and Shock, stored in PlayerPrefs as 1 or 0 with 1 as
 * the default; each stored value also indexes the matching sprite array.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Setting : MonoBehaviour
{
    public static string MUSIC = "Music";
    public static string SHOCK = "Shock";

    public Image MusicImg;
    public Image ShockImg;

    public Sprite[] MusicSprites;
    public Sprite[] ShockSprites;


    private void Awake()
    {
        PlayerPrefs.GetInt(MUSIC, 1); //得到歌曲的保存状态
        PlayerPrefs.GetInt(SHOCK, 1); //得到震动的保存状态
    }

    private void OnEnable()
    {
        // Each sprite array needs at least two entries: index 0 for value 0 and index 1 for value
        // 1.
        MusicImg.sprite = MusicSprites[PlayerPrefs.GetInt(MUSIC, 1)];
        ShockImg.sprite = ShockSprites[PlayerPrefs.GetInt(SHOCK, 1)];
    }



    public void SetMusicToggle()
    {
        // Flips the stored value: 1 becomes 0, and anything else becomes 1.
        int _flag = (PlayerPrefs.GetInt(MUSIC, 1) == 1) ? 0 : 1;
        MusicImg.sprite = MusicSprites[_flag];
        PlayerPrefs.SetInt(MUSIC, _flag);

    }

    public void SetShockToggle()
    {
        int _flag = (PlayerPrefs.GetInt(SHOCK, 1) == 1) ? 0 : 1;
        ShockImg.sprite = ShockSprites[_flag];
        PlayerPrefs.SetInt(SHOCK, _flag);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
