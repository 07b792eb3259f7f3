/*
 * Records three clanrat kills before opening the Skaven category, then checks the shown name and
 * plural count. It also checks that the unkilled assassin's name never appears, and that selecting
 * its placeholder shows "???" while its model is still displayed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The collection shows a category's things, named and counted only once killed.
public class ThingsTests : GameTest
{
    [Fact]
    public void CategoryShowsItsThingsAndHidesTheUnkilled()
    {
        BootToMainMenu();
        GameState.GetInstance().RecordKills(new Dictionary<string, int> { { "clanrat", 3 } });
        Go("Collection", UIController.State.InThingsMenu);
        Go("Skaven", UIController.State.InThings);
        ScreenThings screen = Object.FindObjectOfType<ScreenThings>();
        Assert.Equal(Localization.Get("STR_THING_CLANRAT"), screen.oThingName.text);
        Assert.Equal("3 " + Localization.Get("STR_KILLED_PLURAL"), screen.oNumKilled.text);
        Assert.DoesNotContain(Localization.Get("STR_THING_ASSASSIN"), Boot.Look());

        // Unkilled entries are labelled with question marks instead of a name; clicking one
        // selects it.
        Boot.Click("??????");
        Assert.Equal("???", screen.oNumKilled.text);
        Assert.Equal("assassin(Clone)", screen.oDisplayBase.transform.GetChild(0).name);
        // Exactly one child means selecting replaced the clanrat model rather than adding beside
        // it.
        Assert.Equal(1, screen.oDisplayBase.transform.childCount);
        Go("Back", UIController.State.InThingsMenu);
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
