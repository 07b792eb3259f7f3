/*
 * Holds the array of purchase records loaded from the Game/Purchases text resource. Each record
 * has the same fields as a mission record: id, type, parameters, difficulty, faction and flags.
 */
using System;
using System.Collections.Generic;

public class Purchases
{
	public class PurchaseInfo
	{
		public int Id;
		public string Type;
		public string Description;
		public int IntParam;
		public string StringParam;
		public int Difficulty;
		public string Faction;
		public bool SingleRun;
		public string Notes;
		public bool DevOnly;
	}

	public PurchaseInfo[] List;

	public Purchases()
	{}

	public static Purchases Load ()
	{
		Purchases purchases = ResourceManager.DeserializeFromTextFile<Purchases>( "Game/Purchases", true );
		return purchases;
	}
}
