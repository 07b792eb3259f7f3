using UnityEngine;

public class RegionMarker : MonoBehaviour
{
	// the relevant neighbors
	[Tooltip( "The region immediately to the North")]
	public RegionMarker North;
	[Tooltip( "The region immediately to the South")]
	public RegionMarker South;
	[Tooltip( "The region immediately to the East")]
	public RegionMarker East;
	[Tooltip( "The region immediately to the West")]
	public RegionMarker West;

	// The region id
	[Tooltip( "The unique id of this region.")]
	public Regions.Id UniqueId = Regions.Id.NONE;

	// Turned off if this region shouldn't exist yet. We show it but off to make it easier for designers to put pathways in place.
	[Tooltip( "Is this region available in the build?")]
	public bool IsAvailable;

	// If the region is the tutorial region
	[Tooltip( "Is this region the tutorial region?")]
	public bool IsTutorial;
	
	// If the region is the first expansion in the tutorial
	[Tooltip( "Is this region the first tutorial extension?")]
	public bool IsFirstExtension;
	

	// Handy accessors
	public ButtonRegion marker
	{
		get
		{
			return _marker;
		}
	}

	// Called when the script is created.
	private void Start()
	{
		// Shut off the ones not available in the build.
		if (!IsAvailable)
		{
			gameObject.SetActive( false);
		}
	}

	// Spawns a marker, if it's needed, call from script.
	public bool SpawnMarker()
	{
		bool combat = false;
		
		// is this region is available
		if (!IsAvailable)
		{
			return false;
		}
	
		// figure out who goes in the parent/child pair to look after tapping/active
		Transform parent = this.transform;
		if (transform.childCount != 1)
		{
			Debug.LogError( "Region " + name + " must have 1 child, currently has " + transform.childCount);
		}
		else
		{
			parent = transform.GetChild( 0);
		}

		// create a controller
		GameObject prefab = Resources.Load( "UI/Prefabs/RegionMarker") as GameObject;
		GameObject markerObject = NGUITools.AddChild( parent.gameObject, prefab);
		if (markerObject != null)
		{
			_marker = markerObject.GetComponent<ButtonRegion>();
			if (_marker != null)
			{
				UISprite sprite = GetComponent<UISprite>();
				_marker.SetRegion( UniqueId, sprite);
				
				// default is we don't need updating
				bool needsUpdating = false;
				int remainingMissions = 3;
				int totalMissions = 3;

				// get the owner
				string warlordBefore = GameState.GetInstance().GetRegionWarlord( UniqueId);
				string owner = warlordBefore;
				
				// is this a DLC region and if so what's the DLC warlord for this region
				string lockedWarlord = MapManager.GetInstance().GetDLCWarlord( UniqueId);
				
				// if this region is locked and has been purchased, we need to act like this
				if (lockedWarlord != null)
				{
					Warlords.WarlordInfo lockedWarlordInfo = MapManager.GetInstance().GetWarlordInfo( lockedWarlord);
					if (GameState.GetInstance().HasUnprocessedDLC( lockedWarlordInfo.Faction))
					{
						// clear it
						GameState.GetInstance().SetRegionWarlord( UniqueId, null);
					}
				}
				
				// if it's null, that means we don't own it, try to set the tutorial
				if (owner == null)
				{
					DebugLog("warlord is null for " + name);
					if (IsTutorial)
					{
						DebugLog("tutorial for " + name);
						
						// unlock it
						GameState.GetInstance().UnlockRegion( UniqueId, 1);

						needsUpdating = true;
						
						// we always choose a new starting warlord, cos we go PURPLE - WHITE - WHITE
						owner = MapManager.GetInstance().GetStarterWarlord( UniqueId);
						
						// the mission is the boss battle
						int missionId = MissionManager.GetInstance().ChooseNewMission( UniqueId);
						
						// show 3 remaining and save that as the state
						remainingMissions = 0;
						totalMissions = 3;
						GameState.GetInstance().SetMissionForRegion( UniqueId, missionId, totalMissions);
					}
				}
				else
				{
					// This is not the first time in
					needsUpdating = true;

					// If a region is destroyed, we convert it from boss to regular mid-mission, so that the player
					// can do 3 missions to get it back. But the player can still fight the warlord if they want.
					GameState.MissionProgress missionProgress = GameState.GetInstance().GetMissionProgressForRegion( UniqueId);
					bool hostileTakeOver = (GameState.GetInstance().NextRegionToTakeOver == UniqueId);
					
					// if the mission is complete
					if (missionProgress.done || hostileTakeOver)
					{
						DebugLog("Mission done (or hostile take-over) for " + name);
						
						// this is a take over?
						if (hostileTakeOver)
						{
							DebugLog("Hostile take over for " + name);

							// join in new warlord
							owner = MapManager.GetInstance().GetNonStarterWarlord( UniqueId);
							GameState.GetInstance().SetRegionWarlord( UniqueId, owner);
							
							// back to 3 missions
							int missionId = MissionManager.GetInstance().ChooseNewMission( UniqueId);
							remainingMissions = 0;
							totalMissions = 3;
							GameState.GetInstance().SetMissionForRegion( UniqueId, missionId, totalMissions);
							
							// this was a new player area, so it's no longer
							GameState.GetInstance().NextRegionToTakeOver = Regions.Id.NONE;
						}
						// if they won, what we do depends how many missions are remaining
						else if (missionProgress.remaining == 1)
						{
							DebugLog("Remaining 1 for " + name);

							// no more owner, in the build
							owner = "PLAYER";
							GameState.GetInstance().SetRegionWarlord( UniqueId, owner);

							// the mission is boss battle
							int boss = MissionManager.GetInstance().ChooseNewMission( UniqueId);
							
							// just one remains
							remainingMissions = 0;
							totalMissions = 1;
							GameState.GetInstance().SetMissionForRegion( UniqueId, boss, totalMissions);
						}
						else
						{
							DebugLog("Remaining >1 for " + name);

							// choose a new mission as they are now at full strengh again
							int newMissionId = MissionManager.GetInstance().ChooseNewMission( UniqueId);
							remainingMissions = missionProgress.remaining;
							totalMissions = missionProgress.remaining - 1;
							GameState.GetInstance().SetMissionForRegion( UniqueId, newMissionId, totalMissions);
						}
					}
					else
					{
						DebugLog("Not complete for " + name);

						// there is currently a mission underway, just show the missions progress and combat
						remainingMissions = missionProgress.remaining;
						totalMissions = missionProgress.remaining;
					}
				}

				// update the marker, the region needs combat if the player holds it
				combat = needsUpdating && (owner == "PLAYER");
				_marker.SetOwner( warlordBefore, owner, needsUpdating, remainingMissions, totalMissions);
			}
			else
			{
				Debug.LogError( "Region marker added is missing the ButtonRegion script");
			}
		}
		else
		{
			Debug.LogError( "Unable to add the region marker");
			gameObject.SetActive( false);
		}
		
		// if this region reports that it needs combat, that's true
		return combat;
	}
	
