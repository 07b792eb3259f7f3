using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapManagerTests
{
	public MapManagerTests()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("map").FullName);
		EngineHost.Reset();
	}

	[Fact]
	public void EveryRegionLeadsToKnownWarlords()
	{
		MapManager map = GameStateTests.NewMapManager();
		Regions.Id[] ids = Enumerable.Range(0, (int)Regions.Id.MAX).Select(i => (Regions.Id)i).ToArray();
		string[] products = { "tombkings", "ogrekingdoms", "pestilens" };

		foreach (Regions.Id id in ids)
		{
			Assert.NotNull(map.GetWarlordInfo(map.GetStarterWarlord(id)));
			Assert.NotNull(map.GetWarlordInfo(map.GetNonStarterWarlord(id)));
			string dlc = map.GetDLCWarlord(id);
			if (dlc != null)
			{
				Assert.Contains(map.GetWarlordInfo(dlc).Faction, products);
			}
		}
		Assert.Contains(ids, id => map.GetDLCWarlord(id) == null);
		Assert.Contains(ids, id => map.GetDLCWarlord(id) != null);
		Assert.NotNull(map.GetWarlordInfo("PLAYER"));
		Assert.NotNull(map.GetWarlordInfo("IKIT"));
		Assert.Null(map.GetWarlordInfo("NOBODY"));
		Assert.Null(map.GetWarlordInfo(null));
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
