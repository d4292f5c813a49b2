/*
 * Wraps an ad, billing and share SDK for the game and turns its results into EventManager events.
 * GetInstance finds or creates one AdsSystem component, and Start calls InitAdsSystem, which
 * connects the SDK's video, login, logout and pay callbacks to private handlers. GameOver counts
 * deaths and chooses between a rating prompt and a dead-screen ad, which ShowDeadAds can switch
 * between interstitial and video. Whether an ad was shown is kept in the InterFlag and VideoFlag
 * PlayerPrefs keys: at 1 they stop further shows until something sets them back to -1.
 */
using System;
using UnityEngine;


namespace Ad
{
    public class AdsSystem : MonoBehaviour
    {
        public bool IsOpen = true;
        public int Interval = 3;        // 死亡间隔次数
        public int Inter_index = 3;
        public static readonly string PAY_INFO = "Pay_INFO";

        public static readonly string VIDEO_INFO = "VIDEO_INFO";

        public static readonly string EVALUATION = "evaluation";

        /// <summary>
        /// Stays -1 until ShowRate first finds rating unavailable, then becomes 1 so that only the
        /// first failure steps DeadCount back.
        /// </summary>
        private int RateFlag = -1;         //  评论调用次数

        protected static AdsSystem Instance;
        private System.Action<string> Callback;

        public enum DeadAdsType
        {
            Inter,
            Video,
        }

        private DeadAdsType currDeadAdsType = DeadAdsType.Inter;    // 死亡屏蔽界面广告展示类型

        private int InterNum, VideoNum, SplashNum;

        /// <summary>
        /// Deaths counted by GameOver since this component was created; ShowRate may lower it by
        /// one.
        /// </summary>
        private int DeadCount = 0;

        private int InterFailCount;
        private int videoFailCount;

        /// <summary>
        /// Returns the cached instance, or the AdsSystem already in the scene, or adds a new one to
        /// a GameObject named "AdsSystem", which is found or created and kept across scene loads.
        /// </summary>
        public static AdsSystem GetInstance()
        {
            if (AdsSystem.Instance == null)
            {
                AdsSystem.Instance = GameObject.FindObjectOfType<AdsSystem>();
                // With more than one AdsSystem in the scene, the one found above is returned
                // without the creation checks.
                if (GameObject.FindObjectsOfType<AdsSystem>().Length > 1)
                {
                    return Instance;
                }

                if (AdsSystem.Instance == null)
                {
                    string typeName = typeof(AdsSystem).Name;
                    GameObject gameObject = GameObject.Find(typeName);
                    if (gameObject == null)
                    {
                        gameObject = new GameObject(typeName);
                    }

                    AdsSystem.Instance = gameObject.AddComponent<AdsSystem>();
                    DontDestroyOnLoad(gameObject);
                }
            }

            return AdsSystem.Instance;
        }
        /// <summary>
        /// On Android this asks the SDK whether an interstitial can play, and is false while IsOpen
        /// is off; elsewhere it is true about half the time.
        /// </summary>
        public bool IsInterFlag
        {
            get {
                if (Application.platform == RuntimePlatform.Android)
                {
                    return IsOpen ? ASCSDKInterface.Instance.GetIntersFlag() : false;
                }
                else {
                    return UnityEngine.Random.value <= 0.5f;
                }
            }
        }

        /// <summary>
        /// Outside Android this is always false, so the parameterless ShowVideo always takes its
        /// failure branch there.
        /// </summary>
        public bool IsVideoFlag
        {
            get
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    return IsOpen ? ASCSDKInterface.Instance.GetVideoFlag() : false;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Outside Android this is always true, so ShowRate dispatches EVALUATION with true there.
        /// </summary>
        public bool IsRateFlag
        {
            get
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    return IsOpen ? ASCSDKInterface.Instance.GetRateFlag() : false;
                }
                else
                {
                   return true;
                }
            }
        }

        protected virtual void OnDestroy()
        {
            PlayerPrefs.SetInt("switch_terrain", 0);
            // Clearing the cache makes the next GetInstance search the scene again.
            Instance = null;
        }

        private void Start()
        {
            if (IsOpen)
                InitAdsSystem();
        }



