using UnityEngine;
using System.Collections;
using Assets.SimpleAndroidNotifications;

using NotificationManager = Assets.SimpleAndroidNotifications.NotificationManager;

/// <summary>
/// This is the main central logic for the whole game. This class handles the busy work of the game loop, the managers and inter-script communication.
/// </summary>
public class UIController : FiniteStateMachine<UIController.State>
{
    // A singleton instance of the UI controller
    private static UIController _instance;

    // Wonderful states needed to create a smooth, organized transition from one step to another
    public enum State
    {
        InBoot, // Initial loading
        InStartManagers, // Allocating memory for the data managers that need access to the Resources folder or prefabs
        InProcessManagers, // Processing data managers' asynchronous requests
        InFinalizeManagers, // Data managers finalize their calculations
        InTitle,

        InMainMenu,
        InMap,

        InLoadGame,
        InLoadGameSceneLocal,
        InStartGameScene, // We don't move out of this until the user wants to restart, go back to the map screen, or proceed to the next level
        InRestartGame,
        InGame,
        InPause,
        InUnloadGame,

        InOptions,
        InLanguage,
        InCredits,
        
        InCooldown,
        InResults,
        InWorkshop,
        
        InThingsMenu,
        InThings,
        
        InStore,

        Invalid
    }
    
    // Delegate for functions that responds to button presses
    public delegate void FadeCallback();
    // This is the callback that happens when a fade completes.
    private FadeCallback fadeCallback;
    // We can set a special state to be used when we're done unloading the game.
    private State stateAfterLoading;
    // This is a holding spot for custom input queries
    private string whereToBackup;


    /// <summary>
    /// The game camera 
    /// </summary>
    private Camera _gameCamera;
    /// <summary>
    /// The camera to display the foreground feather screens - set to 0 if you want to overlay
    /// </summary>
    private Camera _backCamera;
    // The UI camera when we are on the frontend screens
    private UICamera _UICameraFE;
    // The UI camera when we are on the game screens
    private UICamera _UICameraIG;
    // Reference to the doomwheel; will be destroyed and created with the game loads
    private Player _doomwheel;
    public UIPanel RootPanel;
    public UIPanel PopupPanel;

    public UILabel oWatermark;

    public Material DefaultSkybox;

    // Tick tock
    private float _cooldownTime = 0f;
    // Let's cooldown for 3 seconds after death
    private const float CooldownDuration = 3f;

    // For ad tracker program
    private const string TenjinKey = "YOUR_TENJIN_API_KEY";

    // Scrim screen
    private ScreenScrim Scrim;
    // The cutout transition used to fade to and from black
    private TransitionCutout Cutout;
    // The parchment transition on the background camera
    private Transition Parchment;
    // Loading label
    private UILabel Loading;

    protected UIController()
    {
    }

    /// <summary>
    /// Returns an instance of the UIController
    /// </summary>
    public static UIController GetInstance()
    {
        return UIController._instance;
    }

    /// <summary>
    /// Utility function to hide our singleton, if it exists, and then close ourselves
    /// </summary>
    protected void Awake()
    {
        if (UIController._instance != null && UIController._instance != this)
        {
            UnityEngine.Object.Destroy(gameObject);
            return;
        }
        UIController._instance = this;
    }


    /// <summary>
    /// Returns a reference to the UI Camera used when we're on the main menu
    /// </summary>
    public UICamera GetUICameraMenu()
    {
        return this._UICameraFE;
    }

    
    /// <summary>
    /// Returns a reference to the UI Camera used when we're in game
    /// </summary>
    public UICamera GetUICameraGame()
    {
        return this._UICameraIG;
    }

    /// <summary>
    /// Returns a reference to the HUD screen so that the game logic knows how to update it between resets
    /// </summary>
    public ScreenHUD HUD
    {
        get { return this.HUDScreen.GetComponent<ScreenHUD>(); }
    }

    /// <summary>
    /// Returns a reference to the doomwheel
    /// </summary>
    public Player GetDoomwheel()
    {
        return this._doomwheel;
    }

    /// <summary>
    /// Custom input hook for NGUI; clears the input lock
    /// </summary>
    public void myCustomInput()
    {
        InputManager.ClearInputsLock();
    }

    // Reference to the Tutorial Hand in the world space
    private TutorialHand TutorialHand;

    // Cached since it's cleared every level
    private GameObject DialoguePrefab;
    // Pops up warlord dialogues
    private GameObject DialogueScreen;

    // The main foreground object; contains the top and bottom bars
    private GameObject ForegroundPrefab;
    // Cached so we don't need to keep finding it
    private GameObject ForegroundScreen;

    // The heads up display; contains the opening credits string as well as the name of the level and number of shots fired
    private GameObject HUDPrefab;
    // Cached so we don't have to keep finding it
    private GameObject HUDScreen;
    
    // We only keep one screen at a time.
    private GameObject CurrentPrefab;
    // And we keep one reference to that screen so we can destroy it when we're done with it.
    private GameObject CurrentScreen;

    // Cached so that we do not have to reload it every time
    private GameObject PopupPrefab;
    // Reference to the active subscreen, which we only maintain one of at a time
    private GameObject PopupScreen;

    // Cached so that we do not have to reload it every time
    private GameObject MTXPrefab;
    // Reference to the MTX active subscreen, which we only maintain one of at a time
    private GameObject MTXScreen;

    // Animated screen that nags the player to rate the app via a popup
    private GameObject RateThisAppPrefab;
    private GameObject RateThisAppScreen;

    // Animated screen that gives the player one fancy-pants level as a gesture of good faith on Sony
    private GameObject SonyBonusPrefab;
    private GameObject SonyBonusScreen;
    
    /// <summary>
    /// Play these noises at a semirandom interval for aethestic
    /// </summary>
    public Vector2 SFXDelay;

