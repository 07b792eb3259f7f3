/*
 * Holds the array of mission records loaded through ResourceManager from the Game/Missions text
 * resource. Each record is plain data: id, type, text, parameters, difficulty, faction and flags.
 */
using System;
using System.Collections.Generic;

public class Missions
{
	public class MissionInfo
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

	public MissionInfo[] List;

	public Missions()
	{}

	public static Missions Load ()
	{
		Missions missionInfo = ResourceManager.DeserializeFromTextFile<Missions>( "Game/Missions", true );
		return missionInfo;
	}
}
