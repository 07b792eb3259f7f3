using UnityEngine;

public class ButtonRegion : ButtonBase
{
	[Tooltip("The indicator for mission 1.")]
	public UILabel oMission1;
	[Tooltip("The indicator for mission 2.")]
	public UILabel oMission2;
	[Tooltip("The indicator for mission 3.")]
	public UILabel oMission3;
	[Tooltip("The logo of the current warlord.")]
	public UISprite oLogo;
	[Tooltip("The drop shadow for the logo.")]
	public UISprite oShadow;
	[Tooltip("The logo of the default warlord.")]
	public UISprite oLevelLogo;
	[Tooltip("The button to buy/unlock the region.")]
	public ButtonPopup oBuy;

	[Tooltip("The Skaven logo to transition missions.")]
	public UISprite oTransition;
	[Tooltip("The bonus score for completing a mission.")]
	public UILabel oBonus;

	private Regions.Id uniqueId = Regions.Id.NONE;
	private string sceneToLoad;
	private UISprite regionSprite;
	private UILabel missionToAnimate;

	private enum State
	{
		INIT,
		ANIMATE_UNLOCK_LOGOIN,
		ANIMATE_UNLOCK_MISSIONSIN,

		ANIMATE_OWNERSHIP_MISSIONSOUT,
		ANIMATE_OWNERSHIP_LOGOOUT,
		ANIMATE_OWNERSHIP_COLORFADE,
		ANIMATE_OWNERSHIP_LOGOIN,
		ANIMATE_OWNERSHIP_MISSIONSIN,
		ANIMATE_OWNERSHIP_DIALOGUE,

		ANIMATE_MISSION_MISSIONOUT,
		ANIMATE_MISSION_MISSIONSIN,

		DONE
	};
	private State _state;
	private State _nextState	= State.DONE;

	private bool _locked;
	private bool _purchased;

	private string _currentWarlord;
	private string _warlordForIcon;

	private Color _color;
	private Color _previousColor;

	private const int LogoHoverGroup   = 0;
	private const int LogoFadeInGroup  = 1;
	private const int LogoFadeOutGroup = 2;

	private float _colorFadeStartTime;
	private const float ColorFadeDuration = 1.0f;

	public bool IsDone()
	{
		return _state == State.DONE;
	}

	protected override void Awake()
	{
		base.Awake();

		_functionName		= "ActionSelect"; 

		_spriteName		= "_blank";
		_spriteNamePress	= "_blank";

		_scaleAtPeek		= 1.0f;

		_sfx = SoundEffects.Sfx.SELECT;

		TurnOffAllAnimations();

		// Hide the buy button!
		oBuy.gameObject.SetActive(false);

		// Initialization has completed!
		_state = State.INIT;
	}