    /// <summary>
    /// We determine when to make another semirandom sound by comparing against this value, to which we add "delay" each time a sound happens.
    /// </summary>
    private float nextSFX;
    /// <summary>
    /// Whether the game is paused. It is not the statemachine state; just set to true and set back to false at level start/end.
    /// </summary>
    private bool _isPaused = false;
    /// <summary>
    /// Used for the screenshot
    /// </summary>
    private RenderTexture rt;
    /// <summary>
    /// The managers
    /// </summary>
    private System.Collections.Generic.List<BaseManager> _managers;
    /// <summary>
    /// Represents whether some state has already been processed when attempting to advance state
    /// if a state needs to do something before continuing to the next frame.
    /// </summary>
    private bool _processed = false;
    /// <summary>
    /// To keep organized track of state, we initialize an enumeration of finite state states.
    /// </summary>
    private State _lastBranch = State.Invalid;

    private const string ClientStringKey = "Client";

    #region FADES
    /// <summary>
    /// Resets the main camera's skybox to the default one
    /// </summary>
    public void ClearSkybox()
    {
        Camera.main.GetComponent<Skybox>().material = this.DefaultSkybox;
    }

    public void FadeToParchment(FadeCallback callback, bool showText = true)
    {
        this.fadeCallback = callback;
        this.Parchment.FadeToScrim(showText);
    }
    public void FadeFromParchment(FadeCallback callback)
    {
        this.fadeCallback = callback;
        this.Parchment.FadeFromScrim();
    }

    /// <summary>
    /// Called when a fade completes; runs the stored callback once
    /// </summary>
    public void EndFade()
    {
        FadeCallback callback = this.fadeCallback;
        this.fadeCallback = null;
        if (callback != null)
        {
            callback();
        }
    }

    void FadeIsOverWeAreInGame()
    {
        this.currentState = State.InGame;
    }
    void FadeIsOverGoToMenu()
    {
        this.currentState = stateAfterLoading;
    }

    public void FadeToBlack(FadeCallback callback, bool showText = true)
    {
        this.fadeCallback = callback;
        this.Cutout.AnimateToOpaque(showText);
    }
    public void FadeFromBlack(FadeCallback callback)
    {
        this.fadeCallback = callback;
        this.Cutout.AnimateToClear();
    }
    #endregion

    /// <summary>
    /// Finds the transition objects used for fading
    /// </summary>
    private void FindCameras()
    {
        this.Parchment = this._backCamera.GetComponentInChildren<Transition>();
        this.Parchment.SetToOpaque(false);

        GameObject cutoutObj = GameObject.Find("Quad cutout");
        if (cutoutObj == null)
        {
            Debug.LogError("Unable to find the quad for cutout transitions!");
        }
        this.Cutout = cutoutObj.GetComponent<TransitionCutout>();
        if (this.Cutout == null)
        {
            Debug.LogError("Unable to find the TransitionCutout script on the cutout quad!");
        }
    }

    /// <summary>
    /// Does any initialization during the Awake phase. Not to be confused with Unity's Awake() function, which is invoked by the engine.
    /// </summary>
    protected virtual void Setup()
    {
        // Tell the NGUI framework to use our functions if we want custom input checks
        UICamera.onCustomInput = this.myCustomInput;


        // Find the cameras first thing
        GameObject tmpObj = GameObject.Find("Main Camera");
        this._gameCamera = tmpObj.GetComponent<Camera>();
        if (this._gameCamera == null)
        {
            Debug.LogError("Cannot find the game camera!");
        }

        tmpObj = GameObject.Find("Background Camera");
        this._backCamera = tmpObj.GetComponent<Camera>();
        if (this._backCamera == null)
        {
            Debug.LogError("Cannot find the background camera!");
        }

        tmpObj = GameObject.Find("UI Camera frontend");
        this._UICameraFE = tmpObj.GetComponent<UICamera>();
        if (this._UICameraFE == null)
        {
            Debug.LogError("Cannot find the UI camera for the frontend!");
        }
        this._UICameraFE.allowMultiTouch = true;
        this._UICameraFE.gameObject.SetActive(true);

        IncrementProgress();

        InputManager.GetInstance().PlatformSetup();

        IncrementProgress();
        
        tmpObj = GameObject.Find("UI Camera in-game");
        this._UICameraIG = tmpObj.GetComponent<UICamera>();
        if (this._UICameraIG == null)
        {
            Debug.LogError("Cannot find the UI camera for the frontend!");
        }
        this._UICameraIG.allowMultiTouch = true;
        this._UICameraIG.gameObject.SetActive(false);

        IncrementProgress();

        // Find the tutorial hand
        tmpObj = GameObject.Find("Tutorial Hand");
        this.TutorialHand = tmpObj.GetComponent<TutorialHand>();
        if (this.TutorialHand == null)
        {
            Debug.LogError("Cannot find the tutorial hand!");
        }
        this.TutorialHand.gameObject.SetActive(false);

        IncrementProgress();

        // Find the doomwheel
        this._doomwheel = GameObject.FindObjectOfType<Player>();
        if (this._doomwheel == null)
        {
            Debug.LogError("Cannot find the Doomwheel!");
        }
        this._doomwheel.gameObject.SetActive(false);

        IncrementProgress();

        this.oWatermark.gameObject.SetActive(false);

        IncrementProgress();

        Tenjin meter = Tenjin.getInstance(TenjinKey);
        meter.Connect();

        IncrementProgress();

        // Reschedule the reminder notifications
        NotificationManager.CancelAll();
        NotificationParams notification = new NotificationParams();
        notification.LargeIcon = "app_icon";
        notification.Title = Localization.Get("STR_GAME_NAME", true);
        notification.Vibrate = false;
        notification.Id = 0;
        notification.Delay = System.TimeSpan.FromDays(2);
        notification.Message = Localization.Get("STR_ONELINER_PLAYER_02", true);
        NotificationManager.SendCustom(notification);
        
        notification.Id = 1;
        notification.Delay = System.TimeSpan.FromDays(5);
        notification.Message = Localization.Get("STR_ONELINER_PLAYER_03", true);
        NotificationManager.SendCustom(notification);

        notification.Id = 2;
        notification.Delay = System.TimeSpan.FromDays(9);
        notification.Message = Localization.Get("STR_ONELINER_PLAYER_04", true);
        NotificationManager.SendCustom(notification);

        IncrementProgress();
    }


