/*
 * Runs the end-of-run results screen as a step machine driven by Update. It first counts up the
 * run's distance, currency and kills with sounds, then waits for score submissions to finish and
 * reveals a six-row leaderboard one row at a time. The game is paused on entry, so all timing uses
 * RealTime rather than scaled time. Leaderboard rows come either from on-device scores or from
 * Google Play Games weekly or all-time queries. Query results arrive asynchronously and fill
 * shared Leaderboard objects, and Update and FormatLeaderboards poll their isDone and isValid
 * flags. Tab and range actions re-query and rewind the reveal to LEADERBOARD_DELAY.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

public class ScreenResults : ScreenBase
{
	/// <summary>
	/// The declaration order is the playback order, and the code compares steps with &gt; to mean
	/// "later than". DISTANCE_DELAY shares the value 0 with FIRST, so the switches handle it
	/// through the FIRST label.
	/// </summary>
	enum Step
	{
		NONE = -1,
		
		FIRST = 0,
		DISTANCE_DELAY = 0,
		DISTANCE_COUNT,
		
		WARPSTONE_DELAY,
		WARPSTONE_COUNT,
		
		KILLS_DELAY,
		KILLS_COUNT,
		
		WAIT_FOR_SCORE_REFRESH,
		
		LEADERBOARD_DELAY,
		LEADERBOARD_LINE1,
		LEADERBOARD_LINE2,
		LEADERBOARD_LINE3,
		LEADERBOARD_LINE4,
		LEADERBOARD_LINE5,
		LEADERBOARD_LINE6,
		
		DONE
	}

	enum Leaderboards
	{
		DISTANCE = 0,
		KILLS = 1,
		WARPSTONE = 2
	}

	/// <summary>
	/// LOCAL reads scores stored on the device. WEEKLY and ALLTIME query Play Games with the
	/// matching LeaderboardTimeSpan.
	/// </summary>
	enum LeaderboardRange
	{
		LOCAL = 0,
		WEEKLY = 1,
		ALLTIME = 2
	}

	/// <summary>
	/// Stays NONE until FinishAnimatingIn. Neither switch has a NONE case, so Update does nothing
	/// before then.
	/// </summary>
	Step _step = Step.NONE;
	/// <summary>
	/// RealTime timestamp written by StartStep when FIRST, WARPSTONE_DELAY, KILLS_DELAY or
	/// LEADERBOARD_DELAY begins. Delay measures elapsed time from it.
	/// </summary>
	float _lastTime;

 	/// <summary>
 	/// These initial values stay in use only when Player or GameLogic is missing in Start.
 	/// </summary>
 	int _targetDistance = 1500;
	int _targetWarpstone = 200;
	int _targetKills = 130;
	
	const float DistanceDelay = 0.25f;
	const float DistanceDuration = 0.5f;
	
	const float WarpstoneDelay = 0.25f;
	const float WarpstoneDuration = 0.25f;
	
	const float KillsDelay = 0.25f;
	const float KillsDuration = 0.25f;

	const float LeaderboardDelay = 0.25f;
	
	const float LineDelay = 0.25f;
	
	/// <summary>
	/// Currency owned before this run. The total label counts up from it to the current total
	/// during WARPSTONE_COUNT.
	/// </summary>
	int _currencyBefore = 0;
	int _originWarpstone = 0;
	
	int _currentDistance = 0;
	int _currentWarpstone = 0;
	int _currentKills = 0;

	Leaderboards _leaderboardType = Leaderboards.DISTANCE;
	LeaderboardRange _leaderboardRange = LeaderboardRange.LOCAL;
	/// <summary>
	/// Set by FormatLeaderboards when row six is replaced by the player's own score. It is applied
	/// to oSeparator only when LEADERBOARD_LINE6 starts.
	/// </summary>
	bool _leaderboardSeparator = false;

	/// <summary>
	/// The plain objects back both LOCAL and ALLTIME for units and playerScore, and the Weekly
	/// objects back WEEKLY. WAIT_FOR_SCORE_REFRESH gates on isDone of the three plain objects only.
	/// </summary>
	AchievementsAndLeaderboards.Leaderboard _distance = null;
	AchievementsAndLeaderboards.Leaderboard _distanceWeekly = null;
	AchievementsAndLeaderboards.Leaderboard _kills = null;
	AchievementsAndLeaderboards.Leaderboard _killsWeekly = null;
	AchievementsAndLeaderboards.Leaderboard _warpstone = null;
	AchievementsAndLeaderboards.Leaderboard _warpstoneWeekly = null;

	/// <summary>
	/// Six on-device entries refilled by RetrieveLocalLeaderboards whenever a type tab is chosen.
	/// FormatLeaderboards shows them instead of cachedScores when the range is LOCAL.
	/// </summary>
	AchievementsAndLeaderboards.Score[] _localScores = null;
	/// <summary>
	/// True when the last restart came from a type tab, which plays THUD at LEADERBOARD_LINE1.
	/// False when it came from a range button, which plays BELL.
	/// </summary>
	bool _switchType = false;

	const string CountFormat = "x{0}";
	
	public UILabel oWarpstoneLabel;
	public UILabel oDistanceLabel;
	public UILabel oKillLabel;
	
	public UILabel oWarpstoneHigh;
	public UILabel oDistanceHigh;
	public UILabel oKillHigh;
	
	public UILabel oWarpstoneTotal;
	public UILabel oDistanceCount;
	public UILabel oWarpstoneCount;
	public UILabel oKillCount;

	public UISprite oCurrency;
	
	/// <summary>
	/// These arrays are indexed by row and must hold at least six entries, because
	/// FormatLeaderboards writes one entry per score slot.
	/// </summary>
	public UILabel[] oRanks;
	public UILabel[] oNames;
	public UILabel[] oScores;
	public UISprite[] oIcons;
	public UISprite oSeparator;

	public GameObject oLeaderboard;
	public UILabel oLeaderboardTitle;
	public UILabel oNoLeaderboard;

	public ButtonTab oDistanceCheck;
	public ButtonTab oKillCheck;
	public ButtonTab oWarpstoneCheck;
	
	public ButtonPopup oLocal;
	public ButtonPopup oWeekly;
	public ButtonPopup oWorldwide;
	public ButtonPopup oRestart;
	public ButtonPopup oQuit;

	/// <summary>
	/// Prepares labels, hides the count labels and high-score markers, and records this run's
	/// results in the local and remote leaderboards. It also picks the initial tab and range. The
	/// counting animation does not start here; it starts in FinishAnimatingIn.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		
		TutorialManager.GetInstance().EnterResults();
		// Restart stays locked until the tutorial is finished.
		oRestart.SetLocked(!TutorialManager.GetInstance().IsTutorialDone());
		
		oCurrency.spriteName = UIController.GetInstance().HUD.GetCurrencyIcon();
		
		for(int i = 0; i < oIcons.Length; i++)
		{
			oIcons[i].spriteName = oCurrency.spriteName;
		}
		
		FontStyle style = ScreenLanguage.LanguageFontStyle(Localization.language);
		
		oWarpstoneLabel.fontStyle = 
		oDistanceLabel.fontStyle = 
		oKillLabel.fontStyle = 
		oLeaderboardTitle.fontStyle =
		oNoLeaderboard.fontStyle =
		oWarpstoneHigh.fontStyle = 
		oDistanceHigh.fontStyle = 
		oKillHigh.fontStyle = style;
		
		oWarpstoneCount.text = string.Empty;
		oDistanceCount.text = string.Empty;
		oKillCount.text = string.Empty;
		ClearLeaderboard();
	
		oCurrency.gameObject.SetActive(false);
		oWarpstoneHigh.gameObject.SetActive(false);
		oDistanceHigh.gameObject.SetActive(false);
		oKillHigh.gameObject.SetActive(false);
		
		// The run's currency has already been added to GameState, so subtracting it gives the
		// pre-run balance. For example, a total of 1200 with 200 earned this run starts the total
		// label at 1000.
		_currencyBefore = GameState.GetInstance().Currency - GameLogic.GetInstance().GetCurrency();
		oWarpstoneTotal.text = Utils.FormatLargeInteger(_currencyBefore);

		AllocateLeaderboards();

		_leaderboardType = Leaderboards.DISTANCE;
		// Weekly needs Play Games, so a signed-out player starts on the on-device board.
		if(AchievementsAndLeaderboards.SignedInToGameServices())
		{
			_leaderboardRange = LeaderboardRange.WEEKLY;
		}
		else
		{
			_leaderboardRange = LeaderboardRange.LOCAL;
		}
		UpdateButtonsForLeaderboardRange();

		// The Refresh*Callback methods set these flags back to true, and WAIT_FOR_SCORE_REFRESH
		// waits for all three. A missing Player or GameLogic marks its boards done right away so
		// the wait cannot stall.
		_distance.isDone = false;
		_kills.isDone = false;
		_warpstone.isDone = false;

		if(Player.GetInstance() != null)
		{
			_targetDistance = (int) (Player.GetInstance().transform.position.x);
			
			// A true result means this run entered the local board, so the matching high-score
			// marker is shown.
			if(AchievementsAndLeaderboards.RecordLocalLeaderboard("distance", _targetDistance))
			{
				oDistanceHigh.gameObject.SetActive(true);
			}
			
			AchievementsAndLeaderboards.RefreshScore("distance", _targetDistance, RefreshDistanceCallback);
			AchievementsAndLeaderboards.ClearDistance(_targetDistance);
		}
		else
		{
			_distance.isDone = true;
		}

		if(GameLogic.GetInstance() != null)
		{
			_targetKills = GameLogic.GetInstance().GetTotalKills();
			_targetWarpstone = GameLogic.GetInstance().GetCurrency();

			if(AchievementsAndLeaderboards.RecordLocalLeaderboard("kills", _targetKills))
			{
				oKillHigh.gameObject.SetActive(true);
			}

			AchievementsAndLeaderboards.RefreshScore("kills", _targetKills, RefreshKillsCallback);
		
			if(AchievementsAndLeaderboards.RecordLocalLeaderboard("warpstone", _targetWarpstone))
			{
				oWarpstoneHigh.gameObject.SetActive(true);
			}

			AchievementsAndLeaderboards.RefreshScore("warpstone", _targetWarpstone, RefreshWarpstoneCallback);
		}
		else
		{
			_kills.isDone = true;
			_warpstone.isDone = true;
		}

		// playerScore feeds FormatLeaderboards, which uses it for the local "this is me" match and
		// for the appended sixth row.
		_warpstone.playerScore = _targetWarpstone;
		_warpstoneWeekly.playerScore = _targetWarpstone;
		_kills.playerScore = _targetKills;
		_killsWeekly.playerScore = _targetKills;
		_distance.playerScore = _targetDistance;
		_distanceWeekly.playerScore = _targetDistance;

		Analytics.CustomEvent("Results", new Dictionary<string, object>
		{
		 	{ "currency", _targetWarpstone },
			{ "distance", _targetDistance },
			{ "kills", _targetKills }
		});

		_switchType = false;
		// Persists the state after the results have been recorded locally.
		GameState.GetInstance().SaveLocally();
	}
	
	/// <summary>
	/// Each step either waits on real time or counts a value. When its condition is met it calls
	/// IncreaseStep, which also runs StartStep for the new step.
	/// </summary>
	void Update()
	{
		switch(_step)
		{
		case Step.FIRST:
			Delay(DistanceDelay);
			break;
			
		case Step.DISTANCE_COUNT:
			_currentDistance = GenericCount(_currentDistance, 0, _targetDistance, DistanceDuration, oDistanceCount, true);
			break;
			
		case Step.WARPSTONE_DELAY:
			Delay(WarpstoneDelay);
			break;
			
		case Step.WARPSTONE_COUNT:
			// The total label is shown as _currencyBefore plus the animated amount, so it reaches
			// the current balance when the count finishes.
			_currentWarpstone = GenericCount(_currentWarpstone, _originWarpstone, _targetWarpstone, WarpstoneDuration, oWarpstoneCount, false);
			oWarpstoneTotal.text = Utils.FormatLargeInteger (_currencyBefore + _currentWarpstone);
			break;
									
		case Step.KILLS_DELAY:
			Delay(KillsDelay);
			break;
			
		case Step.KILLS_COUNT:
			_currentKills = GenericCount(_currentKills, 0, _targetKills, KillsDuration, oKillCount, false);
			break;

		// IncreaseStep runs before the Action call so that _step is already past
		// WAIT_FOR_SCORE_REFRESH. That is the condition under which ActionDistance and the others
		// query the remote board and restart the transition.
		case Step.WAIT_FOR_SCORE_REFRESH:
			if(_distance.isDone && _kills.isDone && _warpstone.isDone)
			{
				IncreaseStep();
				switch(_leaderboardType)
				{
				case Leaderboards.DISTANCE:
					ActionDistance();
					break;
				case Leaderboards.KILLS:
					ActionKills();
					break;
				case Leaderboards.WARPSTONE:
					ActionWarpstone();
					break;
				}
			}
			break;

		// Picks the board that matches the current tab and range. LOCAL and ALLTIME both map to
		// the plain object here.
		case Step.LEADERBOARD_DELAY:
			
			AchievementsAndLeaderboards.Leaderboard leaderboard = null;
			
			switch(_leaderboardType)
			{
			case Leaderboards.DISTANCE:
				if(_leaderboardRange == LeaderboardRange.WEEKLY)
				{
					leaderboard = _distanceWeekly;
				}
				else
				{
					leaderboard = _distance;
				}
				break;
			case Leaderboards.KILLS:
				if(_leaderboardRange == LeaderboardRange.WEEKLY)
				{
					leaderboard = _killsWeekly;
				}
				else
				{
					leaderboard = _kills;
				}
				break;
			case Leaderboards.WARPSTONE:
				if(_leaderboardRange == LeaderboardRange.WEEKLY)
				{
					leaderboard = _warpstoneWeekly;
				}
				else
				{
					leaderboard = _warpstone;
				}
				break;
			}

			// Remote ranges hold here until their query has finished. The delay is measured from
			// _lastTime, so a slow query ends the wait as soon as isDone is set.
			if(leaderboard.isDone || _leaderboardRange == LeaderboardRange.LOCAL)
			{
				Delay(LeaderboardDelay);
			}
			break;

		// Each row step advances through Delay. StartStep shows one more rank row as each step
		// begins, and LINE6 leads on to DONE.
		case Step.LEADERBOARD_LINE1:
		case Step.LEADERBOARD_LINE2:
		case Step.LEADERBOARD_LINE3:
		case Step.LEADERBOARD_LINE4:
		case Step.LEADERBOARD_LINE5:
		case Step.LEADERBOARD_LINE6:
			Delay(LineDelay);
			break;

		case Step.DONE:
			break;
		}
	}

	void ActionRestart()
	{
		InputManager.DisableInputs();
		TransitionForward(string.Empty);
	}

	void ActionQuit()
	{
		InputManager.DisableInputs();
		TransitionBackward();
	}

	/// <summary>
	/// Before the leaderboard phase, only the range and buttons change, and WAIT_FOR_SCORE_REFRESH
	/// picks up the choice later. After it, the current type is re-queried and the rows are redrawn
	/// with the BELL cue. ActionWeekly and ActionWorldwide follow the same pattern.
	/// </summary>
	void ActionLocal()
	{
		_leaderboardRange = LeaderboardRange.LOCAL;
		UpdateButtonsForLeaderboardRange();
		if(_step > Step.WAIT_FOR_SCORE_REFRESH)
		{
			switch(_leaderboardType)
			{
			case Leaderboards.DISTANCE:
				QueryDistanceLeaderboards();
				break;
			case Leaderboards.KILLS:
				QueryKillLeaderboards();
				break;
			case Leaderboards.WARPSTONE:
				QueryWarpstoneLeaderboards();
				break;
			}
			RestartLeaderboardTransition(false);
		}
	}

	void ActionWeekly()
	{
		_leaderboardRange = LeaderboardRange.WEEKLY;
		UpdateButtonsForLeaderboardRange();
		if(_step > Step.WAIT_FOR_SCORE_REFRESH)
		{
			switch(_leaderboardType)
			{
			case Leaderboards.DISTANCE:
				QueryDistanceLeaderboards();
				break;
			case Leaderboards.KILLS:
				QueryKillLeaderboards();
				break;
			case Leaderboards.WARPSTONE:
				QueryWarpstoneLeaderboards();
				break;
			}
			RestartLeaderboardTransition(false);
		}
	}

	void ActionWorldwide()
	{
		_leaderboardRange = LeaderboardRange.ALLTIME;
		UpdateButtonsForLeaderboardRange();
		if(_step > Step.WAIT_FOR_SCORE_REFRESH)
		{
			switch(_leaderboardType)
			{
			case Leaderboards.DISTANCE:
				QueryDistanceLeaderboards();
				break;
			case Leaderboards.KILLS:
				QueryKillLeaderboards();
				break;
			case Leaderboards.WARPSTONE:
				QueryWarpstoneLeaderboards();
				break;
			}
			RestartLeaderboardTransition(false);
		}
	}

	/// <summary>
	/// The title key is chosen by type, and the LOCAL range adds a "_LOCAL" suffix to that key. The
	/// player's name fills the {0} slot of the localized string.
	/// </summary>
	void FormatLeaderboardTitle()
	{
		string suffix = string.Empty;
		string titleKey = string.Empty;
		
		switch(_leaderboardType)
		{
		case Leaderboards.DISTANCE:
			titleKey = "STR_RESULTS_BEST_DISTANCE";
			break;
		case Leaderboards.KILLS:
			titleKey = "STR_RESULTS_BEST_KILLS";
			break;
		case Leaderboards.WARPSTONE:
			titleKey = "STR_RESULTS_BEST_WARPSTONE";
			break;
		}
		
		if(_leaderboardRange == LeaderboardRange.LOCAL)
		{
			suffix = "_LOCAL";
		}
		
		oLeaderboardTitle.text = string.Format(Localization.Get(titleKey + suffix), GameState.GetInstance().PlayerName);
	}

	/// <summary>
	/// Reloads the on-device scores for this type on every call, whatever the range is. It queries
	/// and restarts the reveal only once the leaderboard phase has begun, and that restart uses the
	/// THUD cue. ActionKills and ActionWarpstone mirror this method.
	/// </summary>
	void ActionDistance()
	{
		_leaderboardType = Leaderboards.DISTANCE;
		UpdateButtonsForLeaderboardType();
		
		RetrieveLocalLeaderboards("distance");
		if(_step > Step.WAIT_FOR_SCORE_REFRESH)
		{
			QueryDistanceLeaderboards();
			RestartLeaderboardTransition(true);
		}
	}

	void ActionKills()
	{
		_leaderboardType = Leaderboards.KILLS;
		UpdateButtonsForLeaderboardType();
		
		RetrieveLocalLeaderboards("kills");
		if(_step > Step.WAIT_FOR_SCORE_REFRESH)
		{
			QueryKillLeaderboards();
			RestartLeaderboardTransition(true);
		}
	}

	void ActionWarpstone()
	{
		_leaderboardType = Leaderboards.WARPSTONE;
		UpdateButtonsForLeaderboardType();
		
		RetrieveLocalLeaderboards("warpstone");
		if(_step > Step.WAIT_FOR_SCORE_REFRESH)
		{
			QueryWarpstoneLeaderboards();
			RestartLeaderboardTransition(true);
		}
	}

	/// <summary>
	/// Hides all rows, formats them with whatever data is ready, and sets the title.
	/// </summary>
	void RestartLeaderboardTransition(bool switchType)
	{
		_switchType = switchType;
		ClearLeaderboard();
		FormatLeaderboards();
		FormatLeaderboardTitle();
		
		// Rewinds only when rows are already being revealed or are done. The step is assigned
		// directly rather than through StartStep, so _lastTime keeps its earlier value and the
		// tutorial pointer is not set again.
		if(_step > Step.LEADERBOARD_DELAY)
		{
			_step = Step.LEADERBOARD_DELAY;
		}
	}

	/// <summary>
	/// Freezes game time while the results are shown and skips any intro animation. This is why the
	/// step timing uses RealTime.
	/// </summary>
	protected override void StartAnimatingIn()
	{
		Time.timeScale = 0.0f;
		FinishAnimatingIn();
	}
	
	protected override void FinishAnimatingIn()
	{
		base.FinishAnimatingIn();
		
		_step = Step.FIRST;
		StartStep();
	}
	
	/// <summary>
	/// Music stops only on the backward (quit) path. Time is unfrozen before GameLogic is stopped
	/// and the screen fades.
	/// </summary>
	protected override void StartAnimatingOut()
	{
		UIController.GetInstance().ClearTutorialPointer();
		
		if(!_forward)
		{
			SoundManager.StopMusic();
		}
		
		Time.timeScale = 1.0f;
		GameLogic.GetInstance().Stop();
		
		UIController.GetInstance().FadeToBlack(FinishAnimatingOut, true);
	}
	
	/// <summary>
	/// Advances once more than delay seconds of real time have passed since _lastTime. For example,
	/// _lastTime 10.0 with a delay of 0.25 advances on the first frame after 10.25.
	/// </summary>
	void Delay(float delay)
	{
		if(RealTime.time > _lastTime + delay)
		{
			IncreaseStep();
		}
	}
	
	/// <summary>
	/// Lets Utils.CountTowardsTarget produce the next displayed value, writes it as a distance or
	/// as "x N", and moves to the next step only when the value equals the target exactly. The
	/// returned value becomes the caller's current value for the next frame.
	/// </summary>
	int GenericCount(int current, int origin, int target, float duration, UILabel label, bool distance)
	{
		int count = Utils.CountTowardsTarget(current, origin, target, duration);
		
		if(distance)
		{
			label.text = Utils.FormatDistance(count, true, true);
		}
		else
		{
			label.text = "x " + Utils.FormatLargeInteger(count);
		}
		
		if(count == target)
		{
			IncreaseStep();
		}
		return count;
	}
	
	
	/// <summary>
	/// Relies on Step values being consecutive, so adding 1 moves to the next declared step.
	/// </summary>
	void IncreaseStep(int delta = 1)
	{
		_step = _step + delta;
		StartStep();
	}
	
	/// <summary>
	/// Runs the one-time entry work for the step that has just begun: it resets timers, plays
	/// sounds and reveals widgets. Update handles the per-frame work.
	/// </summary>
	void StartStep()
	{
		switch(_step)
		{
		case Step.FIRST:
			_lastTime = RealTime.time;
			break;
			
		case Step.DISTANCE_COUNT:
			SoundManager.PlaySfxById(SoundEffects.Sfx.THUD);
			oDistanceCount.text = string.Empty;
			break;
			
		case Step.WARPSTONE_DELAY:
			_lastTime = RealTime.time;
			break;
			
		case Step.WARPSTONE_COUNT:
			SoundManager.PlaySfxById(SoundEffects.Sfx.THUD);
			oCurrency.gameObject.SetActive(true);
			oWarpstoneCount.text = string.Empty;
			break;
			
		case Step.KILLS_DELAY:
			_lastTime = RealTime.time;
			break;
			
		case Step.KILLS_COUNT:
			SoundManager.PlaySfxById(SoundEffects.Sfx.THUD);
			oKillCount.text = string.Empty;
			break;
			
		case Step.WAIT_FOR_SCORE_REFRESH:
			break;

		// Starts the leaderboard wait clock. When the tutorial asks for it, this also points at
		// the Quit button with a fixed offset.
		case Step.LEADERBOARD_DELAY:
			_lastTime = RealTime.time;
			
			if(TutorialManager.GetInstance().PointToQuit())
			{
				Vector2 offset = Vector2.zero;
				offset.x = 209;
				
				UIController.GetInstance().SetTutorialPointer(oQuit.transform.position, offset, 1.0f, -200f);
			}
			break;						

		// Formats the rows again at reveal time, so data that arrived during the delay is shown
		// before row one appears.
		case Step.LEADERBOARD_LINE1:
			if(_switchType)
			{
				SoundManager.PlaySfxById(SoundEffects.Sfx.THUD);
			}
			else
			{
				SoundManager.PlaySfxById(SoundEffects.Sfx.BELL);
			}
			FormatLeaderboards();
			oRanks[0].gameObject.SetActive(true);
			break;

		case Step.LEADERBOARD_LINE2:
			oRanks[1].gameObject.SetActive(true);
			break;

		case Step.LEADERBOARD_LINE3:
			oRanks[2].gameObject.SetActive(true);
			break;

		case Step.LEADERBOARD_LINE4:
			oRanks[3].gameObject.SetActive(true);
			break;

		case Step.LEADERBOARD_LINE5:
			oRanks[4].gameObject.SetActive(true);
			break;

		// Shows the separator only when FormatLeaderboards replaced row six with the player's own
		// entry.
		case Step.LEADERBOARD_LINE6:
			oSeparator.enabled = _leaderboardSeparator;
			oRanks[5].gameObject.SetActive(true);
			break;

		case Step.DONE:
			break;
		}
	}

	/// <summary>
	/// Every board holds six cached entries to match the six UI rows and the six scores requested
	/// in QueryLeaderboard. Each Weekly board copies its unit text and icon setting from its
	/// all-time partner.
	/// </summary>
	void AllocateLeaderboards()
	{
		int leaderboardSize = 6;

		_warpstone = new AchievementsAndLeaderboards.Leaderboard(leaderboardSize);
		_warpstoneWeekly = new AchievementsAndLeaderboards.Leaderboard(leaderboardSize);
		
		_kills = new AchievementsAndLeaderboards.Leaderboard(leaderboardSize);
		_killsWeekly = new AchievementsAndLeaderboards.Leaderboard(leaderboardSize);

		_distance = new AchievementsAndLeaderboards.Leaderboard(leaderboardSize);
		_distanceWeekly = new AchievementsAndLeaderboards.Leaderboard(leaderboardSize);

		_localScores = new AchievementsAndLeaderboards.Score[leaderboardSize];
		for(int i = 0; i < leaderboardSize; i++)
		{
			_localScores[i] = new AchievementsAndLeaderboards.Score();
		}

		_warpstone.unitSingular = string.Empty;
		_warpstone.unitPlural = string.Empty;
		_warpstone.showIcon = true;

		_warpstoneWeekly.unitSingular = _warpstone.unitSingular;
		_warpstoneWeekly.unitPlural = _warpstone.unitPlural;
		_warpstoneWeekly.showIcon = _warpstone.showIcon;

		_kills.unitSingular = " " + Localization.Get("STR_KILLS");
		_kills.unitPlural = " " + Localization.Get("STR_KILLS_PLURAL");
		_kills.showIcon = false;

		_killsWeekly.unitSingular = _kills.unitSingular;
		_killsWeekly.unitPlural = _kills.unitPlural;
		_killsWeekly.showIcon = _kills.showIcon;

		_distance.unitSingular = Localization.Get("STR_METERS_SHORT");
		_distance.unitPlural = Localization.Get("STR_METERS_SHORT");
		_distance.showIcon = false;

		_distanceWeekly.unitSingular = _distance.unitSingular;
		_distanceWeekly.unitPlural = _distance.unitPlural;
		_distanceWeekly.showIcon = _distance.showIcon;
	}

	/// <summary>
	/// These six wrappers bind one Leaderboard object and its matching user-name callback.
	/// QueryLeaderboard receives one of them and calls it with false when the loaded data is
	/// invalid.
	/// </summary>
	void ReceiveDistanceLeaderboards(bool success)
	{
		ReceiveLeaderboard(_distance, success, ReceiveDistanceUsers);
	}

	void ReceiveDistanceWeeklyLeaderboards(bool success)
	{
		ReceiveLeaderboard(_distanceWeekly, success, ReceiveDistanceWeeklyUsers);
	}

	void ReceiveKillLeaderboards(bool success)
	{
		ReceiveLeaderboard(_kills, success, ReceiveKillUsers);
	}

	void ReceiveKillWeeklyLeaderboards(bool success)
	{
		ReceiveLeaderboard(_killsWeekly, success, ReceiveKillWeeklyUsers);
	}

	void ReceiveWarpstoneLeaderboards(bool success)
	{
		ReceiveLeaderboard(_warpstone, success, ReceiveWarpstoneUsers);
	}
	
	void ReceiveWarpstoneWeeklyLeaderboards(bool success)
	{
		ReceiveLeaderboard(_warpstoneWeekly, success, ReceiveWarpstoneWeeklyUsers);
	}

	/// <summary>
	/// When scores are present, caches up to cachedScores.Length of them and asks for user
	/// profiles; ReceiveUsers then completes the board. A failure or null scores marks the board
	/// done but invalid, which FormatLeaderboards shows as an error.
	/// </summary>
	void ReceiveLeaderboard(AchievementsAndLeaderboards.Leaderboard leaderboard, bool success, System.Action<IUserProfile[]> callback)
	{
		if(success)
		{
			if(leaderboard.leaderboard.scores != null)
			{
				int size = Mathf.Min(leaderboard.cachedScores.Length, leaderboard.leaderboard.scores.Length);
				string[] userIds = new string[size];
				
				CacheLeaderboardScores(leaderboard, leaderboard.leaderboard.scores, userIds);

				AchievementsAndLeaderboards.QueryUsersAsync(userIds, callback);
			}
			else
			{
				leaderboard.isDone = true;
				leaderboard.isValid = false;
			}
		}
		else
		{
			leaderboard.isDone = true;
			leaderboard.isValid = false;
		}
	}

	/// <summary>
	/// Places each score by its rank rather than its list position, so rank 1 goes to slot 0. The
	/// name starts out as the user ID until ReceiveUsers replaces it. userIds collects the same IDs
	/// in list order for the profile query.
	/// </summary>
	void CacheLeaderboardScores(AchievementsAndLeaderboards.Leaderboard leaderboard, IScore[] scores, string[] userIds)
	{
		int scoreCount = userIds.Length;
		for(int i = 0; i < scoreCount; i++)
		{
			int index = scores[i].rank;
			index--;
			
			leaderboard.cachedScores[index].score = (int) scores[i].value;
			leaderboard.cachedScores[index].name = scores[i].userID;
			leaderboard.cachedScores[index].id = scores[i].userID;

			DebugLog("Received " + scores[i].userID + " " + scores[i].value);
			
			userIds[i] = scores[i].userID;
		}
	}

	void ReceiveDistanceUsers(IUserProfile[] users)
	{
		ReceiveUsers(_distance, users);
	}
	
	void ReceiveDistanceWeeklyUsers(IUserProfile[] users)
	{
		ReceiveUsers(_distanceWeekly, users);
	}

	void ReceiveKillUsers(IUserProfile[] users)
	{
		ReceiveUsers(_kills, users);
	}

	void ReceiveKillWeeklyUsers(IUserProfile[] users)
	{
		ReceiveUsers(_killsWeekly, users);
	}
	
	void ReceiveWarpstoneUsers(IUserProfile[] users)
	{
		ReceiveUsers(_warpstone, users);
	}

	void ReceiveWarpstoneWeeklyUsers(IUserProfile[] users)
	{
		ReceiveUsers(_warpstoneWeekly, users);
	}

	/// <summary>
	/// Replaces each cached name whose ID matches a returned profile, and re-flags which entry is
	/// the signed-in player. The board is then marked done and valid, even when no profiles came
	/// back.
	/// </summary>
	void ReceiveUsers(AchievementsAndLeaderboards.Leaderboard leaderboard, IUserProfile[] users)
	{
		int size = users.Length;
		for(int i = 0; i < size; i++)
		{
			for(int j = 0; j < leaderboard.cachedScores.Length; j++)
			{
				if(leaderboard.cachedScores[j].id == users[i].id)
				{
					leaderboard.cachedScores[j].name = users[i].userName;
				}
				
				leaderboard.cachedScores[j].isPlayer = AchievementsAndLeaderboards.IsPlayer (leaderboard.cachedScores[j].id);
			}
		}
		
		leaderboard.isDone = true;
		leaderboard.isValid = true;
	}

	/// <summary>
	/// ALLTIME fills the plain object. Every other range fills the Weekly object.
	/// QueryKillLeaderboards and QueryWarpstoneLeaderboards follow the same split.
	/// </summary>
	void QueryDistanceLeaderboards()
	{
		if(_leaderboardRange == LeaderboardRange.ALLTIME)
		{
			QueryLeaderboard("distance", _distance, ReceiveDistanceLeaderboards);
		}
		else
		{
			QueryLeaderboard("distance", _distanceWeekly, ReceiveDistanceWeeklyLeaderboards);
		}
	}

	void QueryKillLeaderboards()
	{
		if(_leaderboardRange == LeaderboardRange.ALLTIME)
		{
			QueryLeaderboard("kills", _kills, ReceiveKillLeaderboards);
		}
		else
		{
			QueryLeaderboard("kills", _killsWeekly, ReceiveKillWeeklyLeaderboards);
		}
	}

	void QueryWarpstoneLeaderboards()
	{
		if(_leaderboardRange == LeaderboardRange.ALLTIME)
		{
			QueryLeaderboard("warpstone", _warpstone, ReceiveWarpstoneLeaderboards);
		}
		else
		{
			QueryLeaderboard("warpstone", _warpstoneWeekly, ReceiveWarpstoneWeeklyLeaderboards);
		}
	}

	/// <summary>
	/// Does nothing when the player is not signed in, and in that case FormatLeaderboards shows the
	/// sign-in message. Otherwise it clears the board's flags and requests the top six public
	/// scores for the chosen time span.
	/// </summary>
	void QueryLeaderboard(string name, AchievementsAndLeaderboards.Leaderboard leaderboard, System.Action<bool> callback)
	{
		if(AchievementsAndLeaderboards.SignedInToGameServices())
		{
			string id = AchievementsAndLeaderboards.GetLeaderboardID(name);
			
			leaderboard.isDone = false;
			leaderboard.isValid = false;

			leaderboard.leaderboard = AchievementsAndLeaderboards.CreateLeaderboard(id, 1, 6);
			
			if(leaderboard.leaderboard != null)
			{
				// The tab and range are captured at request time so that a late response can be
				// matched against the current selection.
				LeaderboardRange queriedRange = _leaderboardRange;
				Leaderboards queriedType = _leaderboardType;

				LeaderboardTimeSpan timeSpan = LeaderboardTimeSpan.AllTime;
				if(_leaderboardRange == LeaderboardRange.WEEKLY)
				{
					timeSpan = LeaderboardTimeSpan.Weekly;
				}

				PlayGamesPlatform.Instance.LoadScores(
					id, 
					LeaderboardStart.TopScores, 
					6, 
					LeaderboardCollection.Public, 
					timeSpan,
					delegate(LeaderboardScoreData data) {
					
					// A response for a tab or range the player has already left is dropped, and
					// the board it would have filled stays not done.
					if(queriedType != _leaderboardType || queriedRange != _leaderboardRange)
					{
						return;
					}
					
					if(data.Valid)
					{
						int size = Mathf.Min (leaderboard.cachedScores.Length, data.Scores.Length);
						string[] userIds = new string[size];
						
						CacheLeaderboardScores(leaderboard, data.Scores, userIds);
						
						// Routes the profile lookup to the Users callback for the exact object
						// that was queried. A board that is not the plain object is treated as the
						// Weekly one.
						switch(name)
						{
						case "kills":
							if(leaderboard == _kills)
							{
								AchievementsAndLeaderboards.QueryUsersAsync(userIds, ReceiveKillUsers);
							}
							else
							{
								AchievementsAndLeaderboards.QueryUsersAsync(userIds, ReceiveKillWeeklyUsers);
							}
							break;
						case "distance":
							if(leaderboard == _distance)
							{
								AchievementsAndLeaderboards.QueryUsersAsync(userIds, ReceiveDistanceUsers);
							}
							else
							{
								AchievementsAndLeaderboards.QueryUsersAsync(userIds, ReceiveDistanceWeeklyUsers);
							}
							break;
						case "warpstone":
							if(leaderboard == _warpstone)
							{
								AchievementsAndLeaderboards.QueryUsersAsync(userIds, ReceiveWarpstoneUsers);
							}
							else
							{
								AchievementsAndLeaderboards.QueryUsersAsync(userIds, ReceiveWarpstoneWeeklyUsers);
							}
							break;
						}
					}
					else
					{
						// Invalid data goes through the Receive*Leaderboards wrapper, which marks
						// the board done and invalid.
						callback(false);
					}
				});
			}
		}
	}

	/// <summary>
	/// Marks as the player only the first slot whose stored score equals this run's value. For
	/// example, stored distances 2000, 1500, 1500 with a run of 1500 mark slot 1 only. An
	/// unrecognized name compares against 0.
	/// </summary>
	void RetrieveLocalLeaderboards(string leaderboard)
	{
		bool foundPlayerScore = false;
		int scoreCount = _localScores.Length;
		for(int i = 0; i < scoreCount; i++)
		{
			float stat = 0f;
			
			_localScores[i].score = AchievementsAndLeaderboards.GetLocalLeaderboard(leaderboard, i, out _localScores[i].name);
			
			switch(leaderboard)
			{
			case "distance":
				stat = _targetDistance;
				break;
			case "kills":
				stat = _targetKills;
				break;
			case "warpstone":
				stat = _targetWarpstone;
				break;
			}
			
			if(!foundPlayerScore && _localScores[i].score == stat)
			{
				_localScores[i].isPlayer = true;
				foundPlayerScore = true;
			}
			else
			{
				_localScores[i].isPlayer = false;
			}
		}
	}

	/// <summary>
	/// Hides the board, the status message, the separator and every rank row. StartStep reveals the
	/// rows again one at a time.
	/// </summary>
	void ClearLeaderboard()
	{
		oLeaderboard.SetActive(false);
		oNoLeaderboard.enabled = false;
		oSeparator.enabled = false;
		
		for(int i = 0; i < oRanks.Length; i++)
		{
			oRanks[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Picks the board for the current tab and range and decides between rows and a status message.
	/// When rows are shown, it fills and colours all six. Remote data is shown only when the player
	/// is signed in and the query finished valid.
	/// </summary>
	void FormatLeaderboards ()
	{
		bool isPlayerHighscore = false;
		bool showLeaderboard = false;
		int stat;
		string unitSingular, unitPlural;
		AchievementsAndLeaderboards.Score[] scores;
		AchievementsAndLeaderboards.Leaderboard currentLeaderboard = null;

		switch(_leaderboardType)
		{
		case Leaderboards.DISTANCE:
			if(_leaderboardRange == LeaderboardRange.WEEKLY)
			{
				currentLeaderboard = _distanceWeekly;
			}
			else
			{
				currentLeaderboard = _distance;
			}
			break;
		case Leaderboards.KILLS:
			if(_leaderboardRange == LeaderboardRange.WEEKLY)
			{
				currentLeaderboard = _killsWeekly;
			}
			else
			{
				currentLeaderboard = _kills;
			}
			break;
		case Leaderboards.WARPSTONE:
			if(_leaderboardRange == LeaderboardRange.WEEKLY)
			{
				currentLeaderboard = _warpstoneWeekly;
			}
			else
			{
				currentLeaderboard = _warpstone;
			}
			break;
		}

		unitSingular = currentLeaderboard.unitSingular;
		unitPlural = currentLeaderboard.unitPlural;
		scores = currentLeaderboard.cachedScores;
		stat = currentLeaderboard.playerScore;

		// Local rows keep the plain board's units and playerScore but take their entries from
		// _localScores.
		if(_leaderboardRange == LeaderboardRange.LOCAL)
		{
			DebugLog("Format local leaderboards");
			scores = _localScores;
			showLeaderboard = true;
		}
		else
		{
			DebugLog("Format remote leaderboards");

			if(!AchievementsAndLeaderboards.SignedInToGameServices())
			{
				oNoLeaderboard.text = Localization.Get("STR_NO_LEADERBOARD_GOOGLEPLAY");
			}
			else
			{
				if(!currentLeaderboard.isDone)
				{
					oNoLeaderboard.text = Localization.Get("STR_NO_LEADERBOARD_PLEASE_WAIT");
				}
				else
				{
					if(!currentLeaderboard.isValid)
					{
						oNoLeaderboard.text = Localization.Get("STR_NO_LEADERBOARD_ERROR");
					}
					else
					{
						showLeaderboard = true;
					}
				}
			}
		}
		
		oLeaderboard.gameObject.SetActive(showLeaderboard);
		oNoLeaderboard.enabled = !showLeaderboard;

		if(showLeaderboard)
		{
			Color leastColor = Utils.ColorRGB(112f, 64f, 14f, 255f);
			Color notPlayerColor = Utils.ColorRGB(109f, 26f, 6f, 255f);
			Color playerColor = Utils.ColorRGB(6f, 109f, 28f, 255f);
			Color highlightColor = Utils.ColorRGB(6f, 109f, 28f, 255f);

			oSeparator.enabled = false;
			_leaderboardSeparator = false;
			
			for(int i = 0; i < scores.Length; i++)
			{
				int rank = i + 1;
				bool isPlayer = false;
				int score = scores[i].score;
				string name = scores[i].name;
			
				// A score of -1 marks an empty slot, which shows "-" as the name and no score.
				if(score == -1)
				{
					oNames[i].text = "-";
					oRanks[i].text = rank.ToString();
					oScores[i].text = string.Empty;
				}
				else
				{
					oNames[i].text = name;
					oRanks[i].text = rank.ToString();
					oScores[i].text = Utils.FormatLargeInteger(score);
					
					// The player's row is found by its isPlayer flag first, then, for LOCAL only,
					// by the first score equal to this run's value. If neither matches by the
					// sixth row, that row is replaced with the player's own name and score, an
					// unranked "-", and the separator.
					if(scores[i].isPlayer)
					{
						isPlayer = true;
						isPlayerHighscore = true;
					}
					else if(_leaderboardRange == LeaderboardRange.LOCAL && !isPlayerHighscore && score == stat)
					{
						isPlayer = true;
						isPlayerHighscore = true;
					}
					else if(i == 5 && !isPlayerHighscore)
					{
						isPlayer = true;
						isPlayerHighscore = true;
						
						oNames[i].text = GameState.GetInstance().PlayerName;
						oRanks[i].text = "-";
						oScores[i].text = Utils.FormatLargeInteger(stat);
						
						_leaderboardSeparator = true;
					}
				}
				
				// Scores below 2, including 0 and 1, take the singular unit; all others take the
				// plural.
				if(score < 2)
				{
					oScores[i].text += unitSingular;
				}
				else
				{
					oScores[i].text += unitPlural;
				}
				
				oIcons[i].enabled = currentLeaderboard.showIcon;
				// When the currency icon is on, four spaces are appended to the score text.
				if(currentLeaderboard.showIcon)
				{
					oScores[i].text += "    ";
				}
				
				if(isPlayer)
				{
					oRanks[i].color = playerColor;
					oNames[i].color = highlightColor;
					oScores[i].color = playerColor;	
				}
				else
				{
					oRanks[i].color = notPlayerColor;
					oNames[i].color = leastColor;
					oScores[i].color = notPlayerColor;
				}
			}
		}
	}
	
	/// <summary>
	/// Exactly one type tab is checked, the one matching _leaderboardType.
	/// </summary>
	void UpdateButtonsForLeaderboardType()
	{
		switch(_leaderboardType)
		{
		case Leaderboards.DISTANCE:
			oDistanceCheck.Check();
			oKillCheck.Uncheck();
			oWarpstoneCheck.Uncheck();
			break;
		case Leaderboards.KILLS:
			oDistanceCheck.Uncheck();
			oKillCheck.Check();
			oWarpstoneCheck.Uncheck();
			break;
		case Leaderboards.WARPSTONE:
			oDistanceCheck.Uncheck();
			oKillCheck.Uncheck();
			oWarpstoneCheck.Check();
			break;
		}
	}

	/// <summary>
	/// Exactly one range button is checked, the one matching _leaderboardRange.
	/// </summary>
	void UpdateButtonsForLeaderboardRange()
	{
		switch(_leaderboardRange)
		{
		case LeaderboardRange.LOCAL:
			oLocal.Check();
			oWeekly.Uncheck();
			oWorldwide.Uncheck();
			break;
		case LeaderboardRange.WEEKLY:
			oLocal.Uncheck();
			oWeekly.Check();
			oWorldwide.Uncheck();
			break;
		case LeaderboardRange.ALLTIME:
			oLocal.Uncheck();
			oWeekly.Uncheck();
			oWorldwide.Check();
			break;
		}
	}

	/// <summary>
	/// Submitting a score settles both the all-time and the Weekly board for that stat, and their
	/// validity follows success. WAIT_FOR_SCORE_REFRESH polls the all-time flag set here. The Kills
	/// and Warpstone callbacks work the same way.
	/// </summary>
	void RefreshDistanceCallback(bool success)
	{
		DebugLog("RefreshDistanceCallback " + success);
		_distance.isDone = true;
		_distance.isValid = success;
		_distanceWeekly.isDone = true;
		_distanceWeekly.isValid = success;
	}

	void RefreshKillsCallback(bool success)
	{
		DebugLog("RefreshKillsCallback " + success);
		_kills.isDone = true;
		_kills.isValid = success;
		_killsWeekly.isDone = true;
		_killsWeekly.isValid = success;
	}
	
	void RefreshWarpstoneCallback(bool success)
	{
		DebugLog("RefreshWarpstoneCallback " + success);
		_warpstone.isDone = true;
		_warpstone.isValid = success;
		_warpstoneWeekly.isDone = true;
		_warpstoneWeekly.isValid = success;
	}

	/// <summary>
	/// Has an empty body, so every DebugLog call in this class does nothing.
	/// </summary>
	void DebugLog(string message)
	{
	}
}
