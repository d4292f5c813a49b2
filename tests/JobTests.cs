using System;
using System.IO;
using System.Linq;
using Ad;
using UnityEngine;
using Xunit;

/// <summary>One test for each job that the game does, run from the start through scene "Main".</summary>
public class JobTests
{
    static string ModuleTexts(Session s, ModuleType type)
    {
        UIInfoModule module = s.Game.moduleDict[type];
        return string.Join("|", module.Title.text, module.CostCoinText.text, module.LevelText.text, module.LevelValueText.text);
    }

    [Fact]
    public void Job01_LaunchShowsTheMenuFilledFromTheSavedLevels()
    {
        using Session s = new Session("int Coin=150\nint gold_level=2\n");
        string screen = s.Show();

        Assert.True(s.Visible("MenuUI"));
        Assert.All(new[] { "HUdUI", "GameOverUI", "GameWinUI", "EvaluationPanel" }, ui => Assert.False(s.Visible(ui)));
        Assert.StartsWith("速度提升|200|LV.1|速度:", ModuleTexts(s, ModuleType.SpeedUp));
        Assert.Equal(30.45f, float.Parse(s.Text("SpeedUp/Desc").Substring(3)), 4);
        Assert.Equal("金币提升|800|LV.2|金币：4", ModuleTexts(s, ModuleType.GoldEarn));
        Assert.Equal("离线赚取|200|LV.1|获得: 1/分钟", ModuleTexts(s, ModuleType.OffEarn));
        Assert.Contains("SpeedButton [button] image speed_0", screen);
        Assert.Contains("GoldButton [button] image gold_1", screen);
        Assert.Contains("SpeedUp/Buy [button] image none " + Color.gray, screen);
        Assert.Equal("150", s.Text("TotalCoin"));
        Assert.InRange(s.Log.IndexOf("ASC Init"), 0, s.Log.IndexOf("ASC SubmitGameData {\"dataType\":3"));
    }

    [Fact]
    public void Job02_EachTabShowsOnlyItsOwnModuleOrTheSettings()
    {
        using Session s = new Session("int Coin=300\nint gold_level=2\n");
        string[] modules = { "SpeedUp", "GoldEarn", "OffEarn" };

        foreach ((string tab, string module, string sprite, Color color) in new[] {
            ("GoldButton", "GoldEarn", "gold", Color.gray), ("EarningButton", "OffEarn", "earn", Color.white),
            ("SpeedButton", "SpeedUp", "speed", Color.white) })
        {
            s.Run("click " + tab);
            string screen = s.Show();

            Assert.Equal(new[] { module }, modules.Where(s.Visible));
            Assert.Contains(tab + " [button] image " + sprite + "_0", screen);
            Assert.Equal(1, screen.Split('\n').Count(line => line.Contains("Button [button] image ") && line.Contains("_0 ")));
            Assert.Contains(module + "/Buy [button] image none " + color, screen);
            Assert.True(s.Visible("TotalCoin"));
            Assert.False(s.Visible("SettingPage"));
        }

        s.Run("click SettingButton");
        Assert.Contains("SettingButton [button] image setting_0", s.Show());
        Assert.DoesNotContain(modules, s.Visible);
        Assert.True(s.Visible("SettingPage"));
        Assert.False(s.Visible("TotalCoin"));
    }