    /// <summary>
    /// Fires when the UIController script is enabled - that is, at the beginning of the program's lifetime.
    /// This is different from Awake()
    /// </summary>
    protected override void Start()
    {
        IncrementProgress();

        base.Start();

        IncrementProgress();

        // Find the user preference locale
        string newLocale = PlayerPrefs.GetString("Language", Application.systemLanguage.ToString());
        // Set to that 
        Localization.language = ScreenLanguage.ValidateLanguage(newLocale);
        // Slam in an initial variant to trigger the language refresh hook because for some reason we need to do this to force the default language
        Localization.Get("STR_YES", true);

        // Check to see if cloud storage is supported and log to console
        if (iCloudSync.IsCloudSaveSupported())
        {
            DebugLog("Cloud save is supported!");
        }
        else
        {
            DebugLog("Cloud save is NOT supported!");
        }
        
        IncrementProgress();
        // Make a lotta object references for easy access; do it first so that other steps can reference stuff
        Setup();

        IncrementProgress();
        // Go to the next state
        this.currentState = State.InBoot;

        IncrementProgress();
    }


    /// <summary>
    /// Update() fires at every frame
    /// </summary>
    protected override void Update()
    {
        // The base function runs the state machine
        base.Update();

        // Roll radom SFX for the frontend
        if (this.InFrontend() && RealTime.time > this.nextSFX)
        {
            SoundManager.PlaySfxById(SoundEffects.Sfx.AMBIENT);
            this.nextSFX = RealTime.time + UnityEngine.Random.Range(this.SFXDelay.x, this.SFXDelay.y);
        }
    }

    void onAuthenticationFailed(string error)
    {
    }

    void onAuthenticationSucceeded(string message)
    {
    }



    #region STATE BEHAVIORS
    
    // Start/loading
    private void InBoot_Start()
    {
        Debug.Log("InBoot Start!!");
        // boot first in case we get some shiz messages that we're confused about
        IncrementProgress();

        this.FindCameras();

        SoundManager.SetMusic(SoundManager.MusicType.FRONTEND);
        SoundManager.PlayMusic();

        LoadForeground();


        // Just for good measure.
        ResetGlobalColors();

        IncrementProgress();
    }
    private void InBoot_Update()
    {
        if (PurchaseManager.GetInstance().IsPendingComplete())
        {
            PurchaseManager.GetInstance().CompleteInitialization();
            MoveForward(null);
        }
    }
    private void InBoot_End()
    {
        IncrementProgress();
    }


    // Initializes the central managers for the game loads; occurs at TITLE?
    private IEnumerator InStartManagers_Start()
    {
        IncrementProgress();

        // Create the managers that are going into the list
        this._managers = new System.Collections.Generic.List<BaseManager>(14);

        IncrementProgress();

        // Create the game state manager
        this._managers.Add(GameState.GetInstance());

        IncrementProgress();
        
        // Add the Tutorial manager - we need to set the ball rolling (heh) early on
        this._managers.Add(TutorialManager.GetInstance());

        IncrementProgress();

        // Create the map manager
        this._managers.Add(MapManager.GetInstance());

        IncrementProgress();

        this._managers.Add(MissionManager.GetInstance());

        IncrementProgress();

        // Now step through the manager list and tell the managers to retrieve data and initialize themselves
        for (int n = 0; n < this._managers.Count; n++)
        {
            DebugLog("Initializing manager #" + n.ToString());

            // This function will cause the callback and target to do what they do
            this._managers[n].BeginInitialization();

            IncrementProgress();
        }

        yield break;
    }
    private void InStartManagers_Update()
    {
        IncrementProgress();
        // Nothing more can happen. Time to collect the data.
        MoveForward(string.Empty);
    }


    // Waits until no manager is still processing, then moves on
    private void InProcessManagers_Update()
    {
        int processing = 0;
        // Have these managers been initialized?
        for (int n = 0; n < this._managers.Count; n++)
        {
            // All of the managers need to be initialized before we continue
            if (this._managers[n].IsProcessing())
            {
                processing++;
            }
        }
        if (processing == 0)
        {
            IncrementProgress();
            MoveForward(string.Empty);
        }
    }


    // Calls to let the processed data managers know to pull themselves together again
    private IEnumerator InFinalizeManagers_Start()
    {
        IncrementProgress();

        // Go through the list of managers and finish them off
        for (int n = 0; n < this._managers.Count; n++)
        {
            // This function will cause the callback and target to do what they do
            this._managers[n].CompleteInitialization();

            IncrementProgress();
        }

        // Annihilate the elements of the data manager list; they're going to be referenced independently from now on
        this._managers = null;

        yield break;
    }
    private void InFinalizeManagers_Update()
    {
        IncrementProgress();
        MoveForward(string.Empty);
    }


    /// <summary>
    /// When the game starts up we show the title screen before going to the main menu.
    /// </summary>
    private void InTitle_Start()
    {
        IncrementProgress();
        ClearSkybox();
        this.LoadScreen("Title");
        SoundManager.SetMusic(SoundManager.MusicType.FRONTEND);
        SoundManager.PlayMusic();
    }
    /// <summary>
    /// Unloads the title screen before transition to the main menu
    /// </summary>
    private void InTitle_End()
    {
        this.UnloadScreen();
    }


    // Main Menu functions
    private void InMainMenu_Start()
    {
        ClearProgress();
        this.LoadScreen("Main Menu");
        SoundManager.SetMusic(SoundManager.MusicType.FRONTEND);
        SoundManager.PlayMusic();
    }
    private void InMainMenu_End()
    {
        this.UnloadScreen();
    }


    // Missions select
    private void InMap_Start()
    {
        this.LoadScreen("Mission Select");
    }
    private void InMap_End()
    {
        this.UnloadScreen();
    }


    // Loading the GameScene functions
    private void InLoadGame_Start()
    {
        this.UnloadForeground();

        this._UICameraFE.gameObject.SetActive(false);
        this._UICameraIG.gameObject.SetActive(true);
        this._UICameraIG.useController = this._UICameraFE.useController;
        this._UICameraIG.useKeyboard = this._UICameraFE.useKeyboard;
        this._UICameraIG.useMouse = this._UICameraFE.useMouse;
        this._UICameraIG.useTouch = this._UICameraFE.useTouch;
        this.RootPanel.ResetAnchors();

        // Clear the background camera away so that the sweet, sweet skybox can take its place
        this._backCamera.enabled = false;

        this.LoadHUD();

        this.MoveForward(null);
    }
    private void InLoadGameSceneLocal_Start()
    {
        GameLogic.GetInstance().LoadLevelScene(this.whereToBackup);
    }
    private void InLoadGameSceneLocal_Update()
    {
        this.MoveForward(null);
    }


