/*
 * Holds warlord definitions keyed by string, loaded from the Game/Warlords text resource. Each
 * record carries portrait, logo, faction, scene, color text and an integer OneLiners value.
 */
using System.Collections.Generic;

public class Warlords
{
	public class WarlordInfo
	{
		public string Id;
		public string Description;
		public string Portrait;
		public string Logo;
		public string Faction;
		public string Scene;
		public string Color;
		public int OneLiners;
		public bool devOnly;
	}

	public Dictionary< string, WarlordInfo > List;

	public Warlords()
	{}

	public static Warlords Load ()
	{
		Warlords warlordInfo = ResourceManager.DeserializeFromTextFile<Warlords>( "Game/Warlords", true );
		return warlordInfo;
	}
}