	protected override void Update()
	{
		base.Update();

		if(_state != State.DONE && _state != State.INIT)
		{
			DebugLog("Update " + regionSprite.spriteName + " @" + _state.ToString());
		}

		switch(_state)
		{
		case State.INIT:
			// Do nothing!
			break;

		case State.ANIMATE_UNLOCK_LOGOIN:
			// The logo shadow follows the logo!
			oShadow.transform.localScale = oLogo.transform.localScale;

			break;
		case State.ANIMATE_UNLOCK_MISSIONSIN:
			{
				float scale = oMission1.transform.localScale.x;
				scale = Utils.MoveTowardsTarget(scale, 0.0f, 0.0f /* Do not snap! */, 1.0f, 0.25f, true /* Use real time! */);

				oMission1.transform.localScale = Vector3.one * scale;
				oMission2.transform.localScale = Vector3.one * scale;
				oMission3.transform.localScale = Vector3.one * scale;

				if(scale == 0.0f)
				{
					_state = State.DONE;
				}
			}
			break;

		case State.ANIMATE_OWNERSHIP_MISSIONSOUT:
			{
				float scale = oMission1.transform.localScale.x;
				scale = Utils.MoveTowardsTarget(scale, 0.0f, 0.0f /* Do not snap! */, 1.0f, 0.25f, true /* Use real time! */);

				oMission1.transform.localScale = Vector3.one * scale;
				oMission2.transform.localScale = Vector3.one * scale;
				oMission3.transform.localScale = Vector3.one * scale;

				if(scale == 0.0f)
				{
					if(_currentWarlord == "PLAYER")
					{
						// Reward the player with some points for taking over a level!
						GameState.GetInstance().AddCurrency(13);
					}

					_state = State.ANIMATE_OWNERSHIP_LOGOOUT;
					PlayTweenGroup(oLogo, /* the logo! */ LogoFadeOutGroup);
				}
			}
			break;
		case State.ANIMATE_OWNERSHIP_LOGOOUT:
			// The logo shadow follows the logo!
			oShadow.transform.localScale = oLogo.transform.localScale;

			break;
		case State.ANIMATE_OWNERSHIP_COLORFADE:
			{
				// x is the fraction of the way towards the goal color:
				// the time elapsed since the color fade began, divided by the fade duration.
				float x = (Time.time - _colorFadeStartTime) / ColorFadeDuration;
				x = Mathf.Clamp01(x);

				regionSprite.color = Color.Lerp(_previousColor, _color, x);

				if(x == 1.0f)
				{
					Warlords.WarlordInfo info = MapManager.GetInstance().GetWarlordInfo(_currentWarlord);

					oLogo.spriteName = info.Logo;
					oShadow.spriteName = info.Logo;

					// Fully conquered by the player!
					if(_currentWarlord == "PLAYER")
					{
						// Unlock 0 missions for the region, so that they animate in from off screen!
						SetMissionsCompletion(0,0);

						// Having been won by the player, we can then display the warlord who originally owned the land!
						if(_warlordForIcon != null)
						{
							oLevelLogo.spriteName = _warlordForIcon;
							oLevelLogo.enabled = true;
						}
						else
						{
							oLevelLogo.enabled = false;
						}
					}
					else
					{
						// The enemy has just captured the region, so the current unlock level is 3 missions!
						SetMissionsCompletion(3, 0);
					}

					// Play the "ding" sound effect
					SoundManager.PlaySfxById(SoundEffects.Sfx.BELL);

					_state = State.ANIMATE_OWNERSHIP_LOGOIN;
					PlayTweenGroup(oLogo, /* the logo! */ LogoFadeInGroup);
				}
			}
			break;
		case State.ANIMATE_OWNERSHIP_LOGOIN:
			// The logo shadow follows the logo!
			oShadow.transform.localScale = oLogo.transform.localScale;

			break;
		case State.ANIMATE_OWNERSHIP_MISSIONSIN:
			{
				float scale = oMission1.transform.localScale.x;
				scale = Utils.MoveTowardsTarget(scale, 1.0f, 0.0f /* Do not snap! */, 1.0f, 0.25f, true /* Use real time! */);

				oMission1.transform.localScale = Vector3.one * scale;
				oMission2.transform.localScale = Vector3.one * scale;
				oMission3.transform.localScale = Vector3.one * scale;

				if(scale == 1.0f)
				{
					_state = State.ANIMATE_OWNERSHIP_DIALOGUE;
				}
			}
			break;

		case State.ANIMATE_OWNERSHIP_DIALOGUE:
			{
				DebugLog ("Play Dialogue for warlord " + _currentWarlord);
				UIController.GetInstance().LoadDialogue(_currentWarlord, DialogueCallback);
				_state = State.DONE;
			}
			break;

		case State.ANIMATE_MISSION_MISSIONOUT:
			{
				float scale = missionToAnimate.transform.localScale.x;
				scale = Utils.MoveTowardsTarget(scale, 0.0f, 0.0f /* Do not snap! */, 1.0f, 0.25f, true /* Use real time! */);

				missionToAnimate.transform.localScale = Vector3.one * scale;

				if(scale == 0.0f)
				{
					// Reward the player with some points for cleaning up a single region!
					GameState.GetInstance().AddCurrency(13);

					// Play the transition animation (for sfx and glow)
					PlayTransitionAnimation();

					// Play the "thud" sound effect
					SoundManager.PlaySfxById(SoundEffects.Sfx.THUD);

					// Color the mission as complete
					missionToAnimate.color = Color.green;

					_state = State.ANIMATE_MISSION_MISSIONSIN;
				}
			}
			break;
		case State.ANIMATE_MISSION_MISSIONSIN:
			{
				float scale = missionToAnimate.transform.localScale.x;
				scale = Utils.MoveTowardsTarget(scale, 1.0f, 0.0f /* Do not snap! */, 1.0f, 0.25f, true /* Use real time! */);

				missionToAnimate.transform.localScale = Vector3.one * scale;

				if(scale == 1.0f)
				{
					_state = State.DONE;
				}
			}
			break;
		}
	}