        /// <summary>
        /// The SDK is initialised before the handlers are assigned, and game data of type 3 is
        /// submitted last.
        /// </summary>
        public void InitAdsSystem()
        {
            Debug.Log("InitAds...");

            ASCSDKInterface.Instance.Init();
            ASCSDKInterface.Instance.OnVideoCallBack = VideoDelegate;
            ASCSDKInterface.Instance.OnLoginSuc = LoginDelegate;
            ASCSDKInterface.Instance.OnLogout = LoginOutDelegate;
            ASCSDKInterface.Instance.OnPayCallBack = PayDelegate;
            SubmitGameData(3);
        }

        public void InitAds()
        {
        }

        /// <summary>
        /// With Interval 3: deaths 1 and 2 show nothing; 3 shows the current type unswitched; 4 and
        /// 5 show it again; 6 switches to video; 9 switches back. Deaths 15, 30 and 50 open the
        /// rating instead, so no switch happens at 15 or 30.
        /// </summary>
        public void GameOver()
        {
            DeadCount++;
            Debug.Log(string.Format("dead count :{0}", DeadCount));

            if (DeadCount < Interval)
            {
                return;
            }
            else if (DeadCount == 15 || DeadCount == 30 || DeadCount == 50)
            {
                ShowRate();
            }
            else
            {
                // The first multiple of Interval keeps the starting type, and every later multiple
                // flips it.
                if (DeadCount % Interval == 0)
                {
                    if (DeadCount == Interval)
                        ShowDeadAds(false);
                    else
                        ShowDeadAds(true);
                }
                else
                {
                    ShowDeadAds(false);
                }
            }
        }

