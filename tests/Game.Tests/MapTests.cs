using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The map and the run, from the main menu: helpers shared by MapTests, RunTests and ResultsTests.
public abstract class PlayTest : GameTest
{
    protected static Player Wheel
    {
        get { return Player.GetInstance(); }
    }

    protected static ButtonRegion Marker(Regions.Id id)
    {
        return Object.FindObjectsOfType<ButtonRegion>().First(b => b.GetId() == id);
    }

    // Main menu's Play, then waits until the markers are done and closes the dialogues they open.
    protected static void OpenMap()
    {
        Go("Play", UIController.State.InMap);
        while (Object.FindObjectOfType<ScreenDialogues>() != null)
        {
            Boot.Click("Next");
        }
    }

    // A tap on the region so named, as the host's click gives it.
    protected static void Select(Regions.Id id)
    {
        Assert.True(Boot.Click(id.ToString()));
    }

    // Frames in which the wheel rolls at its speed, as the level's ground would let it.
    protected static void Roll(float seconds)
    {
        for (int i = 0; i < seconds * 30; i++)
        {
            if (Wheel.gameObject.activeInHierarchy && !Wheel.IsDead)
            {
                Wheel.transform.position += Vector3.right * (Wheel.GetCurrentVelocity() / 30f);
            }
            Boot.Wait(1f / 30f);
        }
    }

    protected static void RollUntil(System.Func<bool> done)
    {
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < 600, "timed out");
            Roll(1f / 30f);
        }
    }

    // From the main menu: the tutorial region's mission (or the given one), played until the run is live.
    protected static void StartRun(int mission = 0)
    {
        OpenMap();
        if (mission != 0)
        {
            Save.SetMissionForRegion(Regions.Id.EMPIRE, mission, 3);
        }
        Select(Regions.Id.EMPIRE);
        Assert.True(Boot.Click("PlayMission"));
        RollUntil(() => State == UIController.State.InGame && GameLogic.GetInstance().currentState == GameLogic.State.Active);
    }

    // A small enemy beside the wheel, as a level's ground would spawn it.
    protected static T PlaceEnemy<T>(string thing, Vector3 offset, int damage = 0) where T : Enemy
    {
        GameObject root = new GameObject(thing);
        GameObject body = new GameObject("Body");
        body.transform.parent = root.transform;
        root.transform.position = Wheel.transform.position + offset;
        body.AddComponent<ThingTracker>().ThingID = thing;
        T enemy = body.AddComponent<T>();
        enemy.Score = 50;
        enemy.Damage = damage;
        Boot.Wait(1f / 30f);
        return enemy;
    }

    // A click on a button without the second of waiting that Boot.Click adds (the stopped wheel would die).
    protected static void Tap(string name)
    {
        GameObject button = GameObject.Find(name);
        UICamera.Notify(button, "OnPress", true);
        UICamera.Notify(button, "OnPress", false);
        UICamera.Notify(button, "OnClick", null);
        Roll(0.2f);
    }

    protected static void Touch(Component thing)
    {
        thing.gameObject.SendMessage("OnTriggerEnter", Wheel.GetComponent<Collider>());
    }
}