	public void SetRegion(Regions.Id regionId, UISprite sprite)
	{
		uniqueId = regionId;
		regionSprite = sprite;
	}

	public string GetOwner()
	{
		return _purchased ? _currentWarlord : null;
	}

	public void SetOwner(string warlordBefore, string warlordNow, bool purchased, int remainingBefore, int remainingNow)
	{
		_purchased = purchased;
		_currentWarlord = warlordNow;
		_warlordForIcon = null;

		if(_currentWarlord == "PLAYER")
		{
			string nonStarterWarlord = MapManager.GetInstance().GetNonStarterWarlord(uniqueId);
			if(nonStarterWarlord != "PLAYER")
			{
				Warlords.WarlordInfo initialWarlord = MapManager.GetInstance().GetWarlordInfo(nonStarterWarlord);
				_warlordForIcon = initialWarlord.Logo;
			}
		}

		oLogo.transform.localScale = Vector3.one;
		oShadow.transform.localScale = Vector3.one;

		if(warlordBefore != warlordNow)
		{
			// The Warlord changed!

			if(string.IsNullOrEmpty(warlordBefore))
			{
				DebugLog("SetOwner::Change warlord from null to " + warlordNow);

				Warlords.WarlordInfo wNow = MapManager.GetInstance().GetWarlordInfo(warlordNow);

				// There was no warlord, and we have one now; the game's Setup!

				// Show the warlord logo instantly!
				oLogo.spriteName = wNow.Logo;
				oLogo.transform.localScale = Vector3.zero;

				// Show the drop shadow instantly!
				oShadow.spriteName = wNow.Logo;
				oShadow.transform.localScale = Vector3.zero;

				if(_warlordForIcon != null)
				{
					oLevelLogo.spriteName = _warlordForIcon;
					oLevelLogo.enabled = true;
				}
				else
				{
					oLevelLogo.enabled = false;
				}

				// Prepare the color fade tween to animate!
				_previousColor = regionSprite.color;
				_color = GetWarlordColor(warlordNow);

				regionSprite.enabled = true;

				// We'll start off with no missions complete...
				regionSprite.color = _color;

				// Hide all missions!
				oMission1.transform.localScale = Vector3.zero;
				oMission2.transform.localScale = Vector3.zero;
				oMission3.transform.localScale = Vector3.zero;

				SetMissionsCompletion(3, 0);

				sceneToLoad = wNow.Scene;

				// Animating immediately?
				if(_state == State.INIT)
				{
					_nextState = State.ANIMATE_OWNERSHIP_COLORFADE;
				}
				else if(_state == State.DONE)
				{
					_state = State.ANIMATE_OWNERSHIP_COLORFADE;
					_colorFadeStartTime = Time.time;
					PlayTweenGroup(oLogo, /* the logo! */ LogoFadeInGroup);
				}	// else not done animating yet!
			}
			else
			{
				DebugLog("SetOwner::Change warlord from " + warlordBefore + " to " + warlordNow);

				Warlords.WarlordInfo wBefore = MapManager.GetInstance().GetWarlordInfo(warlordBefore);

				oLogo.spriteName = wBefore.Logo;
				oLogo.transform.localScale = Vector3.one;
				oMission1.enabled = false;

				oShadow.spriteName = wBefore.Logo;
				oShadow.transform.localScale = Vector3.one;

				if(_warlordForIcon != null)
				{
					oLevelLogo.spriteName = _warlordForIcon;
					oLevelLogo.enabled = false;
				}
				else
				{
					oLevelLogo.enabled = false;
				}

				// We'll use the "old" color for now, and we'll animate the new color soon!
				_previousColor = Utils.DecodeColor(wBefore.Color);
				_previousColor.a = 0xFE / 255.0f;

				_color = GetWarlordColor(warlordNow);

				regionSprite.enabled = true;
				regionSprite.color = _previousColor;

				// Show all missions!
				oMission1.transform.localScale = Vector3.one;
				oMission2.transform.localScale = Vector3.one;
				oMission3.transform.localScale = Vector3.one;

				if(warlordBefore == "PLAYER")
				{
					// If the player was the owner - animate missions OUT!
					SetMissionsCompletion(0,0);
				}
				else
				{
					// If the enemy was the owner - animate missions OUT!
					SetMissionsCompletion(3,3);
				}

				sceneToLoad = wBefore.Scene;

				_nextState = State.ANIMATE_OWNERSHIP_MISSIONSOUT;
			}
		}
		else if(remainingBefore != remainingNow)
		{
			// Missions changed!
			DebugLog("SetOwner::Missions changed!");

			Warlords.WarlordInfo wNow = MapManager.GetInstance().GetWarlordInfo(warlordNow);

			oLogo.spriteName = wNow.Logo;
			oLogo.transform.localScale = Vector3.one;

			oShadow.spriteName = wNow.Logo;
			oShadow.transform.localScale = Vector3.one;

			if(_warlordForIcon != null)
			{
				oLevelLogo.spriteName = _warlordForIcon;
				oLevelLogo.enabled = true;
			}
			else
			{
				oLevelLogo.enabled = false;
			}

			// We'll use the "new" color.
			_color = Utils.DecodeColor(wNow.Color);
			_color.a = 0xFE / 255.0f;

			regionSprite.enabled = true;
			regionSprite.color = _color;

			// Show all missions!
			oMission1.transform.localScale = Vector3.one;
			oMission2.transform.localScale = Vector3.one;
			oMission3.transform.localScale = Vector3.one;

			if(warlordBefore == "PLAYER")
			{
				// If the player was the owner - animate missions OUT!
				missionToAnimate = oMission2;
				SetMissionsCompletion(0,0);
			}
			else
			{
				// If the enemy was the owner - animate missions OUT!
				switch(remainingBefore)
				{
				case 3:	missionToAnimate = oMission1; break;
				case 2: missionToAnimate = oMission2; break;
				case 1: missionToAnimate = oMission3; break;
				}

				SetMissionsCompletion(3, 3 - remainingBefore);
			}

			sceneToLoad = wNow.Scene;

			_nextState = State.ANIMATE_MISSION_MISSIONOUT;
		}
		else
		{
			if(warlordNow != null)
			{
				// Same warlord & missions!
				Warlords.WarlordInfo wNow = MapManager.GetInstance().GetWarlordInfo(warlordNow);

				oLogo.spriteName = wNow.Logo;
				oLogo.transform.localScale = Vector3.one;

				oShadow.spriteName = wNow.Logo;
				oShadow.transform.localScale = Vector3.one;

				if(_warlordForIcon != null)
				{
					oLevelLogo.spriteName = _warlordForIcon;
					oLevelLogo.enabled = true;
				}
				else
				{
					oLevelLogo.enabled = false;
				}

				_color = Utils.DecodeColor(wNow.Color);
				_color.a = 0xFE / 255.0f;

				regionSprite.enabled = true;
				regionSprite.color = _color;

				// Show all missions!
				oMission1.transform.localScale = Vector3.one;
				oMission2.transform.localScale = Vector3.one;
				oMission3.transform.localScale = Vector3.one;

				if(warlordBefore == "PLAYER")
				{
					SetMissionsCompletion(0,0);
				}
				else
				{
					SetMissionsCompletion(3,3 - remainingNow);
				}

				sceneToLoad = wNow.Scene;

				_nextState = State.DONE;
			}
			else
			{
				// Unlockable region! (Default icons & gray color)
				string starterWarlord = MapManager.GetInstance().GetStarterWarlord(uniqueId);
				Warlords.WarlordInfo wStarter = MapManager.GetInstance().GetWarlordInfo(starterWarlord);

				oLogo.spriteName = wStarter.Logo;
				oShadow.spriteName = wStarter.Logo;
				oLevelLogo.enabled = false;

				regionSprite.enabled = true;
				regionSprite.color = Utils.ColorRGB(188, 132, 61, 255);

				oMission1.enabled = false;
				oMission2.enabled = false;
				oMission3.enabled = false;

				SetLocked(true);

				_nextState = State.DONE;
			}
		}

		if(warlordNow == "PLAYER")
		{
			string starterWarlord = MapManager.GetInstance().GetStarterWarlord(uniqueId);
			Warlords.WarlordInfo wStarter = MapManager.GetInstance().GetWarlordInfo(starterWarlord);
			sceneToLoad = wStarter.Scene;
		}
	}

