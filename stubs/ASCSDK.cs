// Stand-in for the ASC ad, billing and login SDK. Every call is logged. Init signs nobody in, no
// interstitial or video is ever ready, a purchase answers unpaid, a rating is available, and SDKExit
// ends the program when the frame is over. Only a test may mark a video as ready (VideoReady).
using System;
using System.Text.Json;
using UnityEngine;

public enum CallBackStatus { SUCCESS, FAIL }

public class ASCPayParams
{
    public string productId;
    public string productName;
    public string productDesc;
    public int price;
    public int buyNum;
    public int coinNum;
    public string serverId;
    public string serverName;
    public string roleId;
    public string roleName;
    public int roleLevel;
    public string payNotifyUrl;
    public string vip;
    public string extension;
}

public class ShareParams
{
    public string title;
    public string titleUrl;
    public string sourceName;
    public string sourceUrl;
    public string content;
    public string url;
    public string imgUrl;
    public bool dialogMode;
    public int notifyIcon;
    public string notifyIconText;
    public string comment;
}

public class ASCExtraGameData
{
    public int dataType;
    public string roleID;
    public string roleName;
    public string roleLevel;
    public int serverID;
    public string serverName;
    public int moneyNum;
    public string roleCreateTime;
    public string roleLevelUpTime;
}

public class ASCLoginResult
{
}

public class ASCSDKInterface
{
    public static ASCSDKInterface Instance { get; } = new ASCSDKInterface();

    public Action<CallBackStatus> OnVideoCallBack;
    public Action<CallBackStatus> OnPayCallBack;
    public Action<ASCLoginResult> OnLoginSuc;
    public Action OnLogout;

    /// <summary>Only a test sets this.</summary>
    public bool VideoReady;

    public void Init() => Log("Init");

    public bool GetIntersFlag() => false;

    public bool GetVideoFlag() => VideoReady;

    public bool GetRateFlag() => true;

    public void ShowInters(string level) => Log("ShowInters " + level);

    public void ShowVideo()
    {
        Log("ShowVideo");
        OnVideoCallBack?.Invoke(VideoReady ? CallBackStatus.SUCCESS : CallBackStatus.FAIL);
    }

    public void ShowBanner() => Log("ShowBanner");

    public void HideBanner() => Log("HideBanner");

    public void SDKExit()
    {
        Log("SDKExit");
        Application.Quit();
    }

    public void SubmitGameData(ASCExtraGameData data) => Log("SubmitGameData " + Fields(data));

    /// <summary>Every purchase answers unpaid.</summary>
    public void Pay(ASCPayParams payParams)
    {
        Log("Pay " + Fields(payParams));
        OnPayCallBack?.Invoke(CallBackStatus.FAIL);
    }

    public void Share(ShareParams shareParams) => Log("Share " + Fields(shareParams));

    public void Evaluation() => Log("Evaluation: opens the store page");

    public void NativeLog(string message) => Log("NativeLog " + message);

    private static string Fields(object data) => JsonSerializer.Serialize(data, new JsonSerializerOptions { IncludeFields = true });

    private static void Log(string call) => Debug.Log("ASC " + call);
}
