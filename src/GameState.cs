/*
 * The player's saved game: currency, name, tutorial step, regions with their owners and missions,
 * kills, upgrades, DLC, story arcs and the rating prompt. It is loaded in Awake, so the other
 * managers can read it from their own Awake on, and every change is written at once as indented
 * JSON to the file named StateId in the persistent data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameState : BaseManager
{
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	// The progress of a region's current mission, changed in place during a run
	public class MissionProgress
	{
		public int progress;
		public bool done;
		public int remaining;
	}
	
	// What is saved for a region
	class RegionState
	{
		public string Warlord;
		public int Mission;
		public MissionProgress Progress = new MissionProgress();
	}
	
	// What is saved
	class SaveData
	{
		public int Currency;
		public string PlayerName = DefaultName;	// a new game goes by the default name until the player gives one
		public int TutorialStep;
		public Regions.Id LastRegionPlayed = Regions.Id.NONE;
		public Regions.Id NextRegionToTakeOver = Regions.Id.NONE;
		public int NumResets;
		public bool SonyBonus;
		public string RTAVersion;
		public string RTARemind;
		public int MissionsStarted;
		public Dictionary<Regions.Id, RegionState> Map = new Dictionary<Regions.Id, RegionState>();
		public Dictionary<string, int> Kills = new Dictionary<string, int>();
		public Dictionary<string, int> Upgrades = new Dictionary<string, int>();	// highest level by part, upper case
		public Dictionary<string, int> Visuals = new Dictionary<string, int>();	// chosen look by part, upper case
		public Dictionary<string, bool> DLC = new Dictionary<string, bool>();		// owned DLC, true once processed
		public Dictionary<string, int> Story = new Dictionary<string, int>();
	}
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	// Member Data
	const string DefaultName = "Warlord";
	private static GameState _instance;
	private SaveData _data = new SaveData();
	private Upgrades _upgrades;
	
	public static event Action gameStateUpdatedEvent;
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	// GetInstance
	public static GameState GetInstance()
	{
		return _instance;
	}

	// ---------------------------------------------------------------------------
	// Awake
	//
	// The save is read here, before any manager initializes, as the store and the frame need it
	//

	protected void Awake()
	{
		DebugLog("Awaken GameState");

		// Check if another instance exists if so kill myself
		if(_instance != null && _instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		
		// Set this instance
		_instance = this;
		
		LoadLocally();
	}

	// ---------------------------------------------------------------------------	
	// ---------------------------------------------------------------------------
	// Initialization 
	// ---------------------------------------------------------------------------

	public override void BeginInitialization()
	{
		base.BeginInitialization();

		ReadyToComplete();
	}
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	// Saving
	// ---------------------------------------------------------------------------

	public void SaveLocally()
	{
		File.WriteAllText(Application.persistentDataPath + "/" + StateId, ResourceManager.SerializeFromObject(_data));
	}
	
	// Replaces the state with the stored one, or a new game when nothing is stored
	void LoadLocally()
	{
		string json = ResourceManager.LoadTextFromFile(StateId);
		if(json == null)
		{
			ResetState(false);
			return;
		}
		_data = ResourceManager.DeserializeFromBuffer<SaveData>(json);
		DebugLog("Loaded the game state");
		Updated();
	}
	
	// Back to a new game; only the count of resets survives, one more when counted
	public void ResetState(bool countReset)
	{
		int numResets = _data.NumResets + (countReset ? 1 : 0);
		_data = new SaveData();
		_data.NumResets = numResets;
		Updated();
	}
	
	void Updated()
	{
		if(gameStateUpdatedEvent != null)
		{
			gameStateUpdatedEvent();
		}
	}
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	// Social and cloud
	// ---------------------------------------------------------------------------

	public bool SocialIsSignedIn()
	{
		return Social.localUser.authenticated;
	}
	
	public void SocialSignIn(Action<bool> callback)
	{
		Social.localUser.Authenticate(callback);
	}
	
	// A cloud save would come through iCloudSync, which holds none here (cloud save unsupported)
	public static bool HasNewerCloudState()
	{
		return false;
	}
	
	// Asks before installing the cloud save; the callback comes only on "yes"
	public static void LoadCloudSavePrompt(GenPop.GenPopCallback callback)
	{
		UIController.GetInstance().LoadPopup("STR_CLOUD_SAVE", "STR_CLOUD_SAVE_NEWER", "STR_YES", "STR_NO", GenPop.Type.GREEN, delegate(bool yes)
		{
			if(yes)
			{
				callback(yes);
			}
		}, false);
	}
	
	// Takes the newest stored state and tells the listeners
	public static void InstallNewerCloudState()
	{
		_instance.LoadLocally();
	}
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	// Player
	// ---------------------------------------------------------------------------

	public int Currency
	{
		get { return _data.Currency; }
	}
	
	public void AddCurrency(long delta)
	{
		_data.Currency += (int)delta;
		SaveLocally();
	}
	
	public string PlayerName
	{
		get { return _data.PlayerName; }
		set { _data.PlayerName = value; SaveLocally(); }
	}
	
	public string DefaultPlayerName
	{
		get { return DefaultName; }
	}
	
	public int TutorialStep
	{
		get { return _data.TutorialStep; }
		set { _data.TutorialStep = value; SaveLocally(); }
	}
	
	public int NumResets
	{
		get { return _data.NumResets; }
	}
	
	public bool SonyBonus
	{
		get { return _data.SonyBonus; }
		set { _data.SonyBonus = value; SaveLocally(); }
	}
	
	public string RTAVersion
	{
		get { return _data.RTAVersion; }
		set { _data.RTAVersion = value; SaveLocally(); }
	}
	
	public string RTARemind
	{
		get { return _data.RTARemind; }
		set { _data.RTARemind = value; SaveLocally(); }
	}
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	// Regions and missions
	// ---------------------------------------------------------------------------

	public Regions.Id LastRegionPlayed
	{
		get { return _data.LastRegionPlayed; }
		set { _data.LastRegionPlayed = value; SaveLocally(); }
	}
	
	public Regions.Id NextRegionToTakeOver
	{
		get { return _data.NextRegionToTakeOver; }
		set { _data.NextRegionToTakeOver = value; SaveLocally(); }
	}
	
	RegionState GetRegion(Regions.Id id)
	{
		RegionState region;
		if(!_data.Map.TryGetValue(id, out region))
		{
			region = new RegionState();
			_data.Map[id] = region;
		}
		return region;
	}
	
	// null: not unlocked, "PLAYER": conquered, else the warlord holding it
	public string GetRegionWarlord(Regions.Id id)
	{
		return GetRegion(id).Warlord;
	}
	
	public void SetRegionWarlord(Regions.Id id, string warlord)
	{
		GetRegion(id).Warlord = warlord;
		SaveLocally();
	}
	
	// The region opens held by its starter warlord
	public void UnlockRegion(Regions.Id id, int cost)
	{
		DebugLog("Unlock " + id + " for " + cost);
		SetRegionWarlord(id, MapManager.GetInstance().GetStarterWarlord(id));
	}
	
	public int GetNumRegionsUnlocked()
	{
		int count = 0;
		foreach(RegionState region in _data.Map.Values)
		{
			if(region.Warlord != null)
			{
				count++;
			}
		}
		return count;
	}
	
	// Each region unlocked makes the next one dearer
	public int GetRegionUnlockCost(Regions.Id id)
	{
		return 100 * GetNumRegionsUnlocked();
	}
	
	public int GetMissionForRegion(Regions.Id id)
	{
		return GetRegion(id).Mission;
	}
	
	// A new mission starts from nothing and counts as one more mission started
	public void SetMissionForRegion(Regions.Id id, int missionId, int remaining)
	{
		RegionState region = GetRegion(id);
		region.Mission = missionId;
		region.Progress = new MissionProgress();
		region.Progress.remaining = remaining;
		_data.MissionsStarted++;
		SaveLocally();
	}
	
	public int GetNumMissionsStarted()
	{
		return _data.MissionsStarted;
	}
	
	public MissionProgress GetMissionProgressForRegion(Regions.Id id)
	{
		return GetRegion(id).Progress;
	}
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	// Kills and story
	// ---------------------------------------------------------------------------

	public void RecordKills(Dictionary<string, int> kills)
	{
		foreach(KeyValuePair<string, int> kill in kills)
		{
			_data.Kills[kill.Key] = GetNumKills(kill.Key) + kill.Value;
		}
		SaveLocally();
	}
	
	public int GetNumKills(string thingId)
	{
		int kills;
		_data.Kills.TryGetValue(thingId, out kills);
		return kills;
	}
	
	public int GetStoryProgress(string warlord)
	{
		int arc;
		_data.Story.TryGetValue(warlord, out arc);
		return arc;
	}
	
	public void AdvanceStory(string warlord)
	{
		_data.Story[warlord] = GetStoryProgress(warlord) + 1;
		SaveLocally();
	}
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	// Upgrades (part names in any case)
	// ---------------------------------------------------------------------------

	public int GetHighestUpgradeLevel(string part)
	{
		int level;
		_data.Upgrades.TryGetValue(part.ToUpper(), out level);
		return level;
	}
	
	public void UnlockUpgrade(Upgrades.UpgradeInfo info, int level)
	{
		_data.Upgrades[info.Part.ToUpper()] = level;
		SaveLocally();
	}
	
	// Sums the levels bought by effect
	public void GetUpgradeLevels(ref int health, ref int warpCharge, ref int warpDuration)
	{
		if(_upgrades == null)
		{
			_upgrades = Upgrades.Load();
		}
		health = warpCharge = warpDuration = 0;
		foreach(Upgrades.UpgradeInfo info in _upgrades.List)
		{
			int level = GetHighestUpgradeLevel(info.Part);
			switch(info.Effect)
			{
			case "Health":
				health += level;
				break;
			case "WarpCharge":
				warpCharge += level;
				break;
			case "WarpDuration":
				warpDuration += level;
				break;
			}
		}
	}
	
	// The look picked for a part, by default its highest level
	public int GetUpgradeVisual(UIDoomWheel.Part part)
	{
		int level;
		if(!_data.Visuals.TryGetValue(part.ToString(), out level))
		{
			level = GetHighestUpgradeLevel(part.ToString());
		}
		return level;
	}
	
	public void SetUpgradeVisual(UIDoomWheel.Part part, int level)
	{
		_data.Visuals[part.ToString()] = level;
		SaveLocally();
	}
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	// DLC
	// ---------------------------------------------------------------------------

	public bool HasDLC(string id)
	{
		return _data.DLC.ContainsKey(id);
	}
	
	// Bought, not yet shown on the map
	public bool HasUnprocessedDLC(string id)
	{
		return HasDLC(id) && !_data.DLC[id];
	}
	
	public void AddDLC(string id)
	{
		_data.DLC[id] = false;
		SaveLocally();
	}
	
	public void SetAllDLCProcessed()
	{
		foreach(string id in GetAllUnlockedDLCForReset())
		{
			_data.DLC[id] = true;
		}
		SaveLocally();
	}
	
	public List<string> GetAllUnlockedDLCForReset()
	{
		return new List<string>(_data.DLC.Keys);
	}
	
	// ---------------------------------------------------------------------------
	// Logging
	// ---------------------------------------------------------------------------
	void DebugLog(string message) { }
}
