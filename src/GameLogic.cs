/*
 * Runs one level as a state machine. BeginLevel wires the player, camera and HUD, loads the
 * region's mission and enters WaitingForGo. Once the camera intro ends, the mission banner is
 * shown and the state becomes Active, where each update advances the mission. Gameplay code feeds
 * kill, currency and mission counts through the Record methods, AddCurrency and the compound-enemy
 * methods. ResetLevel repools spawned objects and clears the tallies for a retry. SetHUD must run
 * before BeginLevel, and most mission methods assume BeginLevel has loaded a mission.
 */
using UnityEngine;
using System;
using Tools;
using System.Collections.Generic;
using System.Linq;

public class GameLogic : FiniteStateMachine<GameLogic.State> {
  /// <summary>
  /// Both BeginLevel and ResetLevel place the player 20 units up from its parent's origin.
  /// </summary>
  private const float DoomwheelStartHeight = 20.0f;

  public enum State {
    Idle,
    WaitingForGo,
    Active,
    Stopped
  };

  private static GameLogic _instance = null;

  private ScreenHUD _myHud;
  private GameObject _myHudGo;
  private CameraController _cameraController;
  private Player _doomWheel;

  private bool _showMission;

  Missions.MissionInfo _mission;
  GameState.MissionProgress _progress;

  /// <summary>
  /// Maps a body identifier to its number of registered parts, so a multi-part enemy is counted as
  /// one kill.
  /// </summary>
  private Dictionary<int, int> _compoundEnemies;
  /// <summary>
  /// Kills per enemy name, kept even after the mission is done.
  /// </summary>
  private Dictionary<string, int> _enemiesKilled;
  /// <summary>
  /// Whole-unit x position at the last update, so TRAVEL only adds the gain since then.
  /// </summary>
  private int _distanceTravelled;
  private int _currencyCollected;
  private string _currencyType;

  private string _lastLevel;

  protected GameLogic() {
  }

  public string CurrencyType{
    get{ return _currencyType; }
    set{ _currencyType = value; }
  }

  public CameraController GameCamera{
    get{ return _cameraController; }
  }

  public static GameLogic GetInstance() {
		return _instance;
	}

  protected void Awake() {
    if(_instance != null && _instance != this) {
		  Destroy(this.gameObject);
		  return;
		}

    _instance = this;
  }

  /// <summary>
  /// The dictionaries are created here, so ResetCache and the kill methods must not run before
  /// Start.
  /// </summary>
  protected override void Start() {
    currentState = State.Idle;
    _compoundEnemies = new Dictionary<int, int>();
    _enemiesKilled = new Dictionary<string, int>();
  }

  public void SetHUD(GameObject theHud){
    _myHudGo = theHud;
    _myHud = _myHudGo.GetComponent<ScreenHUD>();
  }

  private void RepoolAllObjects() {
    // Scans every GameObject in the scene. Objects with DespawnDistance return to their own pool,
    // others return to the main pool if their name is a pooled type, and the rest stay.
    var spawnables = FindObjectsOfType<GameObject>();
    for(int i = 0; i < spawnables.Length; i++) {
      var spawnScript = spawnables[i].GetComponent<DespawnDistance>();
      if(spawnScript != null) {
        DebugLog(string.Format("Repool spawnable {0} to pool {1}", spawnables[i].name, spawnScript.Pool.name));
        spawnScript.Pool.PoolObject(spawnables[i].gameObject);
      }
      else if(MainObjectPool.GetInstance().IsObjectTypePooled(spawnables[i].name)) {
        DebugLog("Repool pooled " + spawnables[i].name);
        MainObjectPool.GetInstance().PoolObject(spawnables[i].gameObject);
      }
      else {
        DebugLog("Not a pooled object " + spawnables[i].name);
      }
    }
    DebugLog("Done repooling");
  }

  private void AutoTunePools() {
    var pool = GameObject.FindGameObjectWithTag("ObjectPool");
    var objectPool = pool.GetComponent<ObjectPool>();
    objectPool.DumpHighwaterMarks();
  }

  public void Stop() {
    currentState = State.Stopped;
    // Needs BeginLevel to have set the player.
    _doomWheel.gameObject.SetActive(false);
  }

  public void ClearMission() {
    _mission = null;
    _progress = null;
  }

