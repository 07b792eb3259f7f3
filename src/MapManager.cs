using UnityEngine;

public class MapManager : BaseManager
{
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	// Member Data
	private static MapManager _instance;
	private Regions _regions;
	private Warlords _warlords;
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	// GetInstance
	public static MapManager GetInstance()
	{
		return _instance;
	}

	// ---------------------------------------------------------------------------
	// Awake

	protected void Awake()
	{
		DebugLog("Awaken MapManager");

		// Only one map manager lives at a time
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

		_regions = Regions.Load();
		_warlords = Warlords.Load();
		
		ReadyToComplete();
	}
	
	// ---------------------------------------------------------------------------
	// Regions
	
	// The warlord who holds the region when it is unlocked
	public string GetStarterWarlord(Regions.Id region)
	{
		return _regions.List[region.ToString()].Starter;
	}
	
	// The region's own warlord, who moves in on a hostile take-over
	public string GetNonStarterWarlord(Regions.Id region)
	{
		return _regions.List[region.ToString()].Warlord;
	}
	
	// The warlord a DLC brings to the region, null when the region has none
	public string GetDLCWarlord(Regions.Id region)
	{
		return _regions.List[region.ToString()].WarlordDLC;
	}
	
	// ---------------------------------------------------------------------------
	// Warlords
	
	// The warlord's data, null for an unknown warlord
	public Warlords.WarlordInfo GetWarlordInfo(string id)
	{
		Warlords.WarlordInfo info;
		_warlords.List.TryGetValue(id, out info);
		return info;
	}
	
	// ---------------------------------------------------------------------------
	// Logging
	// ---------------------------------------------------------------------------
	void DebugLog(string message) { }
}
