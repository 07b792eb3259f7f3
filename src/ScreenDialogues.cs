using System;
using System.Collections.Generic;
using UnityEngine;

public class ScreenDialogues : MonoBehaviour
{
	[Tooltip ("Dialogue line.")]
	public UILabel oText;

	[Tooltip ("Parchment frame.")]
	public UISprite oFrame;

	[Tooltip ("Warlord portrait.")]
	public UITexture oPortrait;

	[Tooltip ("The name of the warlord.")]
	public UILabel oName;

	[Tooltip ("The frame with the name of the warlord.")]
	public UISprite oNameBar;

	[Tooltip ("The button to advance the dialogue.")]
	public ButtonPopup oNext;

	[Tooltip ("Screen scrim.")]
	public UISprite oScrim;

	bool _autoKill;

	string _warlord;
	int _arc;
	int _step;
	Dictionary <string, Campaign.CampaignInfo> _stories;
	Action _callback;

	// Use this for initialization
	void Start ()
	{
		// Avoid timing issues
		InputManager.backPressedEvent += ActionNext;
	}

	void OnDestroy ()
	{
		// Advance the story
		GameState.GetInstance().AdvanceStory(_warlord);

		// Play an close sound
		SoundManager.PlaySfxById(SoundEffects.Sfx.POPUP_CLOSE);

		// Sometimes the backbutton may give back, handle that
		InputManager.backPressedEvent -= ActionNext;

		// Guide us to the starting phase
		TutorialManager.GetInstance().ExitDialogue();

		// Call back
		if (_callback!=null) {
			_callback ();
			_callback = null;
		}
	}

	void Update ()
	{
		// Close when there is nothing to show
		if(_autoKill)
		{
			UIController.GetInstance ().UnloadDialogue ();
		}
	}

	public string FormatLine (string warlord, int arc, int step)
	{
		return warlord.ToUpper () + "_" + arc.ToString ("D3") + "_" + step.ToString ("D2");
	}

	public string FormatOneLiner (string warlord, int index)
	{
		return "STR_ONELINER_" + warlord.ToUpper () + "_" + index.ToString ("D2");
	}

	public void SetStoryLine (string warlord)
	{
		// When we have nothing to do, just go directly to the game
		_autoKill = true;

		_warlord = warlord;

		// Parse dialogue
		Campaign campaign = Campaign.Load ();
		_stories = campaign.List;

		// Find where we are in the story
		_arc = GameState.GetInstance ().GetStoryProgress (_warlord);

		// Play the first line first
		PlayLine (0);
	}

	void PlayLine (int step)
	{
		// Play step
		_step = step;

		// Check if the STR exists
		string key = FormatLine (_warlord, _arc, _step);
		string portrait = null;
		string dialogue = null;
		string description = null;

		// Load the line if it exists
		if(_stories.ContainsKey(key))
		{
			Campaign.CampaignInfo info = _stories [key];
			if (info != null)
			{
				Warlords.WarlordInfo charInfo = MapManager.GetInstance ().GetWarlordInfo (info.Portrait);
				portrait = charInfo.Portrait;
				dialogue = info.Dialogue;
				description = charInfo.Description;
			}
		}

		// Check if we need to play a one liner start (as of now only the first step has STR, so the second it should be a one liner)
		if (dialogue == null && (_step == 0)) {
			Warlords.WarlordInfo charInfo = MapManager.GetInstance ().GetWarlordInfo (_warlord);
			int line = UnityEngine.Random.Range (0, charInfo.OneLiners);
			string onelinerKeys = FormatOneLiner(_warlord, line);
			if (Localization.Exists (onelinerKeys)) {
				dialogue = Localization.Get (onelinerKeys);
			}
			else {
				onelinerKeys = FormatOneLiner (_warlord, 0);
				dialogue = Localization.Get (onelinerKeys);
			}
			portrait = charInfo.Portrait;
			description = charInfo.Description;
		}

		// Play line if we could find one
		if (dialogue != null)
		{
			// Prepare for less
			_autoKill = false;

			// Set dialogue
			oPortrait.mainTexture = Resources.Load<Texture>("UI/Textures/" + Device.Resolution + "/" + portrait);
			oText.text = String.Format (Localization.Get (dialogue), GameState.GetInstance().PlayerName);
			if (description == "STR_WARLORD_PLAYER") {
				oName.text = GameState.GetInstance ().PlayerName;
			} else {
				oName.text = Localization.Get (description);
			}

			// Animations
			if (_step == 0) {
				ResetAllAnimations ();
				InStep1 ();
			} else {
				ResetTweens (oText.gameObject);
				InStep3 ();
			}
		}
		else
		{
			// We have nothing to say, play directly
			_autoKill = true;
		}
	}

	public void SetCallback(Action callback)
	{
		_callback = callback;
	}

	public void ActionNext()
	{
		PlayLine (_step + 1);
	}

	void ResetAllAnimations ()
	{
		ResetTweens(oText.gameObject);
		ResetTweens(oFrame.gameObject);
		ResetTweens(oPortrait.gameObject);
		ResetTweens(oNameBar.gameObject);
		ResetTweens(oNext.gameObject);
	}

	void ResetTweens (GameObject root)
	{
		// Get all tweeners from our parent
		UITweener[] tweeners = root.GetComponents<UITweener>();
		for (int i = 0; i < tweeners.Length; i++)
		{
			// Reset tweener
			tweeners[i].ResetToBeginning();
			tweeners[i].enabled = false;
		}
	}

	void PlayTweens (GameObject root, int group)
	{
		// Get all tweeners from our parent
		UITweener[] tweeners = root.GetComponents<UITweener>();
		for (int i = 0; i < tweeners.Length; i++)
		{
			if(tweeners[i].tweenGroup==group)
			{
				// Start animation
				tweeners[i].ResetToBeginning();
				tweeners[i].enabled = true;
				tweeners[i].PlayForward();
			}
		}
	}

	#region Animation Steps
	public delegate void DialogueCallback();

	public void FinishAnimatingIn ()
	{
		InputManager.EnableInputs();
	}

	public void InStep1()
	{
		PlayTweens(oFrame.gameObject, 0);
		SoundManager.PlaySfxById(SoundEffects.Sfx.POPUP_OPEN);
	}

	public void InStep2()
	{
		PlayTweens(oPortrait.gameObject, 0);
		PlayTweens(oNameBar.gameObject, 0);
	}

	public void InStep3()
	{
		PlayTweens(oText.gameObject, 0);
		PlayTweens(oPortrait.gameObject, 1);
	}

	public void InStep4()
	{
		// Hide the button when its just a new line of text for the same arc
		if (_step == 0)
		{
			PlayTweens(oNext.gameObject, 0);
		}
	}

	#endregion
}
