/*
 * Checks GameState persistence and rules: a full save/load round trip, upgrade level sums, DLC and
 * kill counts, and the difficulty limit on dealt missions. Each test instance makes its own
 * temporary folder, points PERSISTENT_DATA_PATH at it and resets the engine before any GameState
 * is made. A GameState comes to life by adding the component to a new GameObject, and MapManager
 * and MissionManager are created the same way where a test needs them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameStateTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets a fresh folder.
	/// </summary>
	readonly string _folder = Directory.CreateTempSubdirectory("gamestate").FullName;

	public GameStateTests()
	{
		// The save file is later read from this folder, so the path is set before any GameState
		// exists.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", _folder);
		EngineHost.Reset();
	}

	static GameState NewGameState()
	{
		return new GameObject("GameState").AddComponent<GameState>();
	}

	[Fact]
	public void SavedStateReadsBackWhole()
	{
		GameState gs = NewGameState();
		new GameObject("MapManager").AddComponent<MapManager>().BeginInitialization();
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
		// The save is named by BaseManager.StateId inside the folder. Its text is kept for the
		// exact comparison below.
		string file = Path.Combine(_folder, BaseManager.StateId);
		string saved = File.ReadAllText(file);

		EngineHost.Reset();
		int updates = 0;
		Action count = () => updates++;
		GameState.gameStateUpdatedEvent += count;
		// Creating the component after the reset reads the saved file back. It must raise
		// gameStateUpdatedEvent exactly once.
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
		// Saving the loaded state must write identical text. This also covers the fields not
		// asserted one by one, such as TutorialStep, SonyBonus and the RTA values.
		loaded.SaveLocally();
		Assert.Equal(saved, File.ReadAllText(file));
		Assert.Equal(0, EngineHost.ErrorCount);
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
		// The starting 9s must be discarded: every upgrade is at level 2, so three Health upgrades
		// give health 6, not 15.
		int health = 9, charge = 9, duration = 9;
		gs.GetUpgradeLevels(ref health, ref charge, ref duration);

		Assert.Equal(2 * list.Count(i => i.Effect == "Health"), health);
		Assert.Equal(2 * list.Count(i => i.Effect == "WarpCharge"), charge);
		Assert.Equal(2 * list.Count(i => i.Effect == "WarpDuration"), duration);
		// Lower-case "thruster" still finds the THRUSTER upgrade. Until a visual is set, the
		// visual shown equals the highest level.
		Assert.Equal(2, gs.GetHighestUpgradeLevel("thruster"));
		Assert.Equal(2, gs.GetUpgradeVisual(UIDoomWheel.Part.THRUSTER));
		gs.SetUpgradeVisual(UIDoomWheel.Part.THRUSTER, 1);
		Assert.Equal(1, gs.GetUpgradeVisual(UIDoomWheel.Part.THRUSTER));
		// A part with no upgrade unlocked gives level 0.
		Assert.Equal(0, gs.GetHighestUpgradeLevel("BASE"));
	}

	[Fact]
	public void DlcAndKillsAddUp()
	{
		GameState gs = NewGameState();
		gs.AddDLC("tombkings");
		Assert.True(gs.HasUnprocessedDLC("tombkings"));
		Assert.False(gs.HasDLC("pestilens"));
		// Marking all DLC processed turns tombkings from unprocessed into owned.
		gs.SetAllDLCProcessed();
		Assert.True(gs.HasDLC("tombkings"));
		Assert.False(gs.HasUnprocessedDLC("tombkings"));

		gs.RecordKills(new Dictionary<string, int> { { "RAT", 2 }, { "DWARF", 1 } });
		// Kills add up across calls: 2 + 3 = 5 rats. A thing never killed gives 0.
		gs.RecordKills(new Dictionary<string, int> { { "RAT", 3 } });
		Assert.Equal(5, gs.GetNumKills("RAT"));
		Assert.Equal(0, gs.GetNumKills("ORC"));
	}

	// Each mission given out counts as started, and a mission is dealt only once that many have started.
	[Fact]
	public void MissionsAreDealtUpToTheDifficultyOfTheMissionsStarted()
	{
		GameState gs = NewGameState();
		new GameObject("MapManager").AddComponent<MapManager>().BeginInitialization();
		MissionManager missions = new GameObject("MissionManager").AddComponent<MissionManager>();
		missions.BeginInitialization();
		for (int started = 0; started < 4; started++)
		{
			// The 20 ChooseNewMission calls leave the started count unchanged. Only
			// SetMissionForRegion raises it, by one per round.
			Assert.Equal(started, gs.GetNumMissionsStarted());
			for (int i = 0; i < 20; i++)
			{
				// Twenty draws per round, each of difficulty no higher than the number started so
				// far: 0, then at most 1, 2 and 3.
				Assert.True(missions.GetMissionInfo(missions.ChooseNewMission(Regions.Id.EMPIRE)).Difficulty <= started);
			}
			gs.SetMissionForRegion(Regions.Id.EMPIRE, 1, 3);
		}
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
