/*
 * Holds the faction table loaded from the "Game/Factions" text resource, where each entry has a
 * numeric id, a description and a development-only flag. An enum names the same factions.
 */
using UnityEngine;
using System.Collections.Generic;

using Newtonsoft.Json;

public class Factions
{
    /// <summary>
    /// Filled by Load; stays null if the resource has no List entry.
    /// </summary>
    public FactionInfo[] List;

    public class FactionInfo
    {
        public int      Id;
        public string   Description;
        public bool     DevOnly;
    }

    public enum Id
    {
        /// <summary>
        /// NONE is -1, so the named factions count up from BEASTMEN at 0 to WOOD_ELVES at 31, and
        /// MAX equals 32, the number of named factions.
        /// </summary>
        NONE = -1,

        BEASTMEN,
        BEASTS_OF_CHAOS,
        BRETONNIA,
        CHAOS_DWARFS,
        CLAN_ESHIN,
        CLAN_MORS,
        CLAN_MOULDER,
        CLAN_PESTILENS,
        CLAN_SKURVY,
        CLAN_VERMINUS,
        DARK_ELVES,
        DOGS_OF_WAR,
        DWARFS,
        EMPIRE,
        FOREST_GOBLINS,
        GOBLINS,
        HIGH_ELVES,
        KHORNE,
        LIZARDMEN,
        NIGHT_GOBLINS,
        NORSCA,
        NURGLE,
        OGRE_KINGDOM,
        ORCS,
        SAVAGE_ORCS,
        SLAANESH,
        TOMB_KINGS,
        TROLLS,
        TZEENTCH,
        VAMPIRE_COUNTS,
        WARRIORS_OF_CHAOS,
        WOOD_ELVES,

        MAX
    }

    public static Factions Load()
    {
        return ResourceManager.DeserializeFromTextFile<Factions>( "Game/Factions", true );
    }
}
