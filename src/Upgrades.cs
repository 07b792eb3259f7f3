/*
 * Holds upgrade definitions from the Game/Upgrades text resource. It derives string keys from each
 * part and effect, and doubles the cost with each level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Upgrades
{
	public class UpgradeInfo
	{
		public string Part; //used for name,description,effect so no need to make these columns for easier design work
		public int MinLevel;
		public int MaxLevel;
		public int CostPerLevel;
		public string Effect;
		public string GpAchievement;
		public bool devOnly;

		public string Name
		{
			get { return "STR_UPGRADE_"+Part.ToUpper(); }
		}
		public string Description
		{
			get { return "STR_UPGRADE_"+Part.ToUpper()+"_DESC"; }
		}
		public string EffectDescription
		{
			get { return "STR_UPGRADE_EFFECT_"+Effect.ToUpper(); }
		}
		
		public int GetCost(int level)
		{
			// When MinLevel equals MaxLevel, every level costs 0.
			if( MinLevel == MaxLevel )
				return 0;
		
			// CostPerLevel 100 gives 100, 200 and 400 for levels 1 to 3. Level 0 gives 0, because
			// 0.5 truncates to 0.
			return CostPerLevel * (int)Mathf.Pow(2,(level-1));
		}
	}

	public UpgradeInfo[] List;
	public const int MaxLevels = 5;

	public Upgrades()
	{}

	public static string FormatKey(string part, int level)
	{
		// Part "armor" at level 3 gives ARMOR03.
		return part.ToUpper() + level.ToString("D2");
	}

	public static Upgrades Load ()
	{
		Upgrades upgrades = ResourceManager.DeserializeFromTextFile<Upgrades>( "Game/Upgrades", true );
		return upgrades;
	}
}