	public void SetPurchasable()
	{
		oBuy.gameObject.SetActive(true);
		UpdatePurchaseCost();

		regionSprite.enabled = true;
		regionSprite.color = Utils.ColorRGB(188, 132, 61, 255);

		oMission1.enabled = false;
		oMission2.enabled = false;
		oMission3.enabled = false;

		SetLocked(true);
	}

	public void UpdatePurchaseCost()
	{
		int regionUnlockCost = GameState.GetInstance().GetRegionUnlockCost(uniqueId);
		if(regionUnlockCost == 0)
		{
			oBuy.SetLabel(Localization.Get("STR_FREE", true));
		}
		else
		{
			oBuy.SetLabel(Utils.FormatLargeInteger(regionUnlockCost));
		}
	}

	public void SetPaths(RegionMarker north, RegionMarker south, RegionMarker east, RegionMarker west)
	{
		UIKeyNavigation uiKeyNavigation = GetComponent<UIKeyNavigation>();
		if(uiKeyNavigation != null)
		{
			if(north != null)
			{
				uiKeyNavigation.onUp = north.marker.gameObject;
			}
			if(south != null)
			{
				uiKeyNavigation.onDown = south.marker.gameObject;
			}
			if(east != null)
			{
				uiKeyNavigation.onRight = east.marker.gameObject;
			}
			if(west != null)
			{
				uiKeyNavigation.onLeft = west.marker.gameObject;
			}
		}
	}