  public void LoadLevelScene(string level) {
    _lastLevel = level;
    UnityEngine.SceneManagement.SceneManager.LoadScene(level);
  }

  public string GetLevelScene() {
    return _lastLevel;
  }

  private void ResetCache() {
    _distanceTravelled = 0;
    _currencyCollected = 0;
    _compoundEnemies.Clear();
    _enemiesKilled.Clear();

    ResetMission();
  }

  public void ResetLevel() {
    currentState = State.Idle;
    // Every ribbon generator is reset before any of them spawns its initial blocks.
    _doomWheel.transform.localPosition = Vector3.up * DoomwheelStartHeight;
    RepoolAllObjects();

    var ribbonGenerators = GameObject.FindObjectsOfType<RibbonGenerator>();
    DebugLog("ResetLevel found this many ribbon generators: " + ribbonGenerators.Length);
    for(int i = 0; i < ribbonGenerators.Length; ++i) {
      ribbonGenerators[i].Reset();
    }

    for(int i = 0; i < ribbonGenerators.Length; i++) {
        ribbonGenerators[i].SpawnInitialBlocks();
      }

    // ResetCache reads the mission through ResetMission, so it needs a loaded mission.
    ResetCache();
  }

  public void BeginLevel(Player doomwheel) {
    _doomWheel = doomwheel;
    if(_doomWheel == null) {
      Debug.LogError("GameLogic.BeginLevel unable to find Doomwheel!");
    }
    _doomWheel.gameObject.SetActive(true);
    _doomWheel.transform.localPosition = Vector3.up * DoomwheelStartHeight;
    _doomWheel.Reset();

    _cameraController = Camera.main.GetComponent<CameraController>();
    if(_cameraController == null) {
      Debug.LogError("GameLogic.BeginLevel unable to find CameraController!");
    }
    _cameraController.gameObject.SetActive(true);
    _cameraController.SetTarget(_doomWheel);

    if(_myHud == null) {
      Debug.LogError("GameLogic.BeginLevel unable to find Hud!");
    }
    _myHud.Reset();
    
    // Loaded before ResetCache, because ResetMission reads _mission.
    RetrieveActiveMission();
    ResetCache();

    currentState = State.WaitingForGo;
  }

  public bool IsScripted() {
    // True while the level has not yet handed control to the player.
    return currentState == State.WaitingForGo || currentState == State.Idle;
  }

  void WaitingForGo_Start() {
    DebugLog("GameLogic.WaitingForGo Start");
    // The player cannot steer during the camera intro.
    _doomWheel.allowInput = false;
    _cameraController.PlayIntroSequence();
  }

  void WaitingForGo_Update() {
    // Waits until the camera leaves its SEQUENCE state. A finished mission is shown with progress
    // 0 and no progress display. Otherwise 30 of an IntParam of 100 shows as 0.3.
    if(_cameraController.state != CameraController.State.SEQUENCE) {
      float progress = 0;
      if(_progress.done) {
        UIController.GetInstance().HUD.ShowMissionBanner(_mission.Id, _progress.done, progress, false);
      } else {
        progress = (float)_progress.progress / _mission.IntParam;
        UIController.GetInstance().HUD.ShowMissionBanner(_mission.Id, _progress.done, progress, true);
      }
      currentState = State.Active;
    }
  }

  void Active_Start() {
    DebugLog("GameLogic.Active Start");
    _doomWheel.allowInput = true;
  }

  void Active_Update() {
    // Advances the mission every update and lets the banner show progress.
    UpdateMission(true);
  }

  void DebugLog(string message){
  }

  public void RecordFever() {
    // Only flags the banner; it appears on the next UpdateMission.
    if(_mission.Type == "FEVER") {
      _progress.progress++;
      _showMission = true;
    }
  }

  public void RecordPlay() {
    if(_mission.Type == "PLAY") {
      _progress.progress++;
      // Updates at once, with no progress display in the banner.
      UpdateMission(false);
    }
  }

  public void RegisterCompoundEnemy(int identifier) {
    // Each registered part adds one to its identifier's count.
    if(!_compoundEnemies.ContainsKey(identifier)) {
      _compoundEnemies.Add(identifier, 1);
    } else {
      _compoundEnemies[identifier] = _compoundEnemies[identifier] + 1;
    }
  }

