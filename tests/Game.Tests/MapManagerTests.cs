using System;
using System.IO;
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
	public void LooksUpRegionsAndWarlordsByName()
	{
		MapManager map = GameStateTests.NewMapManager();

		Assert.Equal("PLAYER", map.GetStarterWarlord(Regions.Id.EMPIRE));
		Assert.Equal("GENERAL", map.GetNonStarterWarlord(Regions.Id.EMPIRE));
		Assert.Null(map.GetDLCWarlord(Regions.Id.EMPIRE));
		Assert.Equal("tombkings", map.GetWarlordInfo(map.GetDLCWarlord(Regions.Id.TOMB_KINGS_WEST)).Faction);
		Assert.Equal("PLAYER", map.GetWarlordInfo("PLAYER").Id);
		Assert.Null(map.GetWarlordInfo("NOBODY"));
		Assert.Null(map.GetWarlordInfo(null));
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
