/*
 * Defines numbered region identifiers and a string-keyed table of region data loaded from the
 * Game/Regions text resource.
 */
using System.Collections.Generic;

public class Regions
{
	/// <summary>
	/// Values are explicit and contiguous from 0, so they can index arrays sized by MAX. NONE is -1
	/// and lies outside that range.
	/// </summary>
	public enum Id
	{
		// Don't mess with anything other than adding more new ones at the end
		NONE	            = -1,

		BEASTMEN = 0,
		BEASTS_OF_CHAOS = 1,
		BRETONNIA = 2,
		CHAOS_DWARFS = 3,
		CLAN_ESHIN_NORTH = 4,
		CLAN_ESHIN_SOUTH = 5,
		CLAN_MORS = 6,
		CLAN_MOULDER = 7,
		CLAN_PESTILENS_EAST = 8,
		CLAN_PESTILENS_WEST = 9,
		CLAN_SKURVY  = 10,
		CLAN_VERMINUS = 11,
		DARK_ELVES_NORTH = 12,
		DARK_ELVES_SOUTH = 13,
		DOGS_OF_WAR = 14,
		DWARFS = 15,
		EMPIRE = 16,
		FOREST_GOBLINS = 17,
		GOBLINS = 18,
		HIGH_ELVES = 19,
		KHORNE = 20,
		LIZARDMEN_NORTH = 21,
		LIZARDMEN_SOUTH = 22,
		NIGHT_GOBLINS = 23,
		NORSCA = 24,
		NURGLE = 25,
		OGRE_KINGDOM_NORTH = 26,
		OGRE_KINGDOM_SOUTH = 27,
		ORCS = 28,
		SAVAGE_ORCS = 29,
		SLAANESH = 30,
		TOMB_KINGS_EAST = 31,
		TOMB_KINGS_WEST = 32,
		TROLLS = 33,
		TZEENTCH = 34,
		VAMPIRE_COUNTS = 35,
		WARRIORS_OF_CHAOS = 36,
		WOOD_ELVES = 37,
		
		/// <summary>
		/// MAX follows the last entry, so it equals the number of real regions, 38.
		/// </summary>
		MAX,
	};

	/// <summary>
	/// Per-region starter, warlord and DLC warlord, all stored as strings.
	/// </summary>
	public class RegionInfo
	{
		public string Starter;
		public string Warlord;
		public string WarlordDLC;
	}
	/// <summary>
	/// The keys are strings, not Id values, so any lookup by Id needs its own conversion.
	/// </summary>
	public Dictionary< string, RegionInfo > List;

	public Regions()
	{}

    public static Regions Load()
    {
        return ResourceManager.DeserializeFromTextFile<Regions>("Game/Regions", true);
    }
}