    // Sequence of fade and general in-game messages
    private void InStartGameScene_Start()
    {
        // Starting the loading sequence; note that fading from black happens in the level_begin callback; all we have to do is register that's what we wanna do
        // Important computer science code that plays the music you want to play
        SoundManager.SetMusic(SoundManager.MusicType.INGAME);
        SoundManager.PlayMusic();
		
        GameLogic.GetInstance().BeginLevel(this._doomwheel);

        FadeFromBlack(this.FadeIsOverWeAreInGame);
        
    }
    // Restarting the game without unloading the gamescene
    private void InRestartGame_Start()
    {
        // Reload GameLogic and Doomwheel without unloading the GameScene
        GameLogic.GetInstance().ResetLevel();

        // Start the music again
        SoundManager.PlayMusic();
		
        GameLogic.GetInstance().BeginLevel(this._doomwheel);

        this.ShowHUD();

        // Flow continues as usual! similar to InStartGameScene_Start
        this.FadeFromBlack(this.FadeIsOverWeAreInGame);
    }


    // Tear down this instance of a game to go back to a menu, effectively unloading the level
    private void InUnloadGame_Start()
    {
        this.DebugLog("InUnloadGame_Start");
        
        GameLogic.GetInstance().Stop();
        
        // Just empty all references to game logic
        GameLogic.GetInstance().ClearMission();
        
        // The games' cameras and UI cameras and stuff all need to be cleaned up
        this._UICameraFE.gameObject.SetActive(true);
        this._UICameraIG.gameObject.SetActive(false);
        this.RootPanel.ResetAnchors();

        // Reenable the background camera
        this._backCamera.enabled = true;
        
        this.ClearSkybox();
        
        // Might have paused the game before going back; let's clear that flag
        this._isPaused = false;

        // Clear out the HUD object
        this.UnloadHUD();

        this._doomwheel.gameObject.SetActive(false);

        // Clear the current screen object
        this.UnloadScreen();

        SoundManager.SetMusic(SoundManager.MusicType.FRONTEND);
        SoundManager.PlayMusic();
        
        // The scene has to be the last thing that happens to avoid some wonky caching problem with model instances
        UnityEngine.SceneManagement.SceneManager.LoadScene( "Blank" );

        // Just for good measure.
        ResetGlobalColors();
        
        this._processed = false;
    }
    private void InUnloadGame_Update()
    {
        // If we just got the scene unloaded, next step will be this update
        if (this._processed == false)
        {
            this.DebugLog("InUnloadGame_Update");
            
            // Then we put the cameras and the foreground back
            this.FindCameras();
            this.LoadForeground();
            
            // Reset the overhead scrim to be non-opaque as we come back to the main menu
            this.Parchment.SetToClear();

            // Prevents another call to this function, which would do some of the things in the function multiple times and make a lot of sad
            this._processed = true;

            // Proceed!
            MoveForward(string.Empty);
        }
    }


    // Starts the game unpaused
    private void StartGame()
    {
        this._isPaused = false;
    }
    
    private void LoadTutorialPopupForLevel()
    {
    }


    // In pause menu, in game HUD is paused and there is an overlay
    private void InGame_Start()
    {
        this._UICameraIG.allowMultiTouch = true;
        
        // Enable inputs when the game begins
        InputManager.EnableInputs();
    }
    private void InPause_Start()
    {
        this._isPaused = true;
        Time.timeScale = 0.0f;

        // Load the pause menu overlay
        this.LoadScreen("Pause");
    }
    private void InPause_End()
    {
        this._isPaused = false;
        Time.timeScale = 1.0f;

        // Destroy the pause screen
        this.UnloadScreen();
    }


    // Load results after victory or death in game screen
    private void InCooldown_Start()
    {
        this._cooldownTime = Time.time + CooldownDuration;
    }
    private void InCooldown_Update()
    {
        if (Time.time > this._cooldownTime)
        {
            MoveForward(null);
        }
    }
    private void InCooldown_End()
    {
        GameLogic.GetInstance().SaveKills();
    }

    // Result screen
    private void InResults_Start()
    {
        this.LoadScreen("Results");
        this.HideHUD();
    }
    private void InResults_End()
    {
        this.UnloadScreen();
    }

    // Workshop
    private void InWorkshop_Start()
    {
        this.LoadScreen("Workshop");
    }
    private void InWorkshop_End()
    {
        this.UnloadScreen();
    }

    // Things menu
    private void InThingsMenu_Start()
    {
        this.LoadScreen("ThingsMenu");
    }
    private void InThingsMenu_End()
    {
        this.UnloadScreen();
    }

    // Things
    private void InThings_Start()
    {
        this.LoadScreen("Things");
        ScreenThings script = this.CurrentScreen.GetComponent<ScreenThings>();
        script.SetTypeOfThings(this.whereToBackup);
    }
    private void InThings_End()
    {
        this.UnloadScreen();
    }

    private void InStore_Start()
    {
        LoadScreen("Store");
    }

    private void InStore_End()
    {
        UnloadScreen();
    }

    // Options menu
    private void InOptions_Start()
    {
        this.LoadScreen("Options");
    }
    private void InOptions_End()
    {
        this.UnloadScreen();
    }

    // Language subscreen
    private void InLanguage_Start()
    {
        this.LoadScreen("Language");
    }
    private void InLanguage_End()
    {
        this.UnloadScreen();
    }

    // Credits subscreen
    private void InCredits_Start()
    {
        this.LoadScreen("Credits");
    }
    private void InCredits_End()
    {
        this.UnloadScreen();
    }
    #endregion


