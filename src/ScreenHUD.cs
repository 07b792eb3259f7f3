/*
 * Draws the in-run heads-up display and keeps it in step with the Player singleton. Each Update
 * pulls score, fever, energy, wheel speed, currency and distance from the player or game logic and
 * pushes them into NGUI widgets. Start creates a fixed pool of floating score bubbles,
 * SetScoreBubble hands them out, and Update keeps each busy bubble over its world target. Several
 * fields remember the last value seen, so an animation, damage flash or tutorial check fires only
 * on a change. The tip counter steps the basic and fever tutorials forward by distance travelled,
 * while the Register methods tick their checkmarks.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class ScreenHUD : ScreenBase
{
	public UISprite oMeter;
	public UITweener oFeverTween;
	public UILabel oLevel;
	public UILabel oDistance;
	public UILabel oDistanceLabel;
    public UILabel oScore;
    public UILabel oScoreLabel;
    public UITweener oScoreAnim;
	public UILabel oCurrency;
	public UISprite oCurrencyIcon;
	public UITweener oCurrencyAnim;
	public UILabel oInfo;
	public UIWidget oInfoBox;
    public UILabel oMission;
    public Checkmark oMissionCheckmark;
    public UIWidget oMissionBox;
    public UIWidget[] oDamageRing;
    public UIWidget[] oFeverRing;
    public UISprite oWheel;

    public UILabel oTutorialTop;
    public UILabel oTutorialBottom;
    public Checkmark oTutorialCheckTop;
    public Checkmark oTutorialCheckBottom;

    public Rat Rat1;
    public Rat Rat2;
    public Rat Rat3;
    public int NumberPointBubbles;
    public GameObject PointBubble;
    /// <summary>
    /// Pool of bubbles built once in Start. A bubble counts as free while its UITweener is
    /// disabled, and that is the only test SetScoreBubble uses to pick one.
    /// </summary>
    private PointBubbleMap[] Points;

    public float DamageDuration = 3;
	public float FullDamageAlpha = 0.5f;

    /// <summary>
    /// Strength of the damage flash. UpdateEnergy sets it to 1 on a hit and lowers it to 0 over
    /// DamageDuration seconds.
    /// </summary>
    private float _damageAlpha;
	/// <summary>
	/// Last values seen by the Update helpers, so each helper reacts only when the value changes;
	/// Reset seeds them.
	/// </summary>
	private float _previousEnergy;
	private int _previousCurrency;
    private int _previousScore;

    private const float MissionBoxDuration = 3f;
    /// <summary>
    /// Time.time after which UpdateMissionBanner hides the mission box; ShowMissionBanner sets it
    /// MissionBoxDuration seconds ahead.
    /// </summary>
    private float _missionTime;

    /// <summary>
    /// Step of the HUD tutorial. UpdateTutorial advances it, and the Register methods read it to
    /// decide which checkmark a jump, kill or pickup may tick.
    /// </summary>
    private int tip;

    /// <summary>
    /// Pairs a pooled bubble with the world object it follows. Target is only overwritten by the
    /// next SetScoreBubble that takes this slot, never cleared.
    /// </summary>
    private class PointBubbleMap
    {
        public GameObject PointBubble;
        public GameObject Target;
        public PointBubbleMap()
        {
        }
    }

	private enum State
	{
        ACTIVE,
        DEAD,
		RESTARTING
	}

	protected override void Start()
	{
		base.Start();
        // The pool is built before Reset and before the first Update, which walks Points on every
        // frame and would fail on a null array.
        Points = new PointBubbleMap[NumberPointBubbles];
        for (int i = 0; i < NumberPointBubbles; ++i)
        {
            Points[i] = new PointBubbleMap();
            Points[i].PointBubble = GameObject.Instantiate(PointBubble);
            Points[i].PointBubble.transform.parent = UIController.GetInstance().RootPanel.transform;
            // Setting transform.parent keeps the world scale, so the local scale is put back to
            // one under the root panel.
            Points[i].PointBubble.transform.localScale = Vector3.one;
            UITweener tweener = Points[i].PointBubble.GetComponent<UITweener>();
            // Starting disabled marks every bubble as free for SetScoreBubble.
            tweener.enabled = false;
        }
		Reset();
        // Bold-flagged languages get a bold font on these labels, taken from the same table the
        // language screen uses.
        FontStyle style = ScreenLanguage.LanguageFontStyle(Localization.language);
        oDistanceLabel.fontStyle = style;
        oScoreLabel.fontStyle = style;
        oMission.fontStyle = style;
    }

    protected override void OnDestroy()
    {
        for (int i = 0; i < Points.Length; ++i)
        {
            // The bubbles hang under the UI root panel rather than under this screen, so
            // destroying the screen does not remove them and they are destroyed here.
            UnityEngine.Object.Destroy(Points[i].PointBubble);
            Points[i].PointBubble = null;
            Points[i] = null;
        }
        Points = null;
        base.OnDestroy();
    }

	public void Reset()
	{
        // Energy starts at full, so any first reading below 1 counts as damage. Score starts at 0,
        // so the first point scored animates.
        _previousEnergy = 1f;
		_previousCurrency = GameState.GetInstance().Currency;
        _previousScore = 0;
		oInfoBox.gameObject.SetActive(false);
        oMissionBox.gameObject.SetActive(false);
        for (int i = 0; i < oFeverRing.Length; ++i)
        {
            oFeverRing[i].gameObject.SetActive(false);
        }
	}

	private void Update()
	{
		// Every helper below reads the player, so the whole HUD stays frozen until one exists.
		if (Player.GetInstance() == null)
        {
            return;
        }

        UpdateScore();
		UpdateFever();
		UpdateEnergy();
		UpdateWheel();
		UpdateCurrency();
		UpdateDistance();
        UpdateMissionBanner();
        UpdateTutorial();
        // Busy bubbles are moved each frame to the target's current screen position, so a bubble
        // tracks a moving target for as long as its tween runs.
        for (int i = 0; i < Points.Length; ++i)
        {
            UITweener tweener = Points[i].PointBubble.GetComponent<UITweener>();
            if (Points[i].Target != null && tweener.enabled)
            {
                Vector3 screenPosition = UIController.GetInstance().TransformGameWorldPositionToUIScreenPosition(Points[i].Target.transform.position, true);
                Points[i].PointBubble.transform.position = screenPosition;
            }
        }
	}

	private void ActionRestart()
	{
	    // Input is cut so no further press lands during the fade; FinishAnimatingIn turns it back
	    // on.
	    InputManager.DisableInputs();
	    TransitionForward("restart");
    }

	private void ActionPause()
	{
		ActionBack();
	}

	public override void ActionBack()
	{
	    // Back works as a toggle: while paused it resumes and steps back, otherwise it opens the
	    // pause screen.
	    if (UIController.GetInstance().InPause())
	    {
            OnResume();
            TransitionBackward();
	    }
	    else
	    {
            TransitionForward("pause" );
	    }
	}

	public void OnResume()
    {
	    switch (UICamera.currentScheme)
	    {
	        case UICamera.ControlScheme.Controller:
	        {
	        }
	            break;
	    }
    }

	public void StartLoading()
	{
	    TransitionForward(_whereTo);
	}

	protected override void StartAnimatingIn()
	{
		// The HUD has no entry animation, so entering completes at once and input is re-enabled.
		FinishAnimatingIn();
	}

	protected override void FinishAnimatingIn()
	{
	    InputManager.EnableInputs();
    }

	protected override void StartAnimatingOut()
	{
		if (_forward)
		{
			// Only a restart stops the music and fades to black, with FinishAnimatingOut as the
			// fade's callback; every other exit finishes immediately.
			if (_whereTo == "restart")
			{
				SoundManager.StopMusic();
				UIController.GetInstance().FadeToBlack(FinishAnimatingOut, false);
			}
			else
			{
				FinishAnimatingOut();
			}
		}
		else
		{
			FinishAnimatingOut();
		}
	}

	protected override void FinishAnimatingOut()
	{
		if (_forward)
		{
			UIController.GetInstance().MoveForward(_whereTo);
		}
		else
		{
			UIController.GetInstance().MoveBackward();
		}
	}

    private void UpdateScore()
    {
        // Only a rise in score plays the pulse and counts as a kill for the tutorial; the text is
        // rewritten every frame regardless.
        int score = Player.GetInstance().Score;
        if (score > _previousScore)
        {
            oScoreAnim.ResetToBeginning();
            oScoreAnim.PlayForward();
            _previousScore = score;
            RegisterKill();
        }
        oScore.text = Utils.FormatLargeInteger(score);
    }

    public void SetScoreBubble(GameObject target, int score)
    {
        // Takes the first free bubble. If all NumberPointBubbles are busy, the request is dropped.
        for (int i = 0; i < Points.Length; ++i)
        {
            UITweener tweener = Points[i].PointBubble.GetComponent<UITweener>();
            if (tweener.enabled == false)
            {
                Points[i].Target = target;
                // Placed at once so the bubble does not show for a frame at its old position
                // before Update moves it.
                Vector3 screenPosition = UIController.GetInstance().TransformGameWorldPositionToUIScreenPosition(target.transform.position, true);
                Points[i].PointBubble.transform.position = screenPosition;
                // A score of 0 or less shows an empty label, so the bubble still animates without
                // a number.
                if (score > 0)
                {
                    Points[i].PointBubble.GetComponent<UILabel>().text = score.ToString();
                }
                else
                {
                    Points[i].PointBubble.GetComponent<UILabel>().text = String.Empty;
                }
                // Rewinding before enabling restarts the tween from its first frame, even for a
                // bubble used before.
                tweener.ResetToBeginning();
                tweener.enabled = true;
                tweener.PlayForward();
                break;
            }
        }
    }

	private void UpdateEnergy()
	{
		float energy = Player.GetInstance().Energy;

        Rat1.SetHealth(energy);
        Rat2.SetHealth(energy);
        Rat3.SetHealth(energy);

		// _previousEnergy only moves down, so a flash starts only when energy falls below the
		// lowest value seen since Reset.
		if (energy < _previousEnergy)
		{
			_previousEnergy = energy;
            _damageAlpha = 1.0f;
		}

        for (int i = 0; i < oDamageRing.Length; ++i)
        {
		    // The cap holds the rings at FullDamageAlpha for the first part of the decay. With the
		    // defaults 3 and 0.5, alpha falls by 1/3 per second: the rings stay at 0.5 for 1.5
		    // seconds, then fade to 0 over the next 1.5.
		    oDamageRing[i].alpha = Mathf.Min(_damageAlpha, FullDamageAlpha);
        }
        _damageAlpha -= Time.deltaTime / DamageDuration;
        if (_damageAlpha < 0.0f)
        {
            _damageAlpha = 0.0f;
        }
	}

    private void UpdateWheel()
    {
        // Degrees subtracted from z this frame. At 60 fps a BigWheelRPM of 2 gives 2 × 60 × 1/60 =
        // 2 degrees per frame, 120 per second.
        float rpm = Player.GetInstance().BigWheelRPM() * 60 * Time.deltaTime; // 1 rev per second is 1 rev per 60 frames
        Vector3 euler = oWheel.transform.rotation.eulerAngles;
        euler.z -= rpm;
        oWheel.transform.rotation = Quaternion.Euler(euler);
    }

	public void SetCurrencyIcon(string icon)
	{
		oCurrencyIcon.spriteName = icon;
	}

	public string GetCurrencyIcon()
	{
		return oCurrencyIcon.spriteName;
	}

	private void UpdateCurrency()
	{
		// Any change, gain or spend, plays the pulse and is reported to the tutorial as a pickup.
		int currency = GameLogic.GetInstance().GetCurrency();
		if (currency != _previousCurrency)
		{
			oCurrencyAnim.ResetToBeginning();
			oCurrencyAnim.PlayForward();
			_previousCurrency = currency;
			RegisterCurrency();
		}
		oCurrency.text = Utils.FormatLargeInteger(currency);
	}

	private void UpdateDistance()
	{
		// Distance is the player's world x position, truncated for display.
		float distance = Player.GetInstance().transform.position.x;
		oDistance.text = Utils.FormatLargeInteger((int)distance);
		// Past 499, a marker shows for the first 50 units after each multiple of 500. Example: x =
		// 1023 leaves remainder 23, so the box shows 1000, while x = 1060 leaves 60 and hides it.
		// Below 500 the box is left as Reset set it.
		if (distance > 499)
        {
            int wholeDistance = (int)distance;
            int remainder = wholeDistance % 500;
            if (remainder < 50)
            {
    			oInfo.text = Utils.FormatDistance(wholeDistance - remainder, false, true);
                oInfoBox.gameObject.SetActive(true);
            }
            else
            {
                oInfoBox.gameObject.SetActive(false);
            }
		}
	}

	private void UpdateFever()
	{
		float fever = Player.GetInstance().Fever;
		int feverLevel = Player.GetInstance().FeverLevel;
		bool inFever = Player.GetInstance().IsFever;

		// The fever tween's enabled flag doubles as last frame's fever state, so entry and exit
		// are each handled on one frame only.
		bool wasInFever = oFeverTween.enabled;

		oMeter.fillAmount = fever;
		oLevel.text = feverLevel.ToString();

		if (wasInFever && !inFever)
		{
            oFeverTween.ResetToBeginning();
            oFeverTween.enabled = false;
            oFeverTween.ResetToBeginning();
            for (int i = 0; i < oFeverRing.Length; ++i)
            {
                oFeverRing[i].gameObject.SetActive(false);
            }
            // The fever sound plays on both exit and entry, but not within the first 50 units of
            // x.
            if (Player.GetInstance().transform.position.x > 50)
            {
    			SoundManager.PlaySfxById(SoundEffects.Sfx.FEVER);
            }
		}

		if (inFever && !wasInFever)
		{
			oFeverTween.enabled = true;
			oFeverTween.PlayForward();
			for (int i = 0; i < oFeverRing.Length; ++i)
            {
                oFeverRing[i].gameObject.SetActive(true);
            }
            if (Player.GetInstance().transform.position.x > 50)
            {
    			SoundManager.PlaySfxById(SoundEffects.Sfx.FEVER);
            }
		}
	}

    public void ShowMissionBanner(int missionId, bool done, float completion, bool includeProgress)
    {
        // Mission text is formatted for the last region played.
        oMission.text = MissionManager.GetInstance().FormatMissionText(missionId, GameState.GetInstance().LastRegionPlayed, includeProgress, true);
        // A finished mission shows a full check. An unfinished one with progress fills the check
        // to completion clamped to 0.05..1, so 0 still shows 0.05 and 1.3 shows 1. Without
        // progress it shows a cross.
        if (done)
        {
            oMissionCheckmark.Check();
            oMissionCheckmark.Fill(1.0f);
        }
        else
        {
            if (includeProgress)
            {
                oMissionCheckmark.Check();
                oMissionCheckmark.Fill(Mathf.Clamp(completion, 0.05f, 1.0f));
            }
            else
            {
                oMissionCheckmark.Cross();
            }
        }
        oMissionBox.gameObject.SetActive(true);
        // Each call restarts the window, so back-to-back banners keep the box up.
        _missionTime = Time.time + MissionBoxDuration;
    }

    private void UpdateMissionBanner()
    {
        if (Time.time > _missionTime)
        {
            oMissionBox.gameObject.SetActive(false);
        }
    }

    private void UpdateTutorial()
    {
        // Basic tips step tip from 0 to 4 by x: hidden up to 100, jump tips until past 300,
        // nothing until past 400, pickup and smash tips until past 600. The else-if chain allows
        // at most one step per frame.
        if (TutorialManager.GetInstance().ShouldShowBasicHudTips())
        {
            float distance = Player.GetInstance().transform.position.x;
            if ((tip == 0) && (distance <= 100))
            {
                oTutorialTop.gameObject.SetActive(false);
                oTutorialBottom.gameObject.SetActive(false);
            }
            else if ((tip == 0) && (distance > 100))
            {
                oTutorialTop.text = Localization.Get("STR_TIP_TAP_TO_JUMP_TOP");
                oTutorialBottom.text = Localization.Get("STR_TIP_TAP_TO_JUMP_BOTTOM");
				oTutorialTop.gameObject.SetActive(true);
                oTutorialBottom.gameObject.SetActive(true);
                oTutorialCheckTop.Cross();
                oTutorialCheckBottom.Cross();
                ++tip;
            }
            else if ((tip == 1) && (distance > 300))
            {
                oTutorialTop.gameObject.SetActive(false);
                oTutorialBottom.gameObject.SetActive(false);
                ++tip;
            }
            else if ((tip == 2) && (distance > 400))
            {
                oTutorialTop.text = Localization.Get("STR_TIP_COLLECT_CURRENCY");
                oTutorialBottom.text = Localization.Get("STR_TIP_SMASH_CLANRATS");
				oTutorialTop.gameObject.SetActive(true);
                oTutorialBottom.gameObject.SetActive(true);
                oTutorialCheckTop.Cross();
                oTutorialCheckBottom.Cross();
                ++tip;
            }
            else if ((tip == 3) && (distance > 600))
            {
                oTutorialTop.gameObject.SetActive(false);
                oTutorialBottom.gameObject.SetActive(false);
                ++tip;
            }
        }
        else if (TutorialManager.GetInstance().ShouldShowFeverHudTips())
        {
            float distance = Player.GetInstance().transform.position.x;
            if ((tip == 0) && (distance <= 100))
            {
                // Until x passes 100, fever is topped up to at least 0.98 each frame, so the meter
                // is nearly full when the fever tip appears.
                if (Player.GetInstance().Fever < 0.98f)
                {
                    Player.GetInstance().OverrideFever(0.98f);
                }
                oTutorialTop.gameObject.SetActive(false);
                oTutorialBottom.gameObject.SetActive(false);
            }
            else if ((tip == 0) && (distance > 100))
            {
                oTutorialTop.text = Localization.Get("STR_TIP_ACTIVATE_FEVER");
                oTutorialTop.gameObject.SetActive(true);
                oTutorialCheckTop.Cross();
                ++tip;
            }
            else if ((tip == 1) && (distance > 350))
            {
                oTutorialTop.gameObject.SetActive(false);
                ++tip;
            }
        }
        else
        {
            // With neither tutorial active, both tip labels are hidden every frame.
            oTutorialTop.gameObject.SetActive(false);
            oTutorialBottom.gameObject.SetActive(false);
        }
    }

    public void RegisterJump()
    {
        // A jump ticks the top check and a double jump the bottom one, only while the jump tips
        // are up (tip 1, x under 300).
        if (TutorialManager.GetInstance().ShouldShowBasicHudTips())
        {
            var distance = Player.GetInstance().transform.position.x;
            if ((tip == 1) && (distance < 300))
            {
                oTutorialCheckTop.Check();
            }
        }
    }

    public void RegisterDoubleJump()
    {
        if (TutorialManager.GetInstance().ShouldShowBasicHudTips())
        {
            var distance = Player.GetInstance().transform.position.x;
            if ((tip == 1) && (distance < 300))
            {
                oTutorialCheckBottom.Check();
            }
        }
    }

	public void RegisterKill()
	{
        // A kill ticks the smash check during tip 3 of the basic tips, or the fever check during
        // tip 1 of the fever tips. UpdateScore calls this on every score rise.
        if (TutorialManager.GetInstance().ShouldShowBasicHudTips())
        {
            var distance = Player.GetInstance().transform.position.x;
            if ((tip == 3) && (distance < 600))
            {
                oTutorialCheckBottom.Check();
            }
        }
        else if (TutorialManager.GetInstance().ShouldShowFeverHudTips())
        {
            if (tip == 1)
            {
                oTutorialCheckTop.Check();
            }
        }
	}

    public void RegisterCurrency()
    {
        // A pickup ticks the top check while the currency tip is shown (tip 3, x under 600).
        if (TutorialManager.GetInstance().ShouldShowBasicHudTips())
        {
            var distance = Player.GetInstance().transform.position.x;
            if ((tip == 3) && (distance < 600))
            {
                oTutorialCheckTop.Check();
            }
        }
    }
}
