/*
 * Covers the results screen that follows a run's cooldown, and the local and online leaderboards
 * shown there. Die plays a run to its end: it places the wheel, records a kill and a warpstone
 * directly on GameLogic and the save, then waits for InResults. The checks read the screen's
 * labels, the PlayerPrefs local boards (keys such as "Bestdistance1" or "Bestkills0", board name
 * followed by rank) and Time.timeScale.
 */
using UnityEngine;
using Xunit;

// Results after the cooldown, leaderboards.
public class ResultsTests : PlayTest
{
    // A run that rolls to the given distance, smashes a clanrat, picks a warpstone, then stops and dies.
    static ScreenResults Die(float distance)
    {
        StartRun();
        // The x set here is roughly the distance the results show. Roll then moves the wheel a
        // little further, so callers read the distance back from its position.
        Wheel.transform.position = new Vector3(distance, 20f, 0f);
        Roll(0.1f);
        GameLogic.GetInstance().RecordKill("clanrat");
        // The warpstone is added to both the run and the save, as a real pickup does, so the run
        // count and the saved total both rise.
        GameLogic.GetInstance().AddCurrency(1);
        Save.AddCurrency(1);
        WaitFor(() => State == UIController.State.InResults);
        // The extra three seconds after the results appear let the counts finish rising before
        // their labels are read.
        Boot.Wait(3);
        return Object.FindObjectOfType<ScreenResults>();
    }

    [Fact]
    public void ResultsCountTheRunUpAndSaveTheKills()
    {
        BootToMainMenu();
        ScreenResults results = Die(640f);
        // The cast truncates the position, for example 640.7 becomes 640, to match the board's
        // whole meters.
        int distance = (int)Wheel.transform.position.x;

        Assert.Equal(Utils.FormatDistance(distance, true, true), results.oDistanceCount.text);
        Assert.Equal("x 1", results.oKillCount.text);
        Assert.Equal("x 1", results.oWarpstoneCount.text);
        Assert.Equal(Utils.FormatLargeInteger(Save.Currency), results.oWarpstoneTotal.text);
        Assert.Equal(1, Save.GetNumKills("clanrat"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void LocalBoardsKeepTheBestSixAndOnlineBoardsAskToSignIn()
    {
        BootToMainMenu();
        // A best of 5000 at rank 0 stays above this run of about 640. The run therefore lands at
        // rank 1, shown as "2".
        PlayerPrefs.SetInt("Bestdistance0", 5000);
        ScreenResults results = Die(640f);
        int distance = (int)Wheel.transform.position.x;

        Assert.Equal(distance, PlayerPrefs.GetInt("Bestdistance1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Bestkills0"));
        Assert.True(results.oLeaderboard.activeSelf);
        Assert.Equal("2", results.oRanks[1].text);
        Assert.Equal(Utils.FormatLargeInteger(distance) + Localization.Get("STR_METERS_SHORT"), results.oScores[1].text);

        // Weekly is an online board. While signed out it hides the board and shows the Google Play
        // sign-in text instead.
        Boot.Click("Weekly");
        Assert.False(results.oLeaderboard.activeSelf);
        Assert.Equal(Localization.Get("STR_NO_LEADERBOARD_GOOGLEPLAY"), results.oNoLeaderboard.text);
        Boot.Click("Kills");
        Boot.Click("Local");
        // On the local kills board the first entry's text starts with the run's single kill; Split
        // keeps the number before the space.
        Assert.Equal("1", results.oScores[0].text.Split(' ')[0]);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void RestartAndQuitLeaveTheResults()
    {
        BootToMainMenu();
        Die(100f);
        Assert.True(Boot.Click("Restart"));
        // A restart must set time running again. The second run then ends as well, and Quit leads
        // from its results to the map.
        RollUntil(() => State == UIController.State.InGame);
        Assert.Equal(1f, Time.timeScale);

        WaitFor(() => State == UIController.State.InResults);
        Boot.Wait(1);
        Go("Quit", UIController.State.InMap);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    // Rule: the local board is kept in descending order, a tie goes ahead, the lowest falls off.
    [Fact]
    public void LocalBoardInsertsInOrder()
    {
        BootToMainMenu();
        // Seven scores go into six slots. Both 30s are kept and the 1, the lowest, falls off.
        foreach (int score in new[] { 10, 30, 20, 30, 5, 40, 1 })
        {
            AchievementsAndLeaderboards.RecordLocalLeaderboard("kills", score);
        }
        string name;
        int[] board = new int[6];
        for (int i = 0; i < 6; i++)
        {
            board[i] = AchievementsAndLeaderboards.GetLocalLeaderboard("kills", i, out name);
        }
        Assert.Equal(new[] { 40, 30, 30, 20, 10, 5 }, board);
        // Recording 40 returns true because a tie goes ahead. Recording 2, below the lowest kept
        // score of 5, returns false.
        Assert.True(AchievementsAndLeaderboards.RecordLocalLeaderboard("kills", 40));
        Assert.False(AchievementsAndLeaderboards.RecordLocalLeaderboard("kills", 2));
    }
}
