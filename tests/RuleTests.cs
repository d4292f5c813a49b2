/*
 * Checks rules that need no scene: ranks built around a fixed value, coin cost and speed-up by
 * level, listeners that remove themselves during a dispatch, and positions on a Bezier path.
 * Parallel test runs are turned off for the assembly, so tests that share singletons and
 * PlayerPrefs run one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules that the jobs rest on, where no scene is needed.</summary>
public class RuleTests
{
    [Fact]
    public void SortNumRankGivesEightDistinctValuesFromHighToLowWithTheFixedOne()
    {
        // With 500 as the fixed value, the eight ranks must all differ, fall from high to low and
        // stay within 150 to 1999.
        int[] ranks = RankNum.SortNumRank(500);

        Assert.Equal(8, ranks.Distinct().Count());
        Assert.Equal(ranks.OrderByDescending(n => n), ranks);
        Assert.Contains(500, ranks);
        Assert.All(ranks, n => Assert.InRange(n, 150, 1999));
    }

    [Fact]
    public void CostTiersAndSpeedUpFollowTheLevel()
    {
        GameManager gm = new GameManager();
        // A fresh random prefs file makes level 29 the only saved speed value, and that level must
        // give 30.45.
        PlayerPrefs.Load(System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName()));
        PlayerPrefs.SetInt("init_speed", 29);

        Assert.Equal(new[] { 200, 5000, 14400 }, new[] { 1, 5, 6 }.Select(gm.CalaculateCostCoin));
        Assert.Equal(30.45f, gm.CalculateSpeedUp(), 4);
    }

    [Fact]
    public void EventManagerDispatchesToItsListenersUntilTheyAreRemoved()
    {
        string got = null;
        System.Action<object> handler = null;
        // The handler is declared as null first so the lambda can unsubscribe itself. It keeps
        // only "first", while the other listener counts both dispatches.
        handler = param =>
        {
            got = (string)param;
            EventManager.Instance.RemoveEventListener("test", handler);
        };
        EventManager.Instance.AddEventListener("test", handler);
        int others = 0;
        EventManager.Instance.AddEventListener("test", param => others++);

        EventManager.Instance.DispatchEvent("test", "first");
        EventManager.Instance.DispatchEvent("test", "second");

        Assert.Equal("first", got);
        Assert.Equal(2, others);
    }

    [Fact]
    public void BezierPathRunsFromItsFirstPointToItsLast()
    {
        // At t = 0.5 the weights 0.25, 0.5 and 0.25 give (10, 5, 0). A t of -1 or 2 clamps to the
        // first or last point.
        BezierPath curve = new BezierPath { points = new[] { new Vector3(0, 0, 0), new Vector3(10, 10, 0), new Vector3(20, 0, 0) } };
        BezierPath line = new BezierPath { points = new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 10), new Vector3(0, 0, 20) } };

        Assert.Equal("(0.00, 0.00, 0.00)", curve.GetPositionByT(-1).ToString());
        Assert.Equal("(10.00, 5.00, 0.00)", curve.GetPositionByT(0.5f).ToString());
        Assert.Equal("(20.00, 0.00, 0.00)", curve.GetPositionByT(2).ToString());
        Assert.Equal("(0.00, 0.00, 5.00)", line.GetPositionByDistance(5).ToString());
        Assert.Equal("(0.00, 0.00, 20.00)", line.GetPositionByDistance(100).ToString());
    }
}