        void Update()
        {
            // Escape asks the SDK to exit and then submits game data of type 5.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                ASCSDKInterface.Instance.SDKExit();
                SubmitGameData(5);
            }
        }

        // 死亡时显示插屏/视频
        private void ShowDeadAds(bool _switch = false)
        {
            // Both flags are reset to -1 on a switch so that a flag left at 1 by an earlier show
            // does not block the new type.
            if (_switch)
            {
                currDeadAdsType = currDeadAdsType == DeadAdsType.Inter ? DeadAdsType.Video : DeadAdsType.Inter;
                ASCSDKLog(string.Format("switch ads type: {0}", currDeadAdsType.ToString()));

                SetInterFlag(-1);
                SetVideoFlag(-1);
            }

            if (currDeadAdsType == DeadAdsType.Inter)
            {
                ShowInter(0);
            }
            else if (currDeadAdsType == DeadAdsType.Video)
            {
                ShowVideo();
            }
        }

        #region 插屏广告 Interstitial

        public void InitBanner()
        {
        }
        public void OnBannerClick(bool isOn)
        {
            if (isOn)
            {
                ASCSDKInterface.Instance.ShowBanner();
            }
            else
            {
                ASCSDKInterface.Instance.HideBanner();
            }
        }
        // Ad插屏广告
        public void ShowInter(int _level = 0)
        {
            // Order matters: a flag already at 1 returns before IsInterFlag is asked, so no
            // failure is counted while blocked. Within this class the flag returns to -1 only when
            // ShowDeadAds switches type or a show fails.
            if (!IsOpen)
                return;
            if (GetInterFlag() == 1)
                return;
            if (IsInterFlag)
            {

                // The flag is set to 1 even off Android, where nothing is shown but the log still
                // reports success.
                SetInterFlag(1);

                ASCSDKLog("show inter success");
                if (Application.platform == RuntimePlatform.Android)
                {
                    // The level is sent as text, "0" by default.
                    ASCSDKInterface.Instance.ShowInters(string.Empty + _level);
                }
            }
            else
            {
                SetInterFlag(-1);
                ASCSDKLog(string.Format("show inter fail，count：{0}", ++InterFailCount));
            }
        }

        #endregion

        #region 开屏广告 splash

        public void ShowSplash()
        {
        }

        #endregion


        #region 视频广告 video

        // 视频
        private void VideoDelegate(CallBackStatus status)
        {
            ASCSDKLog(status.ToString());

            string _status = string.Empty;
            // SUCCESS becomes "SUCCEED" and FAIL becomes "FAILURE"; any other status is sent as an
            // empty string.
            switch (status)
            {
                case CallBackStatus.SUCCESS:
                    _status = "SUCCEED";
                    break;
                case CallBackStatus.FAIL:
                    _status = "FAILURE";
                    break;
                default:
                    break;
            }
            EventManager.Instance.DispatchEvent(AdsSystem.VIDEO_INFO, _status);
            if (Callback != null)
            {
                Callback(_status);
            }
            // The stored callback is cleared, so it runs for one result at most.
            Callback = null;
        }

        public void ShowVideo(System.Action<string> _callback = null)
        {
            // Unlike the parameterless overload, this one neither checks nor sets VideoFlag, and
            // it returns at once on the Windows player.
            if (!IsOpen || Application.platform == RuntimePlatform.WindowsPlayer)
                return;

            // A null argument keeps any callback stored by an earlier call.
            if (_callback != null)
            {
                Callback = _callback;
            }

            if (Application.platform == RuntimePlatform.Android)
            {
                ASCSDKInterface.Instance.ShowVideo();
            }
        }

        /// <summary>
        /// A call with no arguments binds here rather than to the overload with an optional
        /// callback, because C# prefers the candidate that needs no default arguments.
        /// </summary>
        public void ShowVideo()
        {
            if (!IsOpen)
                return;
            if (GetVideoFlag() == 1)
                return;
            if (IsVideoFlag)
            {
                SetVideoFlag(1);
                ASCSDKLog("show video success");
                if (Application.platform == RuntimePlatform.Android)
                {
                    ASCSDKInterface.Instance.ShowVideo();
                }
            }
            else
            {
                SetVideoFlag(-1);
                ASCSDKLog(string.Format("show video fail, count: {0}", ++videoFailCount));
            }
        }

        #endregion

        #region 支付功能 pay

        // 支付
        private void PayDelegate(CallBackStatus status)
        {
            // Uses the same status mapping as VideoDelegate but has no stored callback, so
            // PAY_INFO listeners are the only receivers.
            string _status = string.Empty;
            switch (status)
            {
                case CallBackStatus.SUCCESS:
                    {
                        Debug.Log("支付成功" + status);
                        _status = "SUCCEED";
                    }
                    break;
                case CallBackStatus.FAIL:
                    {
                        _status = "FAILURE";
                        Debug.Log("支付失败" + status);
                    }
                    break;
                default:
                    break;
            }

            EventManager.Instance.DispatchEvent(AdsSystem.PAY_INFO, _status);
        }

        // Ad支付
        public void PayHandle()
        {
            if (!IsOpen)
                return;
            // Sends a payment with fixed product, server and role values through the
            // full-parameter overload.
            PayHandle("101", "huaxue", "滑雪", 1, 1, 10000, "101", "server01", "role001", "role_tester",
                2, "http://localhost:8080/payCallback", "222", "abc");
        }

        public void PayHandle(string _productID, string _productName, string _productDesc, int _price, int _coinNum)
        {


        }


        // 计费接口全参数
        public void PayHandle(string _productID, string _productName, string _productDesc, int _price, int _buyNum,
            int _coinNum, string _serverID, string _serverName, string _roleID, string _roleName,
            int _roleLevel, string _url, string _vip, string _extesion)
        {
            // Each argument is copied into its field of ASCPayParams, which goes to the SDK's Pay;
            // PayDelegate, hooked to OnPayCallBack in InitAdsSystem, handles the result.
            ASCPayParams _buyParams = new ASCPayParams();
            _buyParams.productId = _productID;
            _buyParams.productName = _productName;
            _buyParams.productDesc = _productDesc;
            _buyParams.price = _price;
            _buyParams.buyNum = _buyNum;
            _buyParams.coinNum = _coinNum;
            _buyParams.serverId = _serverID;
            _buyParams.serverName = _serverName;
            _buyParams.roleId = _roleID;
            _buyParams.roleName = _roleName;
            _buyParams.roleLevel = _roleLevel;
            _buyParams.payNotifyUrl = _url;
            _buyParams.vip = _vip;
            _buyParams.extension = _extesion;
            ASCSDKInterface.Instance.Pay(_buyParams);
        }

        #endregion

        public void Share()
        {
        }

        // 分享
        public void Share(string _title, string _titleUrl, string _sourceName, string _sourceUrl, string _content, string _url, string _imgUrl, bool _dialogMode,
            int _notifyIcon, string _notifyiconText, string _comment)
        {
            // Each argument is copied into its field of ShareParams, and the whole set goes to the
            // SDK's Share.
            ShareParams _shareParams = new ShareParams();
            _shareParams.title = _title;
            _shareParams.titleUrl = _titleUrl;
            _shareParams.sourceName = _sourceName;
            _shareParams.sourceUrl = _sourceUrl;
            _shareParams.content = _content;
            _shareParams.url = _url;
            _shareParams.imgUrl = _imgUrl;
            _shareParams.dialogMode = _dialogMode;
            _shareParams.notifyIcon = _notifyIcon;
            _shareParams.notifyIconText = _notifyiconText;
            _shareParams.comment = _comment;
            ASCSDKInterface.Instance.Share(_shareParams);
        }

        #region 评论

        /// <summary>
        /// Called by GameOver at deaths 15, 30 and 50. If the SDK refuses on the first try,
        /// DeadCount drops to 14, so the next death counts 15 again and ShowRate runs once more;
        /// later refusals do not step back. Either way EVALUATION is dispatched with the result.
        /// </summary>
        private void ShowRate()
        {
            if (!IsOpen)
                return;

            if (IsRateFlag)
            {
                EventManager.Instance.DispatchEvent(AdsSystem.EVALUATION, true);
            }
            else
            {
                if (RateFlag == -1)
                {
                    RateFlag = 1;
                    DeadCount--;
                    ASCSDKLog("第一次调用评价失败");
                }
                else
                {
                    ASCSDKLog("第两次调用评价失败");
                }
                EventManager.Instance.DispatchEvent(AdsSystem.EVALUATION, false);
            }
        }

        public void Evaluation()
        {
            if (!IsOpen)
                return;

            // The success line is logged before the platform check, so it appears on every
            // platform.
            ASCSDKLog("Evaluation SUCCEED");
            if (Application.platform == RuntimePlatform.Android)
                ASCSDKInterface.Instance.Evaluation();
            else
                ASCSDKLog("Call Evaluation");
        }


        #endregion

        #region 登录功能 login

        // 登陆登出
        private void LoginOutDelegate()
        {
        }

        private void LoginDelegate(ASCLoginResult data)
        {
        }

        #endregion

        #region 发送角色 Data

        //游戏数据上传都放在在这里，根据个人游戏情况，需要上传的地方也不一样
        private void SubmitGameData(int _type)
        {
            // Only dataType varies between calls; the role, server and money values are fixed.
            ASCExtraGameData _gameData = new ASCExtraGameData();
            _gameData.dataType = _type;
            _gameData.roleID = "101";
            _gameData.roleName = "TheRole";
            _gameData.roleLevel = "01";
            _gameData.serverID = 1;
            _gameData.serverName = "ASC001";
            _gameData.moneyNum = 1;

            // DateTime.Now.Second is only the seconds part of the local clock, from 0 to 59; a
            // time of 12:34:56 gives "56".
            _gameData.roleCreateTime = DateTime.Now.Second.ToString();
            _gameData.roleLevelUpTime = DateTime.Now.Second.ToString();
            ASCSDKInterface.Instance.SubmitGameData(_gameData);
        }

        #endregion

        #region 其他

        /// <summary>
        /// Logs to the Unity console on every platform and also to the native log on Android.
        /// </summary>
        public void ASCSDKLog(string _str)
        {
            Debug.Log(_str);
            if (Application.platform == RuntimePlatform.Android)
                ASCSDKInterface.Instance.NativeLog(_str);
        }
        // 获取时间戳
        public string GetTimeStampSeconds()
        {
            // Whole seconds since the Unix epoch, in UTC.
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        }

        // 插屏播放标志
        public void SetInterFlag(int _flag)
        {
            // Kept in PlayerPrefs rather than a field, so the flag outlives this component; 1
            // marks a shown ad, and -1, also the default for a missing key, lets the next show
            // proceed.
            PlayerPrefs.SetInt("InterFlag", _flag);
        }

        // 获取插屏标志
        public int GetInterFlag()
        {
            return PlayerPrefs.GetInt("InterFlag", -1);
        }

        // 视频播放标志
        public void SetVideoFlag(int _flag)
        {
            PlayerPrefs.SetInt("VideoFlag", _flag);
        }

        // 获取视频标志
        public int GetVideoFlag()
        {
            return PlayerPrefs.GetInt("VideoFlag", -1);
        }

        #endregion
    }
}
