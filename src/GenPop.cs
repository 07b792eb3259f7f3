/*
 * Generic confirmation popup: SetPopup fills in localized title, message and button labels and
 * chooses one- or two-button mode. It also sets which button starts hovered, and SetCallback
 * supplies the handler for the answer. ActionYes, ActionNo and the back input all lead to Action,
 * which unloads the popup and passes the answer to the callback. Start subscribes to the back
 * event and OnDestroy unsubscribes.
 */
using UnityEngine;

public class GenPop : MonoBehaviour
{
	public UISprite Yes;
	public UISprite No;
    public UILabel Message;
	public UILabel Title;
	public UISprite TitleBar;

	public enum Type
	{
		GREEN,
		RED
	}

	public delegate void GenPopCallback(bool value);
	private GenPopCallback Callback;

    /// <summary>
    /// The button count decides what ActionNo reports and which action the back input takes.
    /// </summary>
    private int _numButtons = 2;

    private void Start()
    {
        InputManager.backPressedEvent += ActionBack;

		FontStyle style = ScreenLanguage.LanguageFontStyle(Localization.language);
		Title.fontStyle = style;
		Message.fontStyle = style;
    }

	public void SetPopup (string title, string message, string yes, string no, Type type, bool addPraise)
	{
		Title.text = Localization.Get(title);
		if (addPraise)
		{
			// The localized message must contain a format slot that receives the random praise.
			Message.text = string.Format(Localization.Get(message), GetRandomPraise());
		}
		else
		{
	        Message.text = Localization.Get(message);
		}
        ButtonPopup button = Yes.GetComponent<ButtonPopup>();
        button.SetLabel(Localization.Get(yes));
        // Yes is hovered first; in two-button mode with a controller, the code below moves the
        // hover to No.
        UICamera.hoveredObject = Yes.gameObject;

        if (no != null)
        {
            // A second option makes this a two button popup
            button = No.GetComponent<ButtonPopup>();
			button.SetLabel(Localization.Get(no));

            _numButtons = 2;

            // Controller should select the default to be the distant 'big button'
            if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
            {
                UICamera.hoveredObject = No.gameObject;
            }
        }
        else
        {
            // In one-button mode Yes is hidden and the No button carries the yes label instead.
            Yes.gameObject.SetActive(false);

            button = No.GetComponent<ButtonPopup>();
            button.SetLabel(Localization.Get(yes));

            _numButtons = 1;

            // Controller should select the default to be the distant 'big button'
            if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
            {
                UICamera.hoveredObject = No.gameObject;
            }
        }

        SoundManager.PlaySfxById(SoundEffects.Sfx.POPUP_OPEN);
    }

	public void SetCallback(GenPopCallback function)
	{
		Callback = function;
	}

	private void ClearCallback()
	{
		Callback = null;
	}

	private void ActionYes()
	{
		Action(true);
	}

	private void ActionNo()
	{
		// With one button ActionNo reports true, because the only visible button means yes; with
		// two it reports false.
		Action(_numButtons == 1);
	}

	private void Action(bool yes)
	{
        // The popup is unloaded before the callback runs, and the callback is cleared afterwards,
        // so a set callback is invoked at most once.
        UIController.GetInstance().UnloadPopup();
		if (Callback != null)
		{
			Callback(yes);
            ClearCallback();
		}
	}

    private void ActionBack()
    {
        if(_numButtons > 1)
        {
            // Two button popup assumes the right button is the "cancel" or back like
            ActionNo();
        }
        else
        {
            // Only one button so that must mean ok, confirmation, or yes
            ActionYes();
        }
    }

    void OnDestroy()
    {
        SoundManager.PlaySfxById(SoundEffects.Sfx.POPUP_CLOSE);

        // The subscription is removed so that the back event no longer calls into this destroyed
        // popup.
        InputManager.backPressedEvent -= ActionBack;
    }

	// Returns the praise
	private string GetRandomPraise()
	{
		if (GameState.GetInstance() != null)
		{
			// The integer overload gives 0 to 9, and "D2" pads it, so 7 produces the key
			// STR_POPUP_PRAISE_07, whose text receives the player name.
			int i = UnityEngine.Random.Range(0, 10);
			string default_praise = Localization.Get ("STR_POPUP_PRAISE_" + i.ToString("D2"));
			return string.Format(default_praise, GameState.GetInstance().PlayerName);
		}
		return Localization.Get ("STR_POPUP_PRAISE_00");
	}
}
