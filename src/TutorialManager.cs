using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class TutorialManager : BaseManager
{
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	// Member Data
	private static TutorialManager _instance;
	private Step _step;
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	// Constructor
	protected TutorialManager()
	{
	}

	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	// GetInstance
	public static TutorialManager GetInstance()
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

		ReadyToComplete();
	}
	
	// ---------------------------------------------------------------------------
	// CompleteInitialization
	//
	// Finish the initialization of the system
	// Will only be called after all systems return ready to complete from BeginInitialization
	
	public override void CompleteInitialization()
	{
		// Sync with the game
		_step = (Step)GameState.GetInstance().TutorialStep;
		
		base.CompleteInitialization();
	}
	
	// ---------------------------------------------------------------------------
	// GameStateChanged
	
	void GameStateChanged()
	{
		// Sync with the game
		_step = (Step)GameState.GetInstance().TutorialStep;
		Debug.Log("GameState changed, update the tutorial step to " + _step);
	}
	
	// ---------------------------------------------------------------------------
	// GetStep
	
	public Step GetStep()
	{
		return _step;
	}
	
	public void ResetTutorial()
	{
		_step = Step.PLAY_DIALOGUE_ON_MAIN_MENU;
		GameState.GetInstance().TutorialStep = (int)_step;
	}
	
	// ---------------------------------------------------------------------------
	// Start
    
    void Start () 
    {
    	// Add the game state update event listener to catch any game state updates
        GameState.gameStateUpdatedEvent += GameStateChanged;
    }

    
    // ---------------------------------------------------------------------------
    // Update
    
	void Update ()
	{   
    }
    
    // ---------------------------------------------------------------------------
    // OnDestroy
    
    void OnDestroy()
    {
    	GameState.gameStateUpdatedEvent -= GameStateChanged;
    }
    
    
    // ---------------------------------------------------------------------------
    // AdvanceStep
    
    public void AdvanceStep()
    {
    	// Done does not need to be processed
    	if(_step == Step.DONE)
    	{
    		return;
    	}
    	
    	// Advance the step
		_step++;
		GameState.GetInstance().TutorialStep = (int)_step;
    	DebugLog("Advanced tutorial step to " + _step);
		
		// Log the part completed as an event
		var eventData = new Dictionary<string, object>();
		eventData.Add("step", _step);
		Analytics.CustomEvent("Tutorial", eventData);
    }
    
    // ---------------------------------------------------------------------------
    // Role based
    
    // Whether the tutorial has been completed
    public bool IsTutorialDone()
    {
    	return _step == Step.DONE;
    }
    
    // Whether the store should be locked
    public bool IsStoreLocked()
    {
    	return _step < Step.DONE; 
    }
    
    // Whether the options should be locked
    public bool IsOptionsLocked()
    {
    	return false;
    }
    
    // Whether the missions should be locked
    public bool IsMissionsLocked()
    {
    	return _step < Step.ENTER_MAP || _step == Step.ENTER_THINGS;
    }
    
    // Whether the workshop should be locked
    public bool IsWorkshopLocked()
    {
    	return false;
    }
    
    public bool IsCollectionLocked()
    {
    	return _step < Step.ENTER_THINGS;
    }
    
    // Whether the hud should have the first help tips on
    public bool ShouldShowBasicHudTips()
    {
    	return _step == Step.FIRST_PLAY;
    }
    
    // Whether the hud should have the fever help tips on
    public bool ShouldShowFeverHudTips()
    {
    	return _step == Step.SECOND_PLAY;
    }
    
    // If the hand indicator should point to the play button
    public bool PointToPlay()
    {
    	return _step == Step.ENTER_MAP || _step == Step.FIRST_PLAY || _step == Step.FIRST_RESULTS || _step == Step.BUY_REGION || _step == Step.SECOND_PLAY;
    }
    
    // If the hand indicator should point to the Things button
    public bool PointToThings()
    {
    	return _step == Step.ENTER_THINGS;
    }
    
    // If the hand indicator should point ot the workshop button
    public bool PointToWorkshop()
    {
    	return _step == Step.BUY_UPGRADE || _step == Step.ENTER_WORKSHOP;
    }
    
    // If the hand indicator should point at the thruster upgrade
    public bool PointToThrusters()
    {
    	return _step == Step.BUY_UPGRADE;
    }
    
    // If the hand indicator should point at the quit button
    public bool PointToQuit()
    {
    	return _step == Step.FIRST_RESULTS;
    }
    
    public bool NeedToBuyUpgrade()
    {
    	return _step == Step.ENTER_WORKSHOP || _step == Step.BUY_UPGRADE; 
    }
    
    public bool PointToExitWorkshop()
    {
    	return _step != Step.BUY_UPGRADE && _step != Step.ENTER_WORKSHOP && _step != Step.DONE;
    }
    
    public bool PointToExitOptions()
    {
    	return _step != Step.DONE;
    }
    
    public bool PointToExitMap()
    {
    	return _step == Step.RETURN_MAIN_MENU || _step == Step.ENTER_THINGS;
    }
    
    public bool PointToSkaven()
    {
    	return _step == Step.ENTER_THINGS;
    }
    
    public bool PointToExitThings()
    {
    	return _step != Step.GO_PLAY_AGAIN_DIALOGUE && _step != Step.ENTER_THINGS && _step != Step.DONE;
    }
    
    public bool ShouldLoadTutorial1()
    {
    	return _step == Step.FIRST_PLAY;
    }
    
    public bool ShouldLoadTutorial2()
    {
    	return _step == Step.SECOND_PLAY;
    }

    public bool ShouldPlayFirstRegion()
    {
    	return _step == Step.ENTER_MAP || _step == Step.FIRST_PLAY;
    }
    
    public bool ShouldBuyRegion()
    {
    	return _step == Step.BUY_REGION;
    }

    public bool ShouldPlaySecondRegion()
    {
    	return _step == Step.SECOND_PLAY;
    }
    
    public bool ShouldAllowAllExpansions()
    {
    	return _step == Step.DONE;
    }
    
    public bool ShouldAllowFirstExpansion()
    {
    	return _step == Step.BUY_REGION;
    }

    public bool IsKeyboardDialogue()
    {
    	return _step == Step.PLAY_DIALOGUE_ON_MAIN_MENU || _step == Step.OPEN_KEYBOARD || _step == Step.CONFIRM_NAME;
    }
    
    public enum Step
	{
		PLAY_DIALOGUE_ON_MAIN_MENU,
		OPEN_KEYBOARD,
		CONFIRM_NAME,
		ENTER_WORKSHOP,
		BUY_UPGRADE,
		RETURN_MAIN_MENU,
		ENTER_MAP,
		FIRST_PLAY,
		FIRST_RESULTS,
		ENTER_THINGS,
		GO_PLAY_AGAIN_DIALOGUE,
		BUY_REGION,
		SECOND_PLAY,
		FINAL_DIALOGUE,
		DONE
	}

    public string GetDialogue(string where)
    {
    	bool show = false;
    	switch(_step)
    	{
		case Step.PLAY_DIALOGUE_ON_MAIN_MENU:
			show = where == "mainmenu";
    		break;
    	
    	case Step.ENTER_WORKSHOP:
			show = where == "workshop";
    		break;
    			
    		// ASK FOR NAME
    	case Step.OPEN_KEYBOARD:
    		break;
    			
    	case Step.CONFIRM_NAME:
			show = where == "mainmenu";
			break;
    			
    		// RETURN TO MENU
		case Step.RETURN_MAIN_MENU:
			show = where == "mainmenu";
    		break; 
    		
    		// FIRST RESULTS
    	case Step.FIRST_RESULTS:
    		show = where == "map";
    		break;

    	case Step.GO_PLAY_AGAIN_DIALOGUE: 
    		show = where == "mainmenu";
    		break;
    		
    	case Step.FINAL_DIALOGUE:
    		show = where == "map";
    		break;
    			
    	case Step.DONE:
    		break;
    	}
    	
    	DebugLog("Tutorial GetDialogue returns " + show);
    	return show ? "IKIT" : null;
    }
    
    public void ExitDialogue()
    {
    	bool advance = 
    		_step == Step.PLAY_DIALOGUE_ON_MAIN_MENU 
    		|| _step == Step.CONFIRM_NAME
    		|| _step == Step.ENTER_WORKSHOP
    		|| _step == Step.RETURN_MAIN_MENU
    		|| _step == Step.ENTER_MAP
    		|| _step == Step.FIRST_RESULTS
    		|| _step == Step.GO_PLAY_AGAIN_DIALOGUE
    		|| _step == Step.FINAL_DIALOGUE;
    	
    	if(advance)
    	{
    		AdvanceStep();
    	}
    }
    
    public void BuyUpgrade()
    {
    	if(_step == Step.BUY_UPGRADE)
    	{
    		AdvanceStep();
    	}
    	else
    	{
    		Debug.LogError("Should not call BuyUpgrade outside of its own tutorial state!");
    	}
    }
    
    public void EnterThings(string type)
    {
    	if(_step == Step.ENTER_THINGS && type == "SKAVEN")
    	{
    		AdvanceStep();
    	}
    }
    
    public void BuyRegion()
    {
    	if(_step == Step.BUY_REGION)
    	{
    		AdvanceStep();
    	}
    }
    
    public void EnterResults()
    {
    	if(_step == Step.FIRST_PLAY)
    	{
    		AdvanceStep();
    	}
    	else if(_step == Step.SECOND_PLAY)
    	{
    		AdvanceStep();
    	}
    }
    
	public static bool InStep(Step step)
	{
		return _instance._step == step;
	}
    
	// ---------------------------------------------------------------------------
	// Logging
	// ---------------------------------------------------------------------------
	void DebugLog(string message) { }
}