	// on destroy, we destroy our marker child too
	public void KillMarker()
	{
		if (_marker != null)
		{
			Destroy( _marker.gameObject);
			_marker = null;
		}
	}
	
	// Update the lock status on the marker
	public void UpdateLock()
	{
		// does this map marker exist
		if (_marker != null)
		{
			// if the region is not owned, check if the combatant can get here
			if (_marker.GetOwner() == null)
			{
				bool lockState = false;
				
				// check each neighbor for the combatant
				lockState |= IsPathOwned( North);
				lockState |= IsPathOwned( South);
				lockState |= IsPathOwned( East);
				lockState |= IsPathOwned( West);
				
				// if this is a locked region, check if it's been purchased, if so we can process the map marker
				string lockedWarlord = MapManager.GetInstance().GetDLCWarlord( UniqueId);
				if (lockedWarlord != null)
				{
					Warlords.WarlordInfo lockedWarlordInfo = MapManager.GetInstance().GetWarlordInfo( lockedWarlord);
					if (GameState.GetInstance().HasDLC( lockedWarlordInfo.Faction))
					{
						// yep, this timezone now has areas to explore
						lockState = true;
					}
				}
				
				// care about the first expansion maybe
				if (TutorialManager.GetInstance().ShouldAllowFirstExpansion())
				{
					// you can't see it, unless it's the first expansion
					lockState = lockState && IsFirstExtension;
				}
				// you can do stuff, but not new areas
				else if (!TutorialManager.GetInstance().ShouldAllowAllExpansions())
				{
					// you can't go to new places, only existing ones
					lockState = false;
				}

				// is this now on the borders of owned territory and therefore not undead?
				if (lockState)
				{
					DebugLog("Region " + UniqueId + " is reachable by unlock");
					_marker.SetPurchasable();
				}
				else
				{
					DebugLog("Region " + UniqueId + " is UNREACHABLE");
				}
			}
		}
		else
		{
			Debug.LogError( "Trying to call UpdateLock without a map marker");
		}
	}

	// Returns whether a marker is the combatant or not
	private bool IsPathOwned(RegionMarker path)
	{
		if ((path != null) && (path.marker != null))
		{
			string owner = path.marker.GetOwner();
			return owner == "PLAYER";
		}
		
		return false;
	}
	
	// Update the locks on this marker and the 4 surrounding markers
	public void UpdateNeightborLocks()
	{
		if (North != null)
		{
			North.UpdateLock();
		}
		if (South != null)
		{
			South.UpdateLock();
		}
		if (East != null)
		{
			East.UpdateLock();
		}
		if (West != null)
		{
			West.UpdateLock();
		}
	}

	// Field that caches the marker so we can manage it.
	private ButtonRegion _marker = null;
	
	private void DebugLog( string message)
	{
	}
}
