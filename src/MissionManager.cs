using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : BaseManager
{
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	// Member Data
	private static MissionManager _instance;
	private Missions definitions;
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	// Constructor
	protected MissionManager()
	{
	}

	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	// GetInstance
	public static MissionManager GetInstance()
	{
		return _instance;
	}

	// ---------------------------------------------------------------------------
	// Awake
	//
	// Called when the game instance is initialized 
	// "Initialized" does not mean it is enabled or has started execution
	//

	protected void Awake()
	{
		DebugLog("Awaken MissionManager");

		// Check if another instance exists if so kill myself and git the hell out of here to let the other game instance rock
		// It should be on one already but this protects against reload weirdness
		if(_instance != null && _instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		
		// Set this instance
		_instance = this;
	}

	// ---------------------------------------------------------------------------	
	// ---------------------------------------------------------------------------
	// Initialization 
	// ---------------------------------------------------------------------------

	// ---------------------------------------------------------------------------
	// BeginInitialization

	public override void BeginInitialization()
	{
		base.BeginInitialization();

		definitions = Missions.Load();
		
		ReadyToComplete();
	}
	
	// ---------------------------------------------------------------------------
	// CompleteInitialization
	//
	// Finish the initialization of the system
	// Will only be called after all systems return ready to complete from BeginInitialization
	
	public override void CompleteInitialization()
	{
		base.CompleteInitialization();
	}
	
	public int ChooseNewMission(Regions.Id region)
	{	
		int numMissionsStarted = GameState.GetInstance().GetNumMissionsStarted();
		DebugLog("Choose new mission for region " + region.ToString() + " @" + numMissionsStarted);
		string warlord = GameState.GetInstance().GetRegionWarlord(region);
		var validMissions = new List<int>(definitions.List.Length);
		
		string faction;
		
		if(warlord == "PLAYER" || warlord == null)
		{
			DebugLog("Return mission for region " + region);
			string startingWarlord = MapManager.GetInstance().GetStarterWarlord(region);
			Warlords.WarlordInfo warlordInfo = MapManager.GetInstance().GetWarlordInfo(startingWarlord);
			faction = warlordInfo.Faction;
		}
		else
		{
			DebugLog("Return mission for warlord " + warlord);
			Warlords.WarlordInfo warlordInfo = MapManager.GetInstance().GetWarlordInfo(warlord);
			faction = warlordInfo.Faction;
		}
		
		
		for(int i=0; i<definitions.List.Length; ++i)
		{
			if(definitions.List[i].Difficulty <= numMissionsStarted)
			{
				if(String.IsNullOrEmpty(definitions.List[i].Faction))
				{
					validMissions.Add(definitions.List[i].Id);
				}
				else if(definitions.List[i].Faction == faction)
				{
					validMissions.Add(definitions.List[i].Id);
				}
			}
		}
		
		if(validMissions.Count < 1)
		{
			Debug.LogError("Must find at least one valid mission!");
			return 0;
		}
		
		int index = UnityEngine.Random.Range(0, validMissions.Count);
		return validMissions[index];
	}
	
	public string FormatMissionText(int missionId, Regions.Id regionId, bool includeProgress, bool includeProgressForSingleRun)
	{
		Missions.MissionInfo info = GetMissionInfo(missionId);
		
		// NOTE: This will need to change to use the localization
		// number whenever we are internationalized.
		string tgt = Utils.FormatLargeInteger(info.IntParam);
		
		string progressPost = "";
		string progress = "";
		
		bool showProgress = includeProgress;
		if(!includeProgressForSingleRun)
		{
			showProgress = showProgress && !info.SingleRun;
		}
		
		if(showProgress)
		{
			GameState.MissionProgress missionProgress = GameState.GetInstance().GetMissionProgressForRegion(regionId);
			
			progress = Utils.FormatLargeInteger(info.IntParam - missionProgress.progress);
			progressPost = "_PROGRESS";
		}
		
		string thing = string.Empty;
		if(!string.IsNullOrEmpty(info.StringParam))
		{	
			if(info.StringParam == "*")
			{
				thing = "ANY";
			}
			else
			{
				thing = info.StringParam;
			}
			
			thing = Utils.FormatThingForQuantity(Localization.language, "STR_THING_" + thing.ToUpper(), info.IntParam);
			thing = Localization.Get(thing, true);
		}
		
		return string.Format(
			Localization.Get(info.Description + progressPost, true), 
			tgt,
			thing,
			progress
			);
	}
	
	public Missions.MissionInfo GetMissionInfo(int missionId)
	{
		for(int i=0; i<definitions.List.Length; ++i)
		{
			if(definitions.List[i].Id == missionId)
			{
				return definitions.List[i];
			}
		}
		
		return null;
	}
	
	// ---------------------------------------------------------------------------
	// Logging
	// ---------------------------------------------------------------------------
	void DebugLog(string message) { }
}
