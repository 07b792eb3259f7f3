/*
 * Runs the options screen. Its buttons toggle sound and music, open the language, credits and
 * player-name entry, show achievements or sign in, and confirm rating, reset and purchase restore
 * through popups whose callbacks do the work. Start subscribes to UICamera select and hover events
 * to track the last navigable widget, and picks the first hovered button from the screen the UI
 * came from; OnDestroy removes both handlers. Update polls the on-screen keyboard and stores the
 * name once it is confirmed.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class ScreenOptions : ScreenBase
{
    public ButtonPopup oMusic;
    public ButtonPopup oAudio;
    public ButtonPopup oLanguage;
    public ButtonPopup oPlayerName;
    public ButtonPopup oReset;
    public ButtonPopup oCredits;
    public ButtonPopup oGameServices;
    public ButtonPopup oRateGame;
    public ButtonPopup oRestoreIAP;
    public UILabel oServicesLabel = null;
    public UISprite oServicesIcon = null;
    public Checkmark oAudioCheckmark = null;
    public Checkmark oMusicCheckmark = null;

    /// <summary>
    /// Last widget with a UIKeyNavigation that was selected or hovered; Start sets it from the
    /// previous UI state.
    /// </summary>
    private GameObject _lastSelected = null;

    protected override void Start()
    {
        UICamera.onSelect += OnSelectionChanged;
        UICamera.onHover += OnHover;

        SetGameServices();

        RefreshAudioLabel();
        RefreshMusicLabel();

        // Returning from language or credits hovers that button again; any other entry starts on
        // music.
        switch (UIController.GetInstance().lastState)
        {
            case UIController.State.InLanguage:
                _lastSelected = oLanguage.gameObject;
                break;
            case UIController.State.InCredits:
                _lastSelected = oCredits.gameObject;
                break;
            default:
                _lastSelected = oMusic.gameObject;
            break;
        }
        // Hover is only set for controller input.
        if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
        {
            UICamera.hoveredObject = _lastSelected;
        }

        RefreshTutorial();

        base.Start();
    }

    private void Update()
    {
        if (Keyboard.ProcessKeyboard(16)) // Done
        {
            GameState.GetInstance().PlayerName = Keyboard.GetText();
            Keyboard.CloseKeyboard();
        }
    }

    public override void ActionBack()
    {
        base.ActionBack();
    }

    private void ActionRateGame()
    {
        UIController.GetInstance().LoadPopup("STR_RATE_GAME", "STR_ARE_YOU_SURE_RATE_GAME", "STR_YES", "STR_NO", GenPop.Type.RED, DoRateGame, true);
    }

    private void ActionCredits()
    {
        TransitionForward("credits");
    }

    private void ActionResetGame()
    {
        UIController.GetInstance().LoadPopup("STR_RESET_GAME", "STR_ARE_YOU_SURE_RESET_GAME", "STR_YES", "STR_NO", GenPop.Type.RED, DoResetGame, true);
    }

    private void ActionRestorePurchases()
    {
        UIController.GetInstance().LoadPopup("STR_RESTORE_PURCHASES", "STR_ARE_YOU_SURE_RESTORE_PURCHASES", "STR_YES", "STR_NO", GenPop.Type.RED, DoRestorePurchases, true);
    }

    private void ActionSound()
    {
        // Flips the volume between 0 and 1, so full becomes 0 and 0 becomes 1; a partial value
        // such as 0.25 would become 0.75. The checkmark then shows on for any value above zero.
        float current = SoundManager.GetSfxVolume();
        current = 1f - current;
        SoundManager.SetSfxVolume(current);
        RefreshAudioLabel();
    }

    private void ActionMusic()
    {
        float current = SoundManager.GetMusicVolume();
        current = 1f - current;
        SoundManager.SetMusicVolume(current);
        RefreshMusicLabel();
    }

    private void ActionLanguage()
    {
        TransitionForward("language");
    }

    private void ActionPlayerName()
    {
        Debug.Log("ActionPlayerName");

        // The keyboard opens with the saved and default names, and Update saves the result.
        string customName = GameState.GetInstance().PlayerName;
        string defaultName = GameState.GetInstance().DefaultPlayerName;
        Keyboard.OpenKeyboard(customName, defaultName);
    }

    private void ActionAchievements()
    {
        Debug.Log("ActionAchievements");
        // If not signed in, this only signs in; SignInCallback just logs the outcome, so
        // achievements are not shown afterwards.
        if (AchievementsAndLeaderboards.SignedInToGameServices())
        {
            Debug.Log("ShowAchievementsUI");
            AchievementsAndLeaderboards.ShowAchievementsUI();
        }
        else
        {
            Debug.Log("SignIn");
            GameState.GetInstance().SocialSignIn(SignInCallback);
        }
    }

    private void SignInCallback(bool success)
    {
        if (success)
        {
            Debug.Log("Social sign in successful");
        }
        else
        {
            Debug.Log("Social sign in failed");
        }
    }

    private void DoRateGame(bool value)
    {
        if (value) RateThisAppManager.RateThisApp();
    }

    /// <summary>
    /// Reset wipes all PlayerPrefs and the game state, so volumes, language and unlocked DLC are
    /// read first. The state is saved and the tutorial reset before these values are written back.
    /// </summary>
    private void DoResetGame(bool value)
    {
        if (value)
        {
            // Cache some values
            float music = SoundManager.GetMusicVolume();
            float sound = SoundManager.GetSfxVolume();
            string language = Localization.language;
            List<string> dlc = GameState.GetInstance().GetAllUnlockedDLCForReset();

            PlayerPrefs.DeleteAll();
            GameState.GetInstance().ResetState(true);
            GameState.GetInstance().SaveLocally();
            TutorialManager.GetInstance().ResetTutorial();
            SoundManager.SetMusicVolume(music);
            SoundManager.SetSfxVolume(sound);
            PlayerPrefs.SetString("Language", language);
            for (int i = 0; i < dlc.Count; ++i)
            {
                GameState.GetInstance().AddDLC(dlc[i]);
            }

            Analytics.CustomEvent("ResetGame");
            UIController.GetInstance().LoadPopup("STR_RESET_GAME", "STR_RESET_SUCCESSFUL", "STR_OK", null, GenPop.Type.RED, ResetConfirmed, false);
        }
        else
        {
            // Declining returns hover to the reset button.
            UICamera.hoveredObject = oReset.gameObject;
        }
    }

    private void ResetConfirmed(bool value)
    {
        UICamera.hoveredObject = oReset.gameObject;
        Debug.Log("Resets is " + GameState.GetInstance().NumResets);
    }

    private void DoRestorePurchases(bool value)
    {
        if (value)
        {
            // Shows the purchase UI before asking the store to restore.
            UIController.GetInstance().LoadMTX();
            PurchaseManager.GetInstance().RestorePurchases();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        UICamera.onSelect -= OnSelectionChanged;
        UICamera.onHover -= OnHover;
    }

    private void SetGameServices()
    {
        oServicesIcon.spriteName = "games_controller_white";
        oServicesLabel.text = Localization.Get("STR_GOOGLEPLAY", true);
        oGameServices.gameObject.SetActive(true);
    }

    private void RefreshAudioLabel()
    {
        if (SoundManager.GetSfxVolume() > 0f)
        {
            oAudioCheckmark.Check();
        }
        else
        {
            oAudioCheckmark.Cross();
        }
    }

    private void RefreshMusicLabel()
    {
        if (SoundManager.GetMusicVolume() > 0f)
        {
            oMusicCheckmark.Check();
        }
        else
        {
            oMusicCheckmark.Cross();
        }
    }

    /// <summary>
    /// Only widgets with keyboard or controller navigation are remembered; null and other objects
    /// are ignored.
    /// </summary>
    private void OnSelectionChanged(GameObject go, bool state)
    {
        if (go != null && go.GetComponent<UIKeyNavigation>() != null)
        {
            _lastSelected = go;
        }
    }

    /// <summary>
    /// Only the start of a hover counts; hover-exit events are ignored.
    /// </summary>
    private void OnHover(GameObject go, bool state)
    {
        if (state)
        {
            OnSelectionChanged(go, state);
        }
    }

    private void RefreshTutorial()
    {
        if (TutorialManager.GetInstance().PointToExitOptions())
        {
            UIController.GetInstance().SetTutorialToBack();
        }
    }

    private void RegisterCallbacks()
    {
    }

    private void UnregisterCallbacks()
    {
    }

    /// <summary>
    /// Shows a failure popup with OK as the second button and no callback.
    /// </summary>
    private void loginFailed(string error)
    {
        Debug.Log("Login failed: " + error);
        string title = "STR_GOOGLEPLAY";
        string message = "STR_FAILED_TO_LOGIN_GOOGLEPLAY";
        UIController.GetInstance().LoadPopup(title, message, null, "STR_OK", GenPop.Type.RED, null, false);
    }

    private void LoginSucceeded()
    {
        Debug.Log("Login succeeded");
    }

    private void LoginSucceededWithId(string id)
    {
        LoginSucceeded();
    }
}