	public string GetScene()
	{
		if(TutorialManager.GetInstance().ShouldLoadTutorial1())
		{
			return "LevelTutorial";
		}
		if(TutorialManager.GetInstance().ShouldLoadTutorial2())
		{
			return "LevelTutorial2";
		}
		return sceneToLoad;
	}

	public Regions.Id GetId()
	{
		return uniqueId;
	}

	public override void SetLocked(bool locked)
	{
		_locked = locked;

		// Since we're handling this ourselves via the colliders, we need
		// to make sure the color of the button isn't also getting in the way!
		base.SetLocked(false);

		GetComponent<BoxCollider>().enabled = true;
	}

	public bool IsRegionLocked()
	{
		return _locked;
	}

	public bool IsRegionPurchasable()
	{
		return oBuy.gameObject.activeSelf;
	}

	public override void OnHover(bool isOver)
	{
		if(isOver)
		{
			// Bounce the logo!
			oLogo.GetComponent<UITweener>().style = UITweener.Style.PingPong;
			oLogo.GetComponent<UITweener>().enabled = true;
			oLogo.GetComponent<UITweener>().PlayForward();
		}
		else
		{
			// Stop bounce the logo!
			oLogo.GetComponent<UITweener>().style = UITweener.Style.Once;
		}

		base.OnHover(isOver);

		if(UICamera.currentScheme == UICamera.ControlScheme.Controller)
		{
			SendMessageUpwards("Center", gameObject);
		}
	}

	public void FinishHoverAnimation()
	{
		if(oLogo.transform.localPosition.y > 0.0f)
		{
			// Stop bounce the logo!
			oLogo.GetComponent<UITweener>().PlayReverse();
		}
	}

	public void UnlockRegionNow(string warlord)
	{
		// Hide the buy button!
		oBuy.gameObject.SetActive(false);
		SetLocked(false);

		SetOwner(null, warlord, true, /* Unlocked missions out of max 3 */ 0, 3);
	}

	private Color GetWarlordColor(string warlord)
	{
		Color color = Color.white;

		if(!string.IsNullOrEmpty(warlord))
		{
			Warlords.WarlordInfo info = MapManager.GetInstance().GetWarlordInfo(warlord);
			if(info != null)
			{
				color = Utils.DecodeColor(info.Color);
			}
		}

		color.a = 0xFE / 255.0f;
		return color;
	}

	private void TurnOffAllAnimations()
	{
		// turn off all animations/tweens
		// The logo is the only thing with animations!
		UITweener[] logoTweens = oLogo.GetComponents<UITweener>();
		for(int i = 0; i < logoTweens.Length; ++i)
		{
			logoTweens[i].enabled = false;
		}

		// Hide! It'll appear when we need it!
		oTransition.gameObject.SetActive(false);
		oBonus.gameObject.SetActive(false);
	}