    /// <summary>
    /// Anchors the specified object to the root panel using the default orientation
    /// </summary>
    /// <param name="screen"></param>
    /// <param name="root"></param>
    private void AnchorScreenToRoot(GameObject screen, UIPanel root)
    {
        UIController.AnchorScreenToRoot(screen, root, this.InFrontend());
    }
    /// <summary>
    /// Anchors an object instance to the root panel in a nice non-convoluted way
    /// </summary>
    public static void AnchorScreenToRoot(GameObject screen, UIPanel root, bool frontend)
    {
        UIWidget widget = screen.GetComponent<UIWidget>();
        if (widget != null)
        {
            if (frontend == true)
            {
                widget.SetAnchor(root.gameObject, 0, 50, 0, 50);
            }
            else
            {
                // In game, we make the anchors match up

                widget.SetAnchor(root.gameObject, 0, 0, 0, 0);
            }
        }
        else
        {
            Debug.LogWarning("No UIWidget found in " + screen.name);
        }
    }
    /// <summary>
    /// Loads the HUD object
    /// </summary>
    private void LoadHUD()
    {
        if (this.HUDScreen == null)
        {
            // Prepare the prefab first
            this.HUDPrefab = (GameObject)Resources.Load("UI/Prefabs/HUD", typeof(GameObject));

            // Then instantiate it
            this.HUDScreen = NGUITools.AddChild(this.RootPanel.gameObject, this.HUDPrefab);

            this.AnchorScreenToRoot(this.HUDScreen, this.RootPanel);
        }

        // Point our doomwheel to the HUD
        GameLogic.GetInstance().SetHUD(this.HUDScreen);

        // And show it!
        this.ShowHUD();
    }
    /// <summary>
    /// Destroys the HUD object
    /// </summary>
    private void UnloadHUD()
    {
        Destroy(this.HUDScreen);
        this.HUDScreen = null;
        this.HUDPrefab = null;
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// Shows the HUD object instance
    /// </summary>
    private void ShowHUD()
    {
        if (this.HUDScreen != null)
        {
            this.HUDScreen.SetActive(true);
        }
    }
    /// <summary>
    /// Hides the HUD object instance
    /// </summary>
    private void HideHUD()
    {
        if (this.HUDScreen != null)
        {
            this.HUDScreen.SetActive(false);
        }
    }


    /// <summary>
    /// For simply loading in whatever screen we please.
    /// </summary>
    private void LoadScreen(string prefab)
    {
        // First attempt to load the prefab
        this.CurrentPrefab = (GameObject)Resources.Load("UI/Prefabs/" + prefab, typeof(GameObject));

        // Then instantiate it as a child of the main panel.
        //Is actually added a child to a UI Panel component, so NGUI should handle the setting and scaling-to-match
        //the rest of the heirarchy of the nested panel we register to.
        this.CurrentScreen = NGUITools.AddChild(this.RootPanel.gameObject, this.CurrentPrefab);

        this.AnchorScreenToRoot(this.CurrentScreen, this.RootPanel);
    }
    /// <summary>
    /// Tears down whatever screen we have loaded here
    /// </summary>
    private void UnloadScreen()
    {
        // Cleanup the current screen and prefab references
        DestroyImmediate(this.CurrentScreen);
        this.CurrentPrefab = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// A special function to load a pop-up box for scary performance-draining things that we need to do, like save or load.
    /// </summary>
    /// <param name="title">The title of the pop-up to appear</param>
    /// <param name="message">The actual words the system needs the user to know</param>
    /// <param name="callback">Function to run once the user has chosen how to respond to the situation</param>
    /// <param name="addPraise"></param>
    public void LoadPopup(string title, string message, string yes, string no, GenPop.Type type, GenPop.GenPopCallback callback, bool addPraise = false)
    {
        if (this.PopupPrefab == null)
        {
            // First attempt to load the prefab
            this.PopupPrefab = (GameObject)Resources.Load("UI/Prefabs/GenPop", typeof(GameObject));

            // Then instantiate it as a child of the main panel.
            //Is actually added a child to a UI Panel component, so NGUI should handle the setting and scaling-to-match
            //the rest of the heirarchy of the nested panel we register to.
            this.PopupScreen = NGUITools.AddChild(this.PopupPanel.gameObject, this.PopupPrefab);

            this.AnchorScreenToRoot(this.PopupScreen, this.PopupPanel);

            // Now point it to the callback and button names
            GenPop popupScript = this.PopupScreen.GetComponent<GenPop>();
            popupScript.SetPopup(title, message, yes, no, type, addPraise);

            // Register a callback which destroys this instance after the user makes a selection
            popupScript.SetCallback(callback);
        }
    }
    /// <summary>
    /// Destroys the loaded pop-up box
    /// </summary>
    public void UnloadPopup()
    {
        // Cleanup the current screen and prefab references
        Destroy(this.PopupScreen);
        this.PopupPrefab = null;
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// Loads a dialog box that pops up and describes stuff about the in-game events
    /// </summary>
    /// <param name="warlord"></param>
    /// <param name="callback"></param>
    public void LoadDialogue(string warlord, System.Action callback = null)
    {
        this.DialoguePrefab = (GameObject)Resources.Load("UI/Prefabs/Dialogues", typeof(GameObject));
        this.DialogueScreen = NGUITools.AddChild(this.PopupPanel.gameObject, this.DialoguePrefab);
        this.AnchorScreenToRoot(this.DialogueScreen, this.PopupPanel);
        ScreenDialogues script = this.DialogueScreen.GetComponent<ScreenDialogues>();
        script.SetStoryLine(warlord);
        script.SetCallback(callback);
    }
    /// <summary>
    /// Destroys the loaded in-game dialog box
    /// </summary>
    public void UnloadDialogue()
    {
        Destroy(this.DialogueScreen);
        this.DialoguePrefab = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// A fancy-pants loading sequence for the handsome folks with the use of microT
    /// </summary>
    public void LoadMTX()
    {
        this.MTXPrefab = (GameObject)Resources.Load("UI/Prefabs/MTX", typeof(GameObject));

        // Then instantiate it as a child of the main panel.
        //Is actually added a child to a UI Panel component, so NGUI should handle the setting and scaling-to-match
        //the rest of the heirarchy of the nested panel we register to.
        this.MTXScreen = NGUITools.AddChild(this.PopupPanel.gameObject, this.MTXPrefab);

        this.AnchorScreenToRoot(this.MTXScreen, this.PopupPanel);
    }
    /// <summary>
    /// Destroys the loaded MTX screen
    /// </summary>
    public void UnloadMTX()
    {
        // Cleanup the current screen and prefab references
        Destroy(this.MTXScreen);
        this.MTXPrefab = null;
        Resources.UnloadUnusedAssets();
    }


    public void LoadTutorial(string tutorial)
    {
        // First attempt to load the prefab
        this.PopupPrefab = (GameObject)Resources.Load("UI/Prefabs/" + tutorial, typeof(GameObject));

        // Then instantiate it as a child of the main panel.
        //Is actually added a child to a UI Panel component, so NGUI should handle the setting and scaling-to-match
        //the rest of the heirarchy of the nested panel we register to.
        this.PopupScreen = NGUITools.AddChild(this.PopupPanel.gameObject, this.PopupPrefab);

        this.AnchorScreenToRoot(this.PopupScreen, this.PopupPanel);
    }
    /// <summary>
    /// Tears down whatever popup we have loaded here
    /// </summary>
    public void UnloadTutorial()
    {
        // Cleanup the current screen and prefab references
        Destroy(this.PopupScreen);
        this.PopupPrefab = null;
        Resources.UnloadUnusedAssets();

        // These are tutorials; so pausing and all that will need to be reset when the thing gets cleared
        this.DismissTutorial();
    }
    /// <summary>
    /// Loads the foreground pop-up, which is overlaid at all times
    /// </summary>
    public void LoadForeground()
    {
        this.ForegroundPrefab = (GameObject)Resources.Load("UI/Prefabs/Frame", typeof(GameObject));

        // Then instantiate it as a child of the foreground object, which sits in front of the viewport
        //Is actually added a child to a UI Panel component, so NGUI should handle the setting and scaling-to-match
        //the rest of the heirarchy of the nested panel we register to.
        this.ForegroundScreen = NGUITools.AddChild(this.RootPanel.gameObject, this.ForegroundPrefab);

        this.AnchorScreenToRoot(this.ForegroundScreen, this.RootPanel);
    }

    /// <summary>
    /// Destroys the foreground object
    /// </summary>
    public void UnloadForeground()
    {
        // Cleanup the current screen and prefab references
        Destroy(this.ForegroundScreen);
        this.ForegroundPrefab = null;
        Resources.UnloadUnusedAssets();
    }

    public void LoadRateThisApp()
    {
        // First attempt to load the prefab
        this.RateThisAppPrefab = (GameObject)Resources.Load("UI/Prefabs/RateThisApp", typeof(GameObject));

        // Then instantiate it as a child of the main panel.
        //Is actually added a child to a UI Panel component, so NGUI should handle the setting and scaling-to-match
        //the rest of the heirarchy of the nested panel we register to.
        this.RateThisAppScreen = NGUITools.AddChild(this.PopupPanel.gameObject, this.RateThisAppPrefab);

        // Position things; set anchors local and global
        this.AnchorScreenToRoot(this.RateThisAppScreen, this.PopupPanel);
    }

    public void UnloadRateThisApp()
    {
        // Cleanup the current screen and prefab references
        Destroy(this.RateThisAppScreen);
        this.RateThisAppPrefab = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Loads the bonus level screen
    /// </summary>
    public void LoadSonyBonus()
    {
        // First attempt to load the prefab
        this.SonyBonusPrefab = (GameObject)Resources.Load("UI/Prefabs/SonyBonus", typeof(GameObject));

        // Then instantiate it as a child of the main panel.
        //Is actually added a child to a UI Panel component, so NGUI should handle the setting and scaling-to-match
        //the rest of the heirarchy of the nested panel we register to.
        this.SonyBonusScreen = NGUITools.AddChild(this.PopupPanel.gameObject, this.SonyBonusPrefab);

        // Position things; set anchors local and global
        this.AnchorScreenToRoot(this.SonyBonusScreen, this.PopupPanel);
    }

    /// <summary>
    /// Destroys the bonus level screen
    /// </summary>
    public void UnloadSonyBonus()
    {
        // Cleanup the current screen and prefab references
        Destroy(this.SonyBonusScreen);
        this.SonyBonusPrefab = null;
        Resources.UnloadUnusedAssets();
    }

    // Remembers the current state as the branch to come back to
    public void Mark()
    {
        this._lastBranch = this.currentState;
    }

    public bool InGame()
    {
        return (this.currentState == State.InGame || this.currentState == State.InPause || this.currentState == State.InTitle);
    }
    
    public bool InPause()
    {
        return this._isPaused;
    }
    
    public bool InFrontend()
    {
        return (this.currentState != State.InGame && this.currentState != State.InPause && this.currentState != State.InResults && this.currentState != State.InCooldown && this.currentState != State.InLoadGame && this.currentState != State.InLoadGameSceneLocal && this.currentState != State.InStartGameScene);
    }
    
    private void PushBranch()
    {
        if (this._lastBranch != State.Invalid)
        {
            Debug.LogError("Cannot push more than one branch! The game will not know where to return when coming back.");
        }
        this._lastBranch = this.currentState;
    }
    private State PopBranch()
    {
        State branch = this._lastBranch;
        if (branch == State.Invalid)
        {
            Debug.LogError("No branch to pop!");
        }
        this._lastBranch = State.Invalid;
        return branch;
    }
    
    public void MoveForward(string whereTo)
    {
        // Disable inputs - we will enable them after we move to the next state to prevent compounded moving forward events
        InputManager.DisableInputs();

        this.DebugLog("Move forward from " + this.currentState);
        switch (this.currentState)
        {
            case State.InBoot:
                this.currentState = State.InStartManagers;
                break;
            case State.InStartManagers:
                this.currentState = State.InProcessManagers;
                break;
            case State.InProcessManagers:
                this.currentState = State.InFinalizeManagers;
                break;
            case State.InFinalizeManagers:
                this.FadeFromParchment(null);

                this.PatchLogic();

                PlayerPrefs.SetString(ClientStringKey, Version.Full);

                this.currentState = State.InTitle;
                break;
            case State.InTitle:
                this.currentState = State.InMainMenu;
                break;
            case State.InMainMenu:
                if (whereTo == "options")
                {
                    this.currentState = State.InOptions;
                }
                else if (whereTo == "missions")
                {
                    // Make sure that we know to send the user back to the main menu if they hit the "Back" button in the mission screen
                    ScreenMissionSelect.FromLoadingScreen = false;
                    this.currentState = State.InMap;
                }
                else if (whereTo == "workshop")
                {
                    this.currentState = State.InWorkshop;
                }
                else if (whereTo == "collection")
                {
                    this.currentState = State.InThingsMenu;
                }
                else if (whereTo == "store")
                {
                    // make sure we remember where we were so that the store screen works right
                    this.PushBranch();

                    this.currentState = State.InStore;
                }
                break;
            case State.InThingsMenu:
                this.whereToBackup = whereTo;
                this.currentState = State.InThings;
                break;
            case State.InMap:
                if (whereTo == "store")
                {
                    this.PushBranch();
                    this.currentState = State.InStore;
                }
                else
                {
                    this.whereToBackup = whereTo;
                    this.currentState = State.InLoadGame;
                }
                break;
            case State.InLoadGame:
                this.currentState = State.InLoadGameSceneLocal;
                break;
            case State.InLoadGameSceneLocal:
                this.currentState = State.InStartGameScene;
                break;
            case State.InStartGameScene:
                // Nothing to do but wait; the level begins on the next update loop through InStartGameScene_Start
                break;
            case State.InUnloadGame:  // If we're in here, we want to go to the next or previous level (upon completion of a mission), or we want to go to the main menu (when the user presses "Level Selection" on the pause menu)
                this.currentState = this.stateAfterLoading;
                break;
            case State.InGame:
                if (whereTo == "results")
                {
                    this.currentState = State.InCooldown;
                }
                else if (whereTo == "pause")
                {
                    this.currentState = State.InPause;
                }
                else if (whereTo == "restart")
                {
                    // We have to completely fade to black before continuing - since this is a weird two-part callback thing, we need to store some state
                    this.stateAfterLoading = State.InGame;
                    this.currentState = State.InRestartGame;
                }
                break;
            case State.InPause:
                if (whereTo == "level")
                {
                    ScreenMissionSelect.FromLoadingScreen = true;
                    // We have to completely fade to black before continuing - since this is a weird two-part callback thing, we need to store some state
                    this.stateAfterLoading = State.InMap;
                    this.currentState = State.InUnloadGame;
                }
                else if (whereTo == "restart")
                {
                    // We have to completely fade to black before continuing - since this is a weird two-part callback thing, we need to store some state
                    this.stateAfterLoading = State.InGame;
                    this.currentState = State.InRestartGame;
                }
                break;
            case State.InCooldown:
                // Why would you want to go anywhere else? Take a cooldown with us to give the player a chance to reflect upon their failures
                this.currentState = State.InResults;
                break;
            case State.InResults:
                // We have to completely fade to black before continuing - since this is a weird two-part callback thing, we need to store some state
                this.stateAfterLoading = State.InGame;
                this.currentState = State.InRestartGame;
                break;
            case State.InOptions:
                if (whereTo == "language")
                {
                    this.currentState = State.InLanguage;
                }
                else if (whereTo == "credits")
                {
                    // make sure we remember where we were so that the store screen works right
                    this.PushBranch();

                    this.currentState = State.InCredits;
                }
                break;
            default:
                Debug.LogError("Invalid move forward from " + this.currentState.ToString());
                break;
        }
    }
    
    public void MoveBackward()
    {
        // Disable inputs - we will enable them after we move to the next state to prevent compounded moving forward events
        InputManager.DisableInputs();

        switch (this.currentState)
        {
            case State.InMainMenu:  // Move back to the title screen
                this.currentState = State.InTitle;
                break;
            case State.InMap:  // Move back to the main menu
                this.currentState = State.InMainMenu;
                break;
            case State.InOptions:
                this.currentState = State.InMainMenu;
                break;
            case State.InLanguage:
                this.currentState = State.InOptions;
                break;
            case State.InCredits:
                this.currentState = PopBranch();
                break;
            case State.InPause:  // Move back to the map
                this.currentState = State.InGame;
                break;
            case State.InWorkshop:
                this.currentState = State.InMainMenu;
                break;
            case State.InThingsMenu:
                this.currentState = State.InMainMenu;
                break;
            case State.InThings:
                this.currentState = State.InThingsMenu;
                break;
            case State.InStore:
                // Make sure that we know to send the user back to the main menu if they hit the "Back" button in the mission screen
                ScreenMissionSelect.FromLoadingScreen = false;
                this.currentState = PopBranch();
                break;
            case State.InResults:  // We want to go back to the map and unload the game of course
                // Make sure that we know to send the user back to the level select screen if they hit the "Back" button in the mission screen
                ScreenMissionSelect.FromLoadingScreen = true;
                this.stateAfterLoading = State.InMap;
                this.currentState = State.InUnloadGame;
                break;
            default:
                Debug.LogError("Invalid move backward from " + this.currentState.ToString());
                break;
        }
    }
    
    public void DismissTutorial()
    {
        this._isPaused = false;
    }


    /// <summary>
    /// Do some transformation magicl to return the UIcamera screen position
    /// </summary>
    /// <param name="screenPos"></param>
    /// <returns></returns>
    public Vector2 TransformScreenPositionToUIScreenPosition(Vector2 screenPos, bool ingame)
    {
        UICamera cameraToUse = ingame ? this._UICameraIG : this._UICameraFE;

        return cameraToUse.GetComponent<Camera>().ScreenToWorldPoint(screenPos);
    }
    /// <summary>
    /// Translate a point from the game space to a point in the UI space
    /// </summary>
    /// <param name="worldPos"></param>
    /// <returns></returns>
    public Vector3 TransformGameWorldPositionToUIScreenPosition(Vector3 worldPos, bool ingame)
    {
        // Which camera are we using?
        UICamera cameraToUse = ingame ? this._UICameraIG : this._UICameraFE;

        // Determine the screen position of that point in the game world
        Vector3 screenPos = this._gameCamera.WorldToScreenPoint(worldPos);
        // Get the distance between the ui camera and the center of the screen in the z axis
        screenPos.z = cameraToUse.transform.InverseTransformPoint(Vector3.zero).z;

        // Setup the UI camera and call ScreenToWorldPoint to get the UI equivalent of that point!
        screenPos = cameraToUse.GetComponent<Camera>().ScreenToWorldPoint(screenPos);

        return screenPos;
    }

    /// <summary>
    /// Translate a point from the UI space to a point in the game space
    /// </summary>
    /// <param name="screenPos"></param>
    /// <returns></returns>
    public Vector3 TransformUIScreenPositionToWorldPosition(Vector3 screenPos, bool ingame)
    {
        // Which camera are we using?
        UICamera cameraToUse = ingame ? this._UICameraIG : this._UICameraFE;

        // First get the ui space to be in screen space
        Vector3 screenUIPos = cameraToUse.GetComponent<Camera>().WorldToScreenPoint(screenPos);

        // Then project that onto the game world without any correctness to find out where we end up
        return this._gameCamera.ScreenToWorldPoint(screenUIPos);
    }

    /// <summary>
    /// Call this to show or fade out the splatter on the foreground screen
    /// </summary>
    /// <param name="show"></param>
    public void SetSplatter(bool show)
    {
        if (this.ForegroundScreen != null)
        {
            this.ForegroundScreen.GetComponent<ScreenFrame>().RandomizeSplatters(show);
        }
    }


    /// <summary>
    /// Sets the title of the header on the foreground screen
    /// </summary>
    /// <param name="key"></param>
    public void SetScreenTitle(string key)
    {
        if (this.ForegroundScreen != null)
        {
            this.ForegroundScreen.GetComponent<ScreenFrame>().SetTitle(key);
        }
    }

    public void SetCurrencyBar(bool on)
    {
        if (this.ForegroundScreen != null)
        {
            this.ForegroundScreen.GetComponent<ScreenFrame>().SetCurrency(on);
        }
    }


    /// <summary>
    /// Turns off the tutorial clicky hand!
    /// </summary>
    public void ClearTutorialPointer()
    {
        this.TutorialHand.gameObject.SetActive(false);
    }
    /// <summary>
    /// Sets the location of the pointer hand
    /// </summary>
    /// <param name="position"></param>
    /// <param name="xscale"></param>
    public void SetTutorialPointer(Vector2 position, Vector2 offset, float xscale, float circleOffset = -50.0f)
    {
        this.TutorialHand.gameObject.SetActive(true);
        this.TutorialHand.transform.position = position;

        Vector3 localPos = this.TutorialHand.transform.localPosition;
        localPos.x += offset.x;
        localPos.y += offset.y;
        this.TutorialHand.transform.localPosition = localPos;
        
        this.TutorialHand.transform.localScale = new Vector3(xscale, 1.0f, 1.0f);

        this.TutorialHand.SetCircleOffset(circleOffset);
    }


    /// <summary>
    /// This is a golden function for any generic tutorial that doesn't feel it needs a mask still
    /// </summary>
    public void SetTutorialToBack()
    {
        Vector2 pos;
        Vector2 offset;
        UIController.GetInstance().GetBackButtonPosition(out pos, out offset);
        UIController.GetInstance().SetTutorialPointer(pos, offset, 1.0f, -50.0f);
    }
    /// <summary>
    /// Call this from all main menu items in order to register a back button with the Foreground screen! or undo that obligation. The world hangs in the balance.
    /// </summary>
    /// <param name="target"></param>
    /// <param name="hasBack"></param>
    public void RegisterBackButton(ScreenBase target, bool hasBack)
    {
        if (this.ForegroundScreen != null)
        {
            this.ForegroundScreen.GetComponent<ScreenFrame>().RegisterBackButton(target, hasBack);
        }
        else
        {
            Debug.LogWarning("Trying to register a back button with no foreground screen");
        }
    }
    /// <summary>
    /// Use this function to query the back button's location!
    /// </summary>
    /// <param name="pos"></param>
    public void GetBackButtonPosition(out Vector2 pos, out Vector2 offset)
    {
        pos = Vector2.zero;
        offset = Vector2.zero;
        if (this.ForegroundScreen != null)
        {
            pos = this.ForegroundScreen.GetComponent<ScreenFrame>().GetBackButtonPosition();
            offset.x = 70f;
        }
        else
        {
            Debug.LogWarning("Trying to get the position of a back button with no foreground screen");
        }
    }


    /// <summary>
    /// Simply prints the message via Unity's log system for debugging
    /// </summary>
    /// <param name="message"></param>
    private void DebugLog(string message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// Resets the global effects on the mobile objects when the game exits
    /// </summary>
    void OnDestroy()
    {
        ResetGlobalColors();
    }
    
    /// <summary>
    /// Just for safety, re-reset the color values to match the initial values; because for some reason when playing on mobile, sometimes the level is too damn dark.
    /// </summary>
    private void ResetGlobalColors()
    {
        Shader.SetGlobalFloat("_FogDistance", .01f);
        Shader.SetGlobalColor("_FogColor", Color.white);
        Shader.SetGlobalColor("_EnvironmentColor", Color.white);
        Shader.SetGlobalColor("_EnvironmentMistColor", Color.white);
    }

    /// <summary>
    /// On crash or return, keep all running in check
    /// </summary>
    /// <param name="focus"></param>
    protected void OnApplicationFocus(bool focus)
    {
        // Auto-pause the game if we have to lose focus
        if (!Application.isEditor && !focus && this.currentState == State.InGame)
        {
            this.MoveForward("pause");
        }
    }

    /// <summary>
    /// OnApplicationPause is called when the application is paused or resumed;
    /// we use this to reconnect the ad tracker on resume
    /// </summary>
    /// <param name="pauseStatus"></param>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            Tenjin meter = Tenjin.getInstance(TenjinKey);
            meter.Connect();
        }
    }

    private void OnGUI()
    {
        if (ShowProgress)
        {
            GUI.Label(GuiRect, ProgressText);
        }
    }

    private static Rect GuiRect = new Rect(10, 10, 100, 100);
    private static bool ShowProgress = true;
    private static string ProgressText = string.Empty;
    private static int Progress = 0;
    private void IncrementProgress()
    {
        ++Progress;
        ProgressText = Progress.ToString() + "%";
    }
    private void ClearProgress()
    {
        ShowProgress = false;
    }

    /// <summary>
    /// Sometimes, logic exists because logic has to be done.
    /// </summary>
    private void PatchLogic()
    {
    }
}