  public void UnregisterCompoundEnemy(int identifier) {
    if(_compoundEnemies.ContainsKey(identifier)) {
      // Removes the entry when the last part goes; unknown identifiers are ignored.
      if(_compoundEnemies[identifier] > 1) {
        _compoundEnemies[identifier] = _compoundEnemies[identifier] - 1;
      } else {
        _compoundEnemies.Remove(identifier);
      }
    }
  }

  /// <summary>
  /// Records a kill 
  /// </summary>
  /// <param name="enemyName">Name of the enemy that has died.</param>
  /// <param name="identifier">Identifier, normally the transform.GetInstanceId() of the body</param>
  public void RecordCompoundKill(string enemyName, int identifier) {
    // Only registered identifiers count. Removing the entry makes later calls for the same body do
    // nothing, so it scores once however many parts it had.
    if(_compoundEnemies.ContainsKey(identifier)) {
      RecordKill(enemyName);
      _compoundEnemies.Remove(identifier);
    }
  }

  public void RecordKill(string enemyName) {
    if(string.IsNullOrEmpty(enemyName)) {
      DebugLog("Warning! Missing enemy name for whatever was just killed.");
      enemyName = string.Empty;
    }
    if(_mission.Type == "KILL") {
      // Check both for specific type and "everything"
      if(enemyName == _mission.StringParam || _mission.StringParam == "*") {
        _progress.progress++;
        // "*" has length 1, so a wildcard mission, or any one-character name, advances silently
        // without raising the banner.
        if(_mission.StringParam.Length > 1) {
          // Dont trigger mission popup for generic kill all
          _showMission = true;
        }
      }
    }
    // Even accumulate kills after mission is done
    if(_enemiesKilled.ContainsKey(enemyName)) {
      // {a:2} becomes {a:3} on another "a" kill.
      _enemiesKilled[enemyName]++;
    } else {
      _enemiesKilled.Add(enemyName, 1);
    }
  }

  public void SaveKills() {
    // Hands the whole per-name tally to GameState.
    GameState.GetInstance().RecordKills(_enemiesKilled);
  }

  public int GetTotalKills() {
    // {a:3, b:2} sums to 5.
    int totalKills = 0;
    int[] killsByType = _enemiesKilled.Values.ToArray();
    for(int i = 0; i < killsByType.Length; i++) {
      totalKills += killsByType[i];
    }
    return totalKills;
  }

  public int GetCurrency() {
    return _currencyCollected;
  }

  public void AddCurrency(int offset) {
    // Currency raises COLLECT progress by the same amount, but only missions that are not
    // SingleRun raise the banner; the level tally grows either way.
    if(_mission != null && _mission.Type == "COLLECT") {
      _progress.progress += offset;
      if(!_mission.SingleRun) {
        _showMission = true;
      }
    }
    _currencyCollected += offset;
  }

  private void RetrieveActiveMission() {
    // The mission and its progress come from the last region played.
    var regionId = GameState.GetInstance().LastRegionPlayed;
    var missionId = GameState.GetInstance().GetMissionForRegion(regionId);
    _mission = MissionManager.GetInstance().GetMissionInfo(missionId);
    _progress = GameState.GetInstance().GetMissionProgressForRegion(regionId);
  }

  private void ResetMission() {
    // SingleRun missions start again from zero each run; others keep their progress across runs.
    if(_mission.SingleRun) {
      _progress.progress = 0;
    }
  }

  private void UpdateMission(bool includeProgress) {
    // Once a mission is done, no further progress or banners are shown.
    if(_progress.done) {
      return;
    }

    if(_mission.Type == "TRAVEL") {
      // Distance travelled can be any measurement, using pixel distance for now
      int newDistance = (int)Player.GetInstance().transform.position.x;
      int distance = newDistance - _distanceTravelled;
      _progress.progress += distance;
      _distanceTravelled = newDistance;
    }
    // Done as soon as progress reaches IntParam.
    _progress.done = _progress.progress >= _mission.IntParam;
    if(_progress.done || _showMission) {
      float progress = ((float)_progress.progress / _mission.IntParam);
      // The progress display is shown only while the mission is unfinished and the caller asked
      // for it.
      UIController.GetInstance().HUD.ShowMissionBanner(_mission.Id, _progress.done, progress, includeProgress && !_progress.done);
    }
    // Cleared after each check, so one trigger shows the banner once.
    _showMission = false;
  }
}
