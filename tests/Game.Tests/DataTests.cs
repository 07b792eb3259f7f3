/*
 * Loads each data table through the game's own loaders and cross-checks the references between
 * them: regions to warlords, warlords to products, stories to portraits, missions to things and
 * factions, things to prefabs, and upgrades to wheel parts. Along the way every localization key
 * the data names is gathered. AssertLocalized then checks the whole list in one go. Each test
 * starts from EngineHost.Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The Resources data, loaded through the game's own loaders, agrees with the code that reads it.
public class DataTests
{
	static void AssertLocalized(IEnumerable<string> keys)
	{
		// Distinct lists each missing key once, and the failure names every missing key instead of
		// stopping at the first.
		var missing = keys.Where(k => !Localization.Exists(k)).Distinct().ToList();
		Assert.True(missing.Count == 0, "No text for " + string.Join(", ", missing));
	}

	[Fact]
	public void MapWarlordsAndStoriesAgree()
	{
		EngineHost.Reset();
		Regions regions = Regions.Load();
		Warlords warlords = Warlords.Load();
		Campaign campaign = Campaign.Load();
		var keys = new List<string>();
		var products = PurchaseManager.Products.Select(p => p.Identifier).ToList();

		// Regions are keyed by enum name, for example "EMPIRE". The count must equal MAX and every
		// name below MAX must be found, so no extra region can hide in the table.
		Assert.Equal((int)Regions.Id.MAX, regions.List.Count);
		for (Regions.Id id = 0; id < Regions.Id.MAX; id++)
		{
			Regions.RegionInfo r = regions.List[id.ToString()];
			Assert.Contains(r.Starter, warlords.List.Keys);
			Assert.Contains(r.Warlord, warlords.List.Keys);
			// RegionMarker hands a DLC warlord's Faction to HasDLC: it must be a product id.
			if (r.WarlordDLC != null)
				Assert.Contains(warlords.List[r.WarlordDLC].Faction, products);
			// One name key per region, for example STR_REGION_EMPIRE.
			keys.Add("STR_REGION_" + id);
		}

		Assert.Contains("IKIT", warlords.List.Keys);
		// UIController schedules reminders with the player's one-liners 02..04.
		Assert.True(warlords.List["PLAYER"].OneLiners >= 5);
		foreach (var w in warlords.List)
		{
			Assert.Equal(w.Key, w.Value.Id);
			Assert.False(string.IsNullOrEmpty(w.Value.Scene));
			// A colour is a comma-separated list whose parts must each parse as int, for example
			// "255,0,0".
			Assert.All(w.Value.Color.Split(','), c => Assert.True(int.TryParse(c, out _)));
			keys.Add(w.Value.Description);
			for (int i = 0; i < w.Value.OneLiners; i++)
				keys.Add("STR_ONELINER_" + w.Key + "_" + i.ToString("D2"));
		}

		foreach (var s in campaign.List)
		{
			// A story key is built from the warlord, a 3-digit story and a 2-digit step: IKIT, 0,
			// 0 gives "IKIT_000_00".
			Assert.Equal(s.Key, s.Value.Warlord + "_" + s.Value.Story.ToString("D3") + "_" + s.Value.Step.ToString("D2"));
			Assert.Contains(s.Value.Portrait, warlords.List.Keys);
			keys.Add(s.Value.Dialogue);
		}
		// The tutorial plays seven of Ikit's arcs.
		for (int arc = 0; arc < 7; arc++)
			Assert.Contains("IKIT_" + arc.ToString("D3") + "_00", campaign.List.Keys);

		AssertLocalized(keys);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void MissionsCanBeDealtAndWorded()
	{
		EngineHost.Reset();
		Missions missions = Missions.Load();
		var things = Things.Load().list.Select(t => t.Id).ToList();
		var factions = Warlords.Load().List.Values.Select(w => w.Faction).ToList();
		var types = new[] { "KILL", "TRAVEL", "COLLECT", "FEVER", "PLAY" };
		var keys = new List<string>();

		// Ids are unique when the count of all ids equals the count of distinct ones.
		Assert.Equal(missions.List.Length, missions.List.Select(m => m.Id).Distinct().Count());
		// Every one of the five types is used by at least one mission.
		Assert.All(types, t => Assert.Contains(missions.List, m => m.Type == t));
		// The first region is dealt a mission before any has started, whatever its faction.
		Assert.Contains(missions.List, m => m.Difficulty == 0 && string.IsNullOrEmpty(m.Faction));
		foreach (Missions.MissionInfo m in missions.List)
		{
			Assert.Contains(m.Type, types);
			if (!string.IsNullOrEmpty(m.Faction))
				Assert.Contains(m.Faction, factions);
			if (m.Type == "KILL")
			{
				Assert.True(m.StringParam == "*" || things.Contains(m.StringParam), "Unknown thing " + m.StringParam);
				// "*" means any thing and maps to STR_THING_ANY. Any other id is upper-cased, so
				// "rat" gives STR_THING_RAT. Each form needs a singular, a dual and a plural key.
				string thing = "STR_THING_" + (m.StringParam == "*" ? "ANY" : m.StringParam.ToUpper());
				keys.AddRange(new[] { thing + "_SINGULAR", thing + "_DUAL", thing + "_PLURAL" });
			}
			keys.Add(m.Description);
			// Every mission description also needs a _PROGRESS variant.
			keys.Add(m.Description + "_PROGRESS");
		}
		AssertLocalized(keys);
	}

	[Fact]
	public void CollectionWorkshopStoreAndCreditsAgree()
	{
		EngineHost.Reset();
		var keys = new List<string>();

		Things things = Things.Load();
		// The categories whose buttons the Things menu leaves on.
		Assert.All(new[] { "SKAVEN", "DWARF", "ORC", "DEAD", "BIG" }, c => Assert.Contains(things.list, t => t.Category == c));
		foreach (Things.ThingInfo t in things.list)
		{
			GameObject prefab = Resources.Load<GameObject>(t.Prefab);
			Assert.True(prefab != null, "No prefab " + t.Prefab);
			// The prefab's first ThingTracker found among its children must carry the same id as
			// the table entry.
			Assert.Equal(t.Id, prefab.GetComponentInChildren<ThingTracker>().ThingID);
			keys.Add(t.Name);
			keys.Add(t.DescriptionForStandaloneUse);
		}

		Upgrades.UpgradeInfo[] upgrades = Upgrades.Load().List;
		// The tutorial points at the first workshop item as the thrusters.
		Assert.Equal("THRUSTER", upgrades[0].Part);
		foreach (Upgrades.UpgradeInfo u in upgrades)
		{
			// The part string must be a member name of UIDoomWheel.Part. Enum.IsDefined compares
			// names case-sensitively.
			Assert.True(Enum.IsDefined(typeof(UIDoomWheel.Part), u.Part), u.Part);
			// MaxLevel must lie between the upgrade's own MinLevel and Upgrades.MaxLevels, both
			// ends included.
			Assert.InRange(u.MaxLevel, u.MinLevel, Upgrades.MaxLevels);
			Assert.Contains(u.Effect, new[] { "Health", "WarpCharge", "WarpDuration" });
			keys.AddRange(new[] { u.Name, u.Description, u.EffectDescription });
		}

		// Badges may be null. Those are dropped before the lookup.
		keys.AddRange(PurchaseManager.Products.SelectMany(p => new[] { p.Key, p.Badge }).Where(k => k != null));

		string credits = ((TextAsset)Resources.Load("Credits/Credits", typeof(TextAsset))).text;
		Assert.Contains("STR_VERSION", credits);
		// Trim also strips the '\r' of CRLF lines. STR_VERSION is required in the file but is left
		// out of the lookup.
		keys.AddRange(credits.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("STR_") && l != "STR_VERSION"));

		AssertLocalized(keys);
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
