/*
 * Popup that plays open and close sounds. On OK it adds 1000 currency, sets the matching GameState
 * flag and asks UIController to unload it.
 */
using UnityEngine;

public class SonyBonus : MonoBehaviour
{
	public UILabel oText;

	public const int currencyBonus = 1000;

	private void Start()
	{
		SoundManager.PlaySfxById(SoundEffects.Sfx.POPUP_OPEN);
		FontStyle fontStyle = ScreenLanguage.LanguageFontStyle(Localization.language);
		oText.fontStyle = fontStyle;
	}

	public void ActionOK()
	{
		GameState instance = GameState.GetInstance();
		instance.AddCurrency(currencyBonus);
		instance.SonyBonus = true;
		UIController.GetInstance().UnloadSonyBonus();
	}

	private void OnDestroy()
	{
		SoundManager.PlaySfxById(SoundEffects.Sfx.POPUP_CLOSE);
	}
}