	public void FinishLogoIn()
	{
		if(_state == State.ANIMATE_UNLOCK_LOGOIN)
		{
			_state = State.ANIMATE_UNLOCK_MISSIONSIN;
		}
		else if(_state == State.ANIMATE_OWNERSHIP_LOGOIN)
		{
			_state = State.ANIMATE_OWNERSHIP_MISSIONSIN;
		}
	}

	public void FinishLogoOut()
	{
		if(_state == State.ANIMATE_OWNERSHIP_LOGOOUT)
		{
			Warlords.WarlordInfo info = MapManager.GetInstance().GetWarlordInfo(_currentWarlord);
			oLogo.spriteName = info.Logo;

			_state = State.ANIMATE_OWNERSHIP_COLORFADE;
			_colorFadeStartTime = Time.time;
		}
	}

	private void FinishMissionsOut()
	{
		if(_state == State.ANIMATE_OWNERSHIP_MISSIONSOUT)
		{
			_state = State.ANIMATE_OWNERSHIP_LOGOOUT;
			PlayTweenGroup(oLogo,/* the logo! */ LogoFadeOutGroup);
		}
	}

	private void FinishMissionsIn()
	{
		if(_state == State.ANIMATE_OWNERSHIP_MISSIONSIN)
		{
			// Nothing to do!
		}
		else if(_state == State.ANIMATE_MISSION_MISSIONSIN)
		{
			// Nothing to do!
		}
	}

	private void PlayTweenGroup(UIWidget root, int group)
	{
		UITweener[] tweens = root.GetComponents<UITweener>();
		for(int i = 0; i < tweens.Length; ++i)
		{
			if(tweens[i].tweenGroup == group)
			{
				tweens[i].ResetToBeginning();
				tweens[i].PlayForward();
			}
		}
	}

	public void NotifyScreenReady()
	{
		// Animate now!
		_state = _nextState;

		if(_nextState == State.ANIMATE_OWNERSHIP_LOGOIN)
		{
			PlayTweenGroup(oLogo,/* the logo! */ LogoFadeInGroup);
		}
		else if(_nextState == State.ANIMATE_UNLOCK_LOGOIN)
		{
			PlayTweenGroup(oLogo,/* the logo! */ LogoFadeInGroup);
		}
		else if(_nextState == State.ANIMATE_OWNERSHIP_LOGOOUT)
		{
			PlayTweenGroup(oLogo,/* the logo! */ LogoFadeOutGroup);
		}
	}

	private void SetMissionsCompletion(int numMissions, int numCompleted)
	{
		if(numMissions == 0)
		{
			oMission1.enabled = false;
			oMission2.enabled = false;
			oMission3.enabled = false;
		}
		else if(numMissions == 1)
		{
			oMission1.enabled = false;
			oMission2.enabled = true;
			oMission3.enabled = false;

			if(numCompleted == 1)
			{
				oMission2.color = Color.green;
			}
			else
			{
				oMission2.color = Color.red;
			}
		}
		else
		{
			oMission1.enabled = true;
			oMission2.enabled = true;
			oMission3.enabled = true;

			switch(numCompleted)
			{
			case 3: oMission1.color = Color.green; oMission2.color = Color.green; oMission3.color = Color.green; break;
			case 2: oMission1.color = Color.green; oMission2.color = Color.green; oMission3.color = Color.red; break;
			case 1: oMission1.color = Color.green; oMission2.color = Color.red; oMission3.color = Color.red; break;
			case 0: oMission1.color = Color.red; oMission2.color = Color.red; oMission3.color = Color.red; break;
			}
		}
	}

	private void PlayTransitionAnimation()
	{
		UITweener[] oTransitionTweens = oTransition.GetComponents<UITweener>();

		// Show!
		oTransition.gameObject.SetActive(true);
		for(int i = 0; i < oTransitionTweens.Length; ++i)
		{
			oTransitionTweens[i].ResetToBeginning();
			oTransitionTweens[i].PlayForward();
		}

		UITweener[] oBonusTweens = oBonus.GetComponents<UITweener>();

		// Show!
		oBonus.gameObject.SetActive(true);
		for(int i = 0; i < oBonusTweens.Length; ++i)
		{
			oBonusTweens[i].ResetToBeginning();
			oBonusTweens[i].PlayForward();
		}
	}

	private void DialogueCallback()
	{
		if(UICamera.currentScheme == UICamera.ControlScheme.Controller)
		{
			UICamera.hoveredObject = gameObject;
		}
	}

	private void DebugLog(string message)
	{
	}
}
