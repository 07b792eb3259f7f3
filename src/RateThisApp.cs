using UnityEngine;

public class RateThisApp : MonoBehaviour {

	// References to UI elements
	public UILabel oTitle;
	public UILabel oText;

	// Use this for initialization
	void Start ()
	{
		// Play a sound
		SoundManager.PlaySfxById(SoundEffects.Sfx.POPUP_OPEN);

		// Avoid timing issues
		InputManager.backPressedEvent += ActionLater;

		// Update the language of the text
		FontStyle style = ScreenLanguage.LanguageFontStyle(Localization.language);
		oTitle.fontStyle = style; 
		oText.fontStyle = style; 
	}

	public void ActionRate ()
	{
		RateThisAppManager.RateThisApp();
	}

	public void ActionLater()
	{
		RateThisAppManager.RemindLater(true);
	}

	void OnDestroy()
	{
		// Play an close sound
		SoundManager.PlaySfxById(SoundEffects.Sfx.POPUP_CLOSE);

		// Sometimes the backbutton may give back, handle that
		InputManager.backPressedEvent -= ActionLater;
	}
}
