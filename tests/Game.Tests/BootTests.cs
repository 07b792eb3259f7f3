/*
 * Drives the booted game the way a player would, through button clicks, key presses, typed text
 * and waits of game time, then checks the screen state, the rendered text and the saved values
 * that follow. Most tests start from BootToTitle or BootToMainMenu and end by asserting that
 * EngineHost counted no errors. Buttons are found in the text from Boot.Look by their bracketed
 * labels, such as "[Yes]". Steps that take time are awaited with Boot.Wait or WaitFor before the
 * next check.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Logo and boot, title, main menu, first-run tutorial, player name, dialogues, yes/no popup.
public class BootTests : GameTest
{
    /// <summary>
    /// True while any ScreenDialogues object can be found, that is, while a dialogue is on screen.
    /// </summary>
    static bool DialogueOpen
    {
        get { return Object.FindObjectOfType<ScreenDialogues>() != null; }
    }

    // Clicks Next until the open dialogue closes.
    static void CloseDialogue()
    {
        WaitFor(() => DialogueOpen);
        ScreenDialogues dialogue = Object.FindObjectOfType<ScreenDialogues>();
        // Short-circuit keeps this from clicking once the dialogue already reads as null.
        // Otherwise Next is clicked and the dialogue is checked again right after, so the click
        // that closes it ends the wait at once.
        WaitFor(() => dialogue == null || Boot.Click("Next") && dialogue == null, 30f);
    }

    [Fact]
    public void LogoWaitsTwoSecondsThenBootReachesTitle()
    {
        // At 1.9 seconds the logo is still up, so the UI controller must not exist yet.
        Boot.Wait(1.9f);
        Assert.True(UIController.GetInstance() == null);
        BootToTitle(false);

        Assert.True(GameState.GetInstance().IsComplete() && TutorialManager.GetInstance().IsComplete()
            && MapManager.GetInstance().IsComplete() && MissionManager.GetInstance().IsComplete()
            && PurchaseManager.GetInstance().IsComplete());
        // Boot stores the full version string in PlayerPrefs under "Client" and shows it on
        // screen.
        Assert.Equal(Version.Full, PlayerPrefs.GetString("Client"));
        // Exactly three notifications are scheduled by the end of boot.
        Assert.Equal(3, Assets.SimpleAndroidNotifications.NotificationManager.Scheduled.Count);
        Assert.Contains(Version.Full, Boot.Look());
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void TitleSubmitGoesToMainMenuAndBackAsksBeforeQuitting()
    {
        BootToTitle();
        Boot.Press("Submit");
        // A back press while the screens change is ignored.
        Boot.Press("Cancel");
        WaitForScreen(UIController.State.InMainMenu);
        // Back from the main menu goes straight to the title without a yes/no popup.
        Assert.DoesNotContain("[Yes]", Boot.Look());
        Boot.Press("Cancel");
        WaitForScreen(UIController.State.InTitle);

        // Back on the title asks before quitting. No closes the popup and leaves the quit flag
        // unset.
        Boot.Press("Cancel");
        Boot.Wait(0.5f);
        Assert.Contains("[Yes]", Boot.Look());
        Assert.True(Boot.Click("No"));
        Assert.DoesNotContain("[No]", Boot.Look());
        Assert.False(EngineHost.QuitRequested);

        // This time Yes is chosen, which must set the quit flag.
        Boot.Press("Cancel");
        Boot.Wait(0.5f);
        Boot.Click("Yes");
        Assert.True(EngineHost.QuitRequested);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void MainMenuOpensAScreenAndBackReturnsToTitle()
    {
        BootToMainMenu();
        string look = Boot.Look();
        foreach (string button in new[] { "[Play]", "[Workshop]", "[Store]", "[Options]", "[Collection]", "[Back]" })
        {
            Assert.Contains(button, look);
        }
        // The wheel texture is taken while the main menu is shown. Once Options is open it must
        // read as null.
        Texture wheel = Object.FindObjectOfType<ScreenMain>().oWheelRender.mainTexture;
        Go("Options", UIController.State.InOptions);
        Assert.True(wheel == null);
        Go("Back", UIController.State.InMainMenu);
        Go("Back", UIController.State.InTitle);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void FirstRunTutorialTalksAsksTheNameAndPointsToTheWorkshop()
    {
        BootToTitle(false);
        // The name is typed ahead. The later name prompt is expected to show it.
        EngineHost.Type("Throt");
        Go("Title", UIController.State.InMainMenu);

        Boot.Click("Play");
        // One second after Play the state is still the main menu, because the tutorial opens a
        // dialogue instead of a screen.
        Boot.Wait(1);
        Assert.Equal(UIController.State.InMainMenu, State);
        CloseDialogue();
        // Closing the first dialogue moves the tutorial to CONFIRM_NAME. The next dialogue must
        // contain the typed name.
        Assert.Equal(TutorialManager.Step.CONFIRM_NAME, TutorialManager.GetInstance().GetStep());
        WaitFor(() => DialogueOpen);
        Boot.Wait(1);
        Assert.Contains("Throt", Boot.Look());
        CloseDialogue();

        Assert.Equal(TutorialManager.Step.ENTER_WORKSHOP, TutorialManager.GetInstance().GetStep());
        // The step is also saved in GameState as its int value.
        Assert.Equal((int)TutorialManager.Step.ENTER_WORKSHOP, GameState.GetInstance().TutorialStep);
        Assert.True(GameObject.Find("Tutorial Hand") != null);
        Boot.Click("Workshop");
        WaitFor(() => State == UIController.State.InWorkshop);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void PlayerNameFromOptionsKeepsSixteenCharacters()
    {
        BootToMainMenu();
        Go("Options", UIController.State.InOptions);
        EngineHost.Type("Queek Headtaker the Warlord");
        Boot.Click("PlayerName");
        // Only the first 16 characters are kept, trailing space included: "Queek" (5) + space (6)
        // + "Headtaker" (15) + space (16).
        Assert.Equal("Queek Headtaker ", GameState.GetInstance().PlayerName);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void DialogueShowsItsLinesThenAdvancesTheStoryAndCallsBack()
    {
        BootToMainMenu();
        bool called = false;
        // Dialogue "IKIT" shows line STR_STORY_IKIT_000_00 first and line _01 after one Next.
        // Closing it runs the callback and raises the IKIT story progress to 1.
        UIController.GetInstance().LoadDialogue("IKIT", () => called = true);
        WaitFor(() => DialogueOpen);
        Boot.Wait(1);
        Assert.Contains(Localization.Get("STR_STORY_IKIT_000_00"), Boot.Look());
        Boot.Click("Next");
        Assert.Contains(Localization.Get("STR_STORY_IKIT_000_01"), Boot.Look());
        CloseDialogue();

        Assert.True(called);
        Assert.Equal(1, GameState.GetInstance().GetStoryProgress("IKIT"));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void PopupAnswersYesNoAndBack()
    {
        BootToMainMenu();
        List<bool> answers = new List<bool>();
        for (int i = 0; i < 3; i++)
        {
            // The same two-button popup three times: Yes gives true, No gives false, and Back
            // gives false.
            UIController.GetInstance().LoadPopup("STR_RESET_GAME", "STR_ARE_YOU_SURE", "STR_YES", "STR_NO", GenPop.Type.RED, answers.Add);
            Boot.Wait(0.5f);
            Assert.Contains(Localization.Get("STR_ARE_YOU_SURE"), Boot.Look());
            if (i == 0) Boot.Click("Yes");
            else if (i == 1) Boot.Click("No");
            else Boot.Press("Cancel");
            Boot.Wait(0.5f);
        }
        Assert.Equal(new[] { true, false, false }, answers);

        // A popup with one button says yes by it and by Back.
        for (int i = 0; i < 2; i++)
        {
            // A null second label makes a one-button popup. Its button is still clicked by the
            // name "No" here, and the answer must come out true.
            UIController.GetInstance().LoadPopup("STR_RESET_GAME", "STR_RESET_SUCCESSFUL", "STR_OK", null, GenPop.Type.RED, answers.Add);
            Boot.Wait(0.5f);
            if (i == 0) Boot.Click("No");
            else Boot.Press("Cancel");
            Boot.Wait(0.5f);
        }
        Assert.Equal(new[] { true, false, false, true, true }, answers);
        // Answering popups never leaves the main menu.
        Assert.Equal(UIController.State.InMainMenu, State);
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