    [Fact]
    public void Job03_BuyingAnUpgradeSpendsItsCostAndRaisesItsLevel()
    {
        using Session s = new Session("int Coin=1000\n");

        s.Run("click Buy");
        Assert.Equal(800, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(2, PlayerPrefs.GetInt("speed_up_level"));
        Assert.StartsWith("速度提升|800|LV.2|速度:", ModuleTexts(s, ModuleType.SpeedUp));
        Assert.Equal(31.9f, float.Parse(s.Text("SpeedUp/Desc").Substring(3)), 4);
        Assert.Equal(Color.white.ToString(), s.Game.moduleDict[ModuleType.SpeedUp].btn.color.ToString());

        s.Run("click GoldButton", "click Buy");
        Assert.Equal(600, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("金币提升|800|LV.2|金币：4", ModuleTexts(s, ModuleType.GoldEarn));
        Assert.Equal(Color.gray.ToString(), s.Game.moduleDict[ModuleType.GoldEarn].btn.color.ToString());

        s.Run("click EarningButton", "click Buy");
        Assert.Equal(400, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("离线赚取|800|LV.2|获得: 4/分钟", ModuleTexts(s, ModuleType.OffEarn));

        s.Run("click SpeedButton", "click Buy");
        Assert.Equal(400, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(2, PlayerPrefs.GetInt("speed_up_level"));
    }

    [Fact]
    public void Job04_SettingsSaveTheirFlagsAndGateMusicAndVibration()
    {
        using Session s = new Session();
        s.Run("click SettingButton");
        Assert.Contains("MusicButton [button] image music_1", s.Show());
        Assert.Contains("ShockButton [button] image shock_1", s.Show());
        PlayAndFinish(s);
        Assert.Contains("AudioSource.Play", s.Log);
        Assert.Equal(2, s.Log.Split("Handheld.Vibrate").Length - 1);

        s.Relaunch();
        s.Run("click SettingButton", "click MusicButton", "click ShockButton");
        Assert.Equal(0, PlayerPrefs.GetInt(Setting.MUSIC, 1));
        Assert.Equal(0, PlayerPrefs.GetInt(Setting.SHOCK, 1));
        Assert.Contains("MusicButton [button] image music_0", s.Show());
        Assert.Contains("ShockButton [button] image shock_0", s.Show());
        int start = s.Log.Length;
        PlayAndFinish(s);
        Assert.DoesNotContain("AudioSource.Play", s.Log.Substring(start));
        Assert.DoesNotContain("Handheld.Vibrate", s.Log.Substring(start));
    }

    /// <summary>Plays through the first speed gate, then on from just before the finish.</summary>
    static void PlayAndFinish(Session s)
    {
        s.Run("click PlayButton");
        s.FlyTo(101);
        s.Ball.position = new Vector3(0, 10, 1198);
        s.Run("frames 3");
        Assert.True(s.Visible("GameWinUI"));
    }

    [Fact]
    public void Job05_OfflineEarningsPayMinutesTimesTheLevelSquared()
    {
        using Session s = new Session(Session.SavedMinutesAgo(5) + "int earning_level=2\nint Coin=7\n");

        Assert.True(s.Visible("offLineBar"));
        Assert.Equal("20", s.Text("CollectText"));
        Assert.Equal("40", s.Text("Collectx2Text"));
        Assert.False(s.Visible("CollectBtnx2"));

        s.Run("click Collect");
        Assert.Equal(27, PlayerPrefs.GetInt("Coin"));
        Assert.False(s.Visible("offLineBar"));
    }

    [Fact]
    public void Job06_ARunFliesAtTheUpgradeSpeedAndPaysAtGatesAndObstacles()
    {
        using Session s = new Session("int gold_level=4\nint speed_up_level=10\n");
        s.Run("click PlayButton");
        Assert.True(s.Visible("HUdUI"));
        Assert.False(s.Visible("MenuUI"));
        Assert.Equal(GameState.Playing, s.Game.gameState);

        s.Run("frames 60");
        Assert.Equal(40f, s.Ball.position.z, 3);
        s.Run("press 540 960", "frames 1", "move 640 960", "frames 12", "release", "frames 5");
        Assert.Equal(10f, s.Ball.position.x, 3);

        s.FlyTo(99.2f);
        s.Run("frames 1");
        PlayerController player = s.Ball.GetComponent<PlayerController>();
        Assert.Equal(55f, player.speed);
        Assert.InRange(CameraController.instance.Damping, 5f, 6f);
        Assert.True(s.Visible("SpeedEffect"));
        s.Run("frames 40");
        Assert.Equal(16 + 6 * 16, s.Game.CurrentCollectedCoin);
        Assert.Equal(6, s.Show().Split("FloatingText \"$ 16\"").Length - 1);
        s.Run("frames 60");
        Assert.Equal(40f, player.speed);
        Assert.Equal(15f, CameraController.instance.Damping);
        Assert.False(s.Visible("SpeedEffect"));

        s.FlyTo(271);
        int hovered = s.Game.CurrentCollectedCoin - 112;
        Assert.True(hovered > 0 && hovered % 32 == 0, "hovering paid " + hovered);
        Assert.Equal(s.Game.CurrentCollectedCoin.ToString(), s.Text("Coins"));

        s.Ball.position = new Vector3(400, 300, 300);
        s.Run("frames 1");
        Assert.Equal(270f, s.Ball.position.x);
        Assert.Equal(200f, s.Ball.position.y);
    }

    [Fact]
    public void Job07_ADeathOpensTheGameOverScreenOnceAndCollectPaysTheRun()
    {
        using Session s = new Session();
        s.Run("click PlayButton");
        s.FlyTo(130);
        s.Run("press 540 960", "frames 1", "move 540 660", "frames 12", "release");
        Assert.Equal(GameState.Dead, s.Game.gameState);
        Assert.True(s.Visible("DeadParticle"));
        Assert.True(s.Visible("GameOverUI"));
        Assert.False(s.Visible("HUdUI"));
        Assert.False(s.Visible("CoinEarnedAfterGameOver"));

        Vector3 died = s.Ball.position;
        s.Run("frames 30");
        Assert.True(s.Ball.position.z > died.z && s.Ball.position.y < died.y);
        Assert.True(s.Visible("CoinEarnedAfterGameOver"));
        Assert.False(s.Visible("OverCollectx2Btn"));
        Assert.Contains("dead count :1", s.Log);
        Assert.DoesNotContain("dead count :2", s.Log);

        // The gate pays gold_level² (level 1 on a fresh install), and its six floating texts 10 each.
        int run = s.Game.CurrentCollectedCoin;
        Assert.Equal(1 + 6 * 10, run);
        s.Run("click Collect", "frames 1");
        Assert.Equal(run, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(0, PlayerPrefs.GetInt("switch_terrain"));
        Assert.True(s.Visible("MenuUI"));

        ASCSDKInterface.Instance.VideoReady = true;
        s.Run("click PlayButton", "frames 1");
        s.Ball.position = new Vector3(0, 3, 235);
        s.Run("frames 10");
        Assert.True(s.Visible("GameOverUI"));
        s.Game.CurrentCollectedCoin = 50;
        s.Run("frames 30", "click OverCollectx2Btn");
        Assert.Equal(run + 100, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void Job08_TheFinishRanksThePlayerAndPaysByRank()
    {
        using Session s = new Session();
        s.Run("click PlayButton");
        s.FlyTo(2000);

        int rank = s.Game.achievements.FindIndex(row => row.NameText.text == "你");
        int multiplier = new[] { 10, 5, 2, 1, 1, 1, 1, 1 }[rank];
        Assert.Equal(int.Parse(s.Game.achievements[rank].CoinText.text) * multiplier, s.Game.CurrentCollectedCoin);
        Assert.Equal("x" + multiplier, s.Game.achievements[rank].MultipleText.text);
        Assert.Equal(2, s.Game.GetLevel());

        s.Run("click Next");
        Assert.True(s.Visible("coinafterfinish"));
        Assert.False(s.Visible("WinCollectx2Btn"));
        int payout = s.Game.CurrentCollectedCoin;
        s.Run("click Collect", "frames 1");
        Assert.Equal(payout, PlayerPrefs.GetInt("Coin"));
        Assert.Contains("转换完成", s.Log);
        Assert.True(s.Visible("MenuUI"));
    }

    [Fact]
    public void Job09_AfterAWinTheTerrainTakesOneOfTheSixLayouts()
    {
        using Session s = new Session("int switch_terrain=1\n");

        TerrainInfo info = Resources.Load<TerrainInfo>("TerrainInfo");
        Assert.Equal(6, info.infos.Select(layout => string.Join(",", layout.POS)).Distinct().Count());
        Assert.All(info.infos, layout => Assert.Equal(new float[] { 0, 400, 800 }, layout.POS.OrderBy(z => z)));
        int type = int.Parse(s.Log.Split("转换完成: ")[1].Split('\n')[0]);
        Assert.Equal(info.infos[type - 1].POS, new[] { 1, 2, 3 }.Select(i => GameObject.Find("Terrain" + i).transform.position.z));
    }

    [Fact]
    public void Job10_AdsAndStoreCallsReachTheSdk()
    {
        using Session s = new Session();
        for (int death = 1; death <= 15; death++)
        {
            s.Run("click PlayButton", "press 540 960", "frames 1", "move 540 660", "frames 12", "release", "frames 31");
            Assert.Equal(death >= 3, s.Log.Contains("show inter fail，count：1"));
            Assert.Equal(death >= 6, s.Log.Contains("switch ads type: Video") && s.Log.Contains("show video fail"));
            Assert.Equal(death == 15, s.Visible("EvaluationPanel"));
            s.Run("click CoinEarnedAfterGameOver/Collect", "frames 1");
        }

        AdsSystem ads = AdsSystem.GetInstance();
        ads.OnBannerClick(true);
        ads.OnBannerClick(false);
        Assert.Contains("ASC ShowBanner", s.Log);
        Assert.Contains("ASC HideBanner", s.Log);

        object paid = null;
        EventManager.Instance.AddEventListener(AdsSystem.PAY_INFO, status => paid = status);
        ads.PayHandle();
        Assert.Contains("ASC Pay {\"productId\":\"101\"", s.Log);
        Assert.Contains("支付失败FAIL", s.Log);
        Assert.Equal("FAILURE", paid);

        ads.Share("title", "titleUrl", "source", "sourceUrl", "content", "url", "img", true, 1, "icon", "comment");
        Assert.Contains("ASC Share {\"title\":\"title\",\"titleUrl\":\"titleUrl\"", s.Log);
        Assert.Contains("\"notifyIconText\":\"icon\",\"comment\":\"comment\"}", s.Log);

        Assert.False(s.Run("key Escape", "frames 2"));
        Assert.InRange(s.Log.IndexOf("ASC SDKExit"), 0, s.Log.IndexOf("ASC SubmitGameData {\"dataType\":5"));
    }

    [Fact]
    public void Job11_TheRatingPanelRatesOrCloses()
    {
        using Session s = new Session();
        EventManager.Instance.DispatchEvent(AdsSystem.EVALUATION, true);
        Assert.True(s.Visible("EvaluationPanel"));

        s.Run("frames 1", "click Rate");
        Assert.Contains("ASC Evaluation", s.Log);
        Assert.False(s.Visible("EvaluationPanel"));

        EventManager.Instance.DispatchEvent(AdsSystem.EVALUATION, true);
        s.Run("click Close");
        Assert.False(s.Visible("EvaluationPanel"));
        Assert.Single(s.Log.Split("ASC Evaluation").Skip(1));
    }

    [Fact]
    public void Job12_TheCamerasTheShadowAndTheHudFollowTheBall()
    {
        using Session s = new Session();
        Assert.Equal("(540.00, 1055.00)", GameObject.Find("PlayerHud").GetComponent<RectTransform>().anchoredPosition.ToString());

        s.Run("click PlayButton", "frames 60", "press 540 960", "frames 1", "move 540 860", "frames 5");
        Transform camera = GameObject.Find("Main Camera").transform;
        Transform follow = GameObject.Find("FollowCamera").transform;

        Assert.InRange(camera.position.z, s.Ball.position.z - 23, s.Ball.position.z - 20.5f);
        Assert.Equal(s.Ball.position.z - 10, follow.position.z, 3);
        Assert.InRange(follow.position.y, s.Ball.position.y + 5.5f, 14.9f);
        Assert.Equal((s.Ball.position - new Vector3(0, 9.9f, 0)).ToString(), GameObject.Find("Shadow").transform.position.ToString());

        s.Run("move 640 960", "frames 30");
        Vector2 hud = GameObject.Find("PlayerHud").GetComponent<RectTransform>().anchoredPosition;
        Vector2 expected = Camera.main.WorldToScreenPoint(s.Ball.position) + new Vector3(0, 100, 0);
        Assert.True(hud.x > 541 && (hud - expected).magnitude < 2, hud + " is not " + expected);
    }

    [Fact]
    public void Job13_ABorderFadesInWhileTheBallIsInIt()
    {
        using Session s = new Session();
        SpriteRenderer border = GameObject.Find("BorderLeft").GetComponent<SpriteRenderer>();
        Assert.Equal(0f, border.color.a);

        s.Run("click PlayButton", "press 540 960", "frames 1", "move 440 960", "frames 360");
        Assert.InRange(s.Ball.position.x, -249f, -248f);
        Assert.InRange(border.color.a, 0.3f, 1f);

        s.Run("move 640 960", "frames 12", "move 540 960", "frames 250");
        Assert.Equal(0f, border.color.a);
    }

    [Fact]
    public void Job14_ThePathMoverMovesOnlyWhilePlaying()
    {
        using Session s = new Session();
        BezierController mover = UnityEngine.Object.FindObjectOfType<BezierController>();
        s.Run("frames 30");
        Assert.Equal("(0.00, 50.00, 0.00)", mover.transform.position.ToString());

        s.Run("click PlayButton", "frames 60");
        Assert.Equal(mover.path[0].GetPositionByT(0.1f).ToString(), mover.transform.position.ToString());

        mover.byDist = true;
        s.Run("frames 60");
        Assert.Equal(mover.path[0].GetPositionByDistance(0.2f).ToString(), mover.transform.position.ToString());
    }

    [Fact]
    public void Job15_TheScreenshotKeyNumbersItsFilesAcrossLaunches()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        string before = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(folder);
        try
        {
            using Session s = new Session();
            s.Run("key G", "frames 2");
            s.Relaunch();
            s.Run("key G", "frames 2");

            Assert.Equal(new[] { "Game_ScreenShot-1080X1920-0.png", "Game_ScreenShot-1080X1920-1.png" },
                Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name));
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes("Game_ScreenShot-1080X1920-1.png").Take(4));
        }
        finally
        {
            Directory.SetCurrentDirectory(before);
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void Job16_TheDeveloperHelpersWork()
    {
        using Session s = new Session("int Coin=100\nint speed_up_level=3\n");

        s.Run("axis 1 0.5", "frames 60", "axis 0 0", "click TestCube");
        Assert.Equal("(1020.00, 10.00, 0.00)", GameObject.Find("TestCube").transform.position.ToString());
        Assert.Contains("ddddddddd", s.Log);

        s.Game.ShowRank();
        Assert.Equal(8, s.Log.Split('\n').Count(line => line.Length > 3 && line[1] == ':'));
        Assert.Contains(": 500", s.Log);

        s.Game.DelectAllData();
        Assert.Equal(-1, PlayerPrefs.GetInt("Coin", -1));
        Assert.Equal(-1, PlayerPrefs.GetInt("speed_up_level", -1));
    }
}