// Map and conquest, the region's mission box, buying a region, starting a level.
public class MapTests : PlayTest
{
    [Fact]
    public void FirstVisitGivesTheTutorialRegionAndADoneMissionPaysAndDealsTheNext()
    {
        BootToMainMenu();
        OpenMap();
        Assert.Equal("PLAYER", Save.GetRegionWarlord(Regions.Id.EMPIRE));
        Assert.True(Marker(Regions.Id.VAMPIRE_COUNTS).IsRegionPurchasable());
        Assert.False(Marker(Regions.Id.DWARFS).IsRegionPurchasable());

        Save.GetMissionProgressForRegion(Regions.Id.EMPIRE).done = true;
        int currency = Save.Currency;
        Go("Back", UIController.State.InMainMenu);
        OpenMap();
        Assert.Equal(currency + 13, Save.Currency);
        Assert.Equal(2, Save.GetMissionProgressForRegion(Regions.Id.EMPIRE).remaining);
        Assert.False(Save.GetMissionProgressForRegion(Regions.Id.EMPIRE).done);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void SelectingARegionShowsItsWarlordAndMission()
    {
        BootToMainMenu();
        OpenMap();
        Select(Regions.Id.EMPIRE);

        ScreenMissionSelect screen = Object.FindObjectOfType<ScreenMissionSelect>();
        int mission = Save.GetMissionForRegion(Regions.Id.EMPIRE);
        Assert.True(screen.oMissionBox.gameObject.activeSelf);
        Assert.Equal(Localization.Get("STR_REGION_EMPIRE").ToUpper(), screen.oMissionTitle.text);
        Assert.Equal(MissionManager.GetInstance().FormatMissionText(mission, Regions.Id.EMPIRE, true, false), screen.oMissionText.text);
        Assert.Contains(screen.oMissionText.text, Boot.Look());
        Assert.Contains("[RegionMarker] EMPIRE", Boot.Look());
        Assert.NotNull(screen.oMissionPortrait.mainTexture);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void BuyingANeighbourSpendsItsCostAndDealsThreeMissions()
    {
        BootToMainMenu();
        OpenMap();
        int cost = Save.GetRegionUnlockCost(Regions.Id.VAMPIRE_COUNTS);
        Save.AddCurrency(cost + 5);
        Select(Regions.Id.VAMPIRE_COUNTS);
        Assert.True(Boot.Click("Yes"));

        Assert.Equal(5, Save.Currency);
        Assert.Equal("NECROMANCER", Save.GetRegionWarlord(Regions.Id.VAMPIRE_COUNTS));
        Assert.Equal(3, Save.GetMissionProgressForRegion(Regions.Id.VAMPIRE_COUNTS).remaining);
        Assert.False(Marker(Regions.Id.VAMPIRE_COUNTS).IsRegionPurchasable());
        Assert.True(Save.GetRegionUnlockCost(Regions.Id.DWARFS) > cost);
        Assert.Contains("VAMPIRE_COUNTS", File.ReadAllText(Path.Combine(Application.persistentDataPath, BaseManager.StateId)));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void PlayStartsTheRegionsLevelWithItsMission()
    {
        BootToMainMenu();
        StartRun();
        Assert.Equal(Regions.Id.EMPIRE, Save.LastRegionPlayed);
        Assert.Equal("LevelSkaven", GameLogic.GetInstance().GetLevelScene());
        Assert.True(Wheel.allowInput);
        Assert.True(UIController.GetInstance().HUD.gameObject.activeInHierarchy);
        Assert.Contains(UIController.GetInstance().HUD.oMission.text, Boot.Look());
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    // Rules: without the money a popup says so and nothing is bought; an enemy region whose last
    // mission is won goes to the player with one boss mission; a hostile takeover gives it back.
    [Fact]
    public void ShortOfMoneyBuysNothing()
    {
        BootToMainMenu();
        OpenMap();
        Select(Regions.Id.VAMPIRE_COUNTS);
        Assert.Contains(Localization.Get("STR_NOT_ENOUGH_CURRENCY_TITLE"), Boot.Look());
        Assert.Null(Save.GetRegionWarlord(Regions.Id.VAMPIRE_COUNTS));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void WinningTheLastMissionGivesTheRegionAndATakeoverTakesItBack()
    {
        BootToMainMenu();
        OpenMap();
        Save.UnlockRegion(Regions.Id.VAMPIRE_COUNTS, 0);
        Save.SetMissionForRegion(Regions.Id.VAMPIRE_COUNTS, 1, 1);
        Save.GetMissionProgressForRegion(Regions.Id.VAMPIRE_COUNTS).done = true;
        Go("Back", UIController.State.InMainMenu);
        OpenMap();
        Assert.Equal("PLAYER", Save.GetRegionWarlord(Regions.Id.VAMPIRE_COUNTS));
        Assert.Equal(1, Save.GetMissionProgressForRegion(Regions.Id.VAMPIRE_COUNTS).remaining);
        Assert.True(Marker(Regions.Id.DWARFS).IsRegionPurchasable());

        Save.NextRegionToTakeOver = Regions.Id.EMPIRE;
        Go("Back", UIController.State.InMainMenu);
        OpenMap();
        Assert.Equal("GENERAL", Save.GetRegionWarlord(Regions.Id.EMPIRE));
        Assert.Equal(Regions.Id.NONE, Save.NextRegionToTakeOver);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    // With every region held, the map picks one for the next takeover.
    [Fact]
    public void HoldingEveryRegionSetsOneUpForATakeover()
    {
        BootToMainMenu();
        OpenMap();
        foreach (ButtonRegion region in Object.FindObjectsOfType<ButtonRegion>())
        {
            Save.UnlockRegion(region.GetId(), 0);
            Save.SetRegionWarlord(region.GetId(), "PLAYER");
            Save.SetMissionForRegion(region.GetId(), 1, 1);
        }
        Go("Back", UIController.State.InMainMenu);
        OpenMap();
        Assert.NotEqual(Regions.Id.NONE, Save.NextRegionToTakeOver);
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
