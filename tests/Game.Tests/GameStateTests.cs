using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameStateTests
{
	readonly string _folder = Directory.CreateTempSubdirectory("gamestate").FullName;

	public GameStateTests()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", _folder);
		EngineHost.Reset();
	}

	static GameState NewGameState()
	{
		return new GameObject("GameState").AddComponent<GameState>();
	}

	internal static MapManager NewMapManager()
	{
		MapManager map = new GameObject("MapManager").AddComponent<MapManager>();
		map.BeginInitialization();
		map.CompleteInitialization();
		return map;
	}

	[Fact]
	public void SavedStateReadsBackWhole()
	{
		GameState gs = NewGameState();
		NewMapManager();
		gs.AddCurrency(1234L);
		gs.PlayerName = "Skritch";
		gs.TutorialStep = 5;
		gs.LastRegionPlayed = Regions.Id.EMPIRE;
		gs.NextRegionToTakeOver = Regions.Id.DWARFS;
		gs.SonyBonus = true;
		gs.RTAVersion = "1.5.2";
		gs.RTARemind = "noon";
		gs.UnlockRegion(Regions.Id.EMPIRE, 100);
		gs.SetMissionForRegion(Regions.Id.EMPIRE, 7, 2);
		gs.GetMissionProgressForRegion(Regions.Id.EMPIRE).progress = 40;
		gs.RecordKills(new Dictionary<string, int> { { "RAT", 3 } });
		gs.UnlockUpgrade(new Upgrades.UpgradeInfo { Part = "RAM" }, 2);
		gs.SetUpgradeVisual(UIDoomWheel.Part.RAM, 1);
		gs.AddDLC("tombkings");
		gs.AdvanceStory("IKIT");
		gs.SaveLocally();
		string file = Path.Combine(_folder, BaseManager.StateId);
		string saved = File.ReadAllText(file);

		EngineHost.Reset();
		int updates = 0;
		Action count = () => updates++;
		GameState.gameStateUpdatedEvent += count;
		GameState loaded = NewGameState();
		GameState.gameStateUpdatedEvent -= count;

		Assert.Equal(1, updates);
		Assert.Equal(1234, loaded.Currency);
		Assert.Equal("Skritch", loaded.PlayerName);
		Assert.Equal(Regions.Id.DWARFS, loaded.NextRegionToTakeOver);
		Assert.Equal(40, loaded.GetMissionProgressForRegion(Regions.Id.EMPIRE).progress);
		Assert.Equal(3, loaded.GetNumKills("RAT"));
		Assert.Equal(1, loaded.GetUpgradeVisual(UIDoomWheel.Part.RAM));
		Assert.True(loaded.HasUnprocessedDLC("tombkings"));
		loaded.SaveLocally();
		Assert.Equal(saved, File.ReadAllText(file));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void BuyingRegionsAndStartingMissions()
	{
		GameState gs = NewGameState();
		MapManager map = NewMapManager();
		gs.AddCurrency(1000L);
		int cost = gs.GetRegionUnlockCost(Regions.Id.EMPIRE);
		gs.AddCurrency(-cost);
		gs.UnlockRegion(Regions.Id.EMPIRE, cost);

		Assert.Equal(1000 - cost, gs.Currency);
		Assert.Equal(map.GetStarterWarlord(Regions.Id.EMPIRE), gs.GetRegionWarlord(Regions.Id.EMPIRE));
		Assert.Null(gs.GetRegionWarlord(Regions.Id.DWARFS));
		Assert.Equal(1, gs.GetNumRegionsUnlocked());
		Assert.True(gs.GetRegionUnlockCost(Regions.Id.DWARFS) > cost);

		gs.SetMissionForRegion(Regions.Id.EMPIRE, 7, 3);
		GameState.MissionProgress run = gs.GetMissionProgressForRegion(Regions.Id.EMPIRE);
		run.progress = 10;
		run.done = true;
		Assert.True(gs.GetMissionProgressForRegion(Regions.Id.EMPIRE).done);
		gs.SetMissionForRegion(Regions.Id.EMPIRE, 8, 2);
		GameState.MissionProgress next = gs.GetMissionProgressForRegion(Regions.Id.EMPIRE);
		Assert.Equal((0, false, 2), (next.progress, next.done, next.remaining));
		Assert.Equal(8, gs.GetMissionForRegion(Regions.Id.EMPIRE));
		Assert.Equal(2, gs.GetNumMissionsStarted());
	}

	[Fact]
	public void UpgradeLevelsSumByEffectAndIgnorePartCase()
	{
		GameState gs = NewGameState();
		Upgrades.UpgradeInfo[] list = Upgrades.Load().List;
		foreach (Upgrades.UpgradeInfo info in list)
		{
			gs.UnlockUpgrade(info, 2);
		}
		int health = 9, charge = 9, duration = 9;
		gs.GetUpgradeLevels(ref health, ref charge, ref duration);

		Assert.Equal(2 * list.Count(i => i.Effect == "Health"), health);
		Assert.Equal(2 * list.Count(i => i.Effect == "WarpCharge"), charge);
		Assert.Equal(2 * list.Count(i => i.Effect == "WarpDuration"), duration);
		Assert.Equal(2, gs.GetHighestUpgradeLevel("thruster"));
		Assert.Equal(2, gs.GetUpgradeVisual(UIDoomWheel.Part.THRUSTER));
		gs.SetUpgradeVisual(UIDoomWheel.Part.THRUSTER, 1);
		Assert.Equal(1, gs.GetUpgradeVisual(UIDoomWheel.Part.THRUSTER));
		Assert.Equal(0, gs.GetHighestUpgradeLevel("BASE"));
	}

	[Fact]
	public void DlcKillsAndStoryAddUp()
	{
		GameState gs = NewGameState();
		gs.AddDLC("tombkings");
		Assert.True(gs.HasUnprocessedDLC("tombkings"));
		Assert.False(gs.HasDLC("pestilens"));
		gs.SetAllDLCProcessed();
		Assert.True(gs.HasDLC("tombkings"));
		Assert.False(gs.HasUnprocessedDLC("tombkings"));

		gs.RecordKills(new Dictionary<string, int> { { "RAT", 2 }, { "DWARF", 1 } });
		gs.RecordKills(new Dictionary<string, int> { { "RAT", 3 } });
		Assert.Equal(5, gs.GetNumKills("RAT"));
		Assert.Equal(0, gs.GetNumKills("ORC"));

		gs.AdvanceStory("IKIT");
		gs.AdvanceStory("IKIT");
		Assert.Equal(2, gs.GetStoryProgress("IKIT"));
		Assert.Equal(0, gs.GetStoryProgress("PLAYER"));
	}

	[Fact]
	public void ResetWipesProgressButCountsResets()
	{
		GameState gs = NewGameState();
		NewMapManager();
		gs.AddCurrency(500L);
		gs.TutorialStep = 14;
		gs.UnlockRegion(Regions.Id.EMPIRE, 0);
		gs.AddDLC("pestilens");
		int updates = 0;
		Action count = () => updates++;
		GameState.gameStateUpdatedEvent += count;

		// As the options screen does it: keep the DLC, reset, save, give the DLC back
		List<string> dlc = gs.GetAllUnlockedDLCForReset();
		gs.ResetState(true);
		gs.SaveLocally();
		dlc.ForEach(gs.AddDLC);
		GameState.gameStateUpdatedEvent -= count;
		EngineHost.Reset();
		gs = NewGameState();

		Assert.Equal(1, updates);
		Assert.Equal(0, gs.Currency);
		Assert.Equal(0, gs.TutorialStep);
		Assert.Null(gs.GetRegionWarlord(Regions.Id.EMPIRE));
		Assert.True(gs.HasUnprocessedDLC("pestilens"));
		Assert.Equal(1, gs.NumResets);
		gs.ResetState(true);
		Assert.Equal(2, gs.NumResets);
	}
}
