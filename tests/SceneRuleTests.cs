/*
 * Runs the whole game through Session, with each test starting the program on its own PlayerPrefs
 * text. The tests drive it by typed commands or direct calls, then read UI text, which objects are
 * visible, stored PlayerPrefs and the error log. Setting ASCSDKInterface.Instance.VideoReady
 * decides whether a rewarded video succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ad;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on, on the scene's own objects.</summary>
public class SceneRuleTests
{
    [Fact]
    public void EachRankOfTheWinMultipliesThePlayersCoins()
    {
        using Session s = new Session();
        // Indexed by the player's place in the win table: first pays 10 times the coins, second 5,
        // third 2 and every other place 1.
        int[] multipliers = { 10, 5, 2, 1, 1, 1, 1, 1 };
        HashSet<int> seen = new HashSet<int>();

        // Math.Min folds places 3 to 7 into one bucket. The loop repeats wins until all four
        // buckets have appeared, and stops after at most 20000 tries.
        for (int tries = 0; tries < 20000 && seen.Count < 4; tries++)
        {
            s.Game.CurrentCollectedCoin = 1000;
            s.Game.ShowWinUI();
            int rank = s.Game.achievements.FindIndex(row => row.NameText.text == "你");
            Assert.Equal(1000 * multipliers[rank], s.Game.CurrentCollectedCoin);
            seen.Add(Math.Min(rank, 3));
        }
        Assert.Equal(4, seen.Count);
    }

    [Fact]
    public void OfflineEarningsNeedAMinuteStopAt480MinutesAndDoubleOnlyWithAVideo()
    {
        // Half a minute offline shows no earnings bar, and 1000 minutes is capped at 480.
        using (Session s = new Session(Session.SavedMinutesAgo(0.5)))
        {
            Assert.False(s.Visible("offLineBar"));
        }
        using (Session s = new Session(Session.SavedMinutesAgo(1000)))
        {
            Assert.Equal("480", s.Text("CollectText"));
        }

        // With a ready video, ten offline minutes collected doubled store 20 coins.
        ASCSDKInterface.Instance.VideoReady = true;
        using (Session s = new Session(Session.SavedMinutesAgo(10)))
        {
            s.Run("click CollectBtnx2");
            Assert.Equal(20, PlayerPrefs.GetInt("Coin"));
            Assert.False(s.Visible("offLineBar"));
        }

        ASCSDKInterface.Instance.VideoReady = true;
        using (Session s = new Session(Session.SavedMinutesAgo(10)))
        {
            // The video is ready at launch, so the doubled button is offered, but it fails before
            // the click. Nothing is paid, yet the bar still closes.
            ASCSDKInterface.Instance.VideoReady = false;
            s.Run("click CollectBtnx2");
            Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
            Assert.False(s.Visible("offLineBar"));
        }
    }

    [Fact]
    public void DeathsRotateInterstitialsAndVideosAndAskForRatingsAt15_30And50()
    {
        using Session s = new Session();
        string outcomes = "";

        for (int death = 1; death <= 50; death++)
        {
            // Only the log text written during this death is searched.
            int start = s.Log.Length;
            AdsSystem.GetInstance().GameOver();
            string log = s.Log.Substring(start);
            outcomes += log.Contains("show inter") ? 'I' : log.Contains("show video") ? 'V' : s.Visible("EvaluationPanel") ? 'R' : '-';
            // Hiding the panel again keeps one rating prompt from being counted for later deaths.
            s.Game.evaluation.SetActive(false);
        }

        Assert.Equal("--IIIVVVIIIVVVRVVIIIVVVIIIVVVRVVIIIVVVIIIVVVIIIVVR", outcomes);
    }

    [Fact]
    public void AVideoThatFailsOnTheGameOverOrWinScreenPaysNothing()
    {
        ASCSDKInterface.Instance.VideoReady = true;
        using Session s = new Session();
        s.Game.CurrentCollectedCoin = 100;
        s.Game.ShowGameOver();
        s.Run("frames 31");
        // The video fails just before each doubling click, so the coins stay at 0.
        ASCSDKInterface.Instance.VideoReady = false;
        s.Run("click OverCollectx2Btn", "frames 1");
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
        // A failed video on game over leaves switch_terrain at 0, while after Next on the win
        // screen it is 1.
        Assert.Equal(0, PlayerPrefs.GetInt("switch_terrain"));
        Assert.True(s.Visible("MenuUI"));

        ASCSDKInterface.Instance.VideoReady = true;
        s.Game.CurrentCollectedCoin = 100;
        s.Game.ShowWinUI();
        s.Run("click Next");
        ASCSDKInterface.Instance.VideoReady = false;
        s.Run("click WinCollectx2Btn");
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(1, PlayerPrefs.GetInt("switch_terrain"));
    }

    [Fact]
    public void TotalCoinCountsFivePercentOfTheGapAFrameAndAtLeastOne()
    {
        using Session s = new Session("int Coin=1000\n");
        Assert.Equal("1000", s.Text("TotalCoin"));
        TempData shown = SingletonMonoBehaviour<TempData>.instance;

        // Each frame the shown total moves 5% of its gap to 1000, and at least 1. From 0 it gains
        // 50, the 0.25 step from 995 becomes 1, and 1010 drops to 1009.
        foreach ((int from, string next) in new[] { (0, "50"), (995, "996"), (1010, "1009") })
        {
            shown.LastCoin = from;
            s.Run("frames 1");
            Assert.Equal(next, s.Text("TotalCoin"));
        }
    }

    [Fact]
    public void HoveringPaysByTheBallsHeightAboveTheObstacle()
    {
        using Session s = new Session("int gold_level=4\n");
        s.Run("click PlayButton");

        // At gold level 4 and z 231, heights 10.5, 9.5 and 8.5 pay 16, 32 and 48, while 7.5 pays
        // 10.
        foreach ((float y, int pay) in new[] { (10.5f, 16), (9.5f, 32), (8.5f, 48), (7.5f, 10) })
        {
            s.Game.CurrentCollectedCoin = 0;
            s.Ball.position = new Vector3(0, y, 231);
            // Frames run until the first payment lands, at most 30, so each height measures a
            // single payout.
            for (int i = 0; i < 30 && s.Game.CurrentCollectedCoin == 0; i++)
            {
                s.Run("frames 1");
            }
            Assert.Equal(pay, s.Game.CurrentCollectedCoin);
        }
    }
}
