/*
 * Exercises Options and the screens reached from it by booting the game through the GameTest base,
 * clicking buttons by name and then reading what was kept: PlayerPrefs, the GameState save,
 * Localization and SoundManager. Every test starts from a fresh boot. Most go through OpenOptions
 * to the Options screen, while the rating, sign-in and reminder tests stop at the main menu or the
 * title. Links and store pages are checked by capturing console output with Logged and searching
 * it for "OpenURL" lines. Each test ends by asserting that the host counted no errors.
 */
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// Achievements, sound, music, language, reset, credits, rating and sign-in from Options (and the map),
// reminders at boot.
public class OptionsTests : PlayTest
{
    /// <summary>
    /// Boots as a returning player, since BootToMainMenu marks the tutorial done by default. It
    /// then waits until Options has come in and takes input, so the clicks that follow are not
    /// dropped.
    /// </summary>
    static void OpenOptions()
    {
        BootToMainMenu();
        Go("Options", UIController.State.InOptions);
    }

    [Fact]
    public void SoundAndMusicToggleAndAreKept()
    {
        OpenOptions();
        ScreenOptions screen = Object.FindObjectOfType<ScreenOptions>();
        // Sound is clicked once, so it ends off. Music is clicked twice, so it ends back on. The
        // checks therefore expect the audio X mark, the music V mark and stored values of 0 and 1.
        Boot.Click("Sound");
        Boot.Click("Music");
        Boot.Click("Music");
        Assert.True(screen.oAudioCheckmark.oMainX.gameObject.activeSelf);
        Assert.True(screen.oMusicCheckmark.oMainV.gameObject.activeSelf);
        Assert.Equal(0f, PlayerPrefs.GetFloat("Sound"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("Music"));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void LanguagePickedIsKept()
    {
        OpenOptions();
        Go("Language", UIController.State.InLanguage);
        // The button is found by its localized label, but the pref stores the language name,
        // "French".
        Boot.Click(Localization.Get("STR_LANGUAGE_FRENCH"));
        Assert.Equal("French", PlayerPrefs.GetString("Language"));
        Go("Back", UIController.State.InOptions);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void ResetWipesTheSaveButKeepsSettingsAndDlc()
    {
        OpenOptions();
        // Money, a DLC, a language and a volume are all set before the reset. The asserts can then
        // tell what the reset clears (currency, tutorial step) from what it keeps (DLC, language,
        // effects volume).
        Save.AddCurrency(500);
        Save.AddDLC(PurchaseManager.kTombKings);
        Localization.language = "German";
        SoundManager.SetSfxVolume(0f);
        Boot.Click("Reset");
        Boot.Click("Yes");

        Assert.Contains(Localization.Get("STR_RESET_SUCCESSFUL"), Boot.Look());
        Assert.Equal(0, Save.Currency);
        // After a reset the tutorial starts again at its main-menu dialogue, and NumResets counts
        // this one reset.
        Assert.Equal(TutorialManager.Step.PLAY_DIALOGUE_ON_MAIN_MENU, TutorialManager.GetInstance().GetStep());
        Assert.Equal(1, Save.NumResets);
        Assert.True(Save.HasDLC(PurchaseManager.kTombKings));
        Assert.Equal("German", Localization.language);
        Assert.Equal(0f, SoundManager.GetSfxVolume());
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void CreditsScrollTheirLocalizedLinesAndLinksOpenPages()
    {
        OpenOptions();
        Go("Credits", UIController.State.InCredits);
        UILabel text = Object.FindObjectOfType<ScreenCredits>().oText;
        // The version must be followed by a newline, and no "STR_" key may be left, which shows
        // every line was localized.
        Assert.Contains(Version.Full + "\n", text.text);
        Assert.DoesNotContain("STR_", text.text);
        // The label's y is read, one second is waited, and y must have grown: the text scrolls
        // upward.
        float y = text.transform.localPosition.y;
        Boot.Wait(1);
        Assert.True(text.transform.localPosition.y > y);

        Assert.Contains("OpenURL: " + ScreenCredits.Twitter, Logged(() => Boot.Click("Twitter")));
        Go("Back", UIController.State.InOptions);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void RatingFromOptionsHappensOnlyOnYes()
    {
        OpenOptions();
        Boot.Click("RateGame");
        Assert.DoesNotContain("OpenURL", Logged(() => Boot.Click("No")));
        Assert.Null(Save.RTAVersion);
        Boot.Click("RateGame");
        Assert.Contains("OpenURL: market://", Logged(() => Boot.Click("Yes")));
        Assert.NotEmpty(Save.RTAVersion);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void MapAsksForARatingFromFiveRegionsUntilPutOffOrRated()
    {
        BootToMainMenu();
        // Regions 0 to 3, cast from ints, make four held regions, which is not enough for a
        // prompt. The fifth, unlocked below, is what makes the map ask when it opens.
        for (int i = 0; i < 4; i++)
        {
            Save.UnlockRegion((Regions.Id)i, 0);
        }
        Assert.False(RateThisAppManager.ShouldShowPrompt());
        Save.UnlockRegion((Regions.Id)4, 0);
        OpenMap();
        Boot.Click("Later");

        Assert.DoesNotContain("[Later]", Boot.Look());
        // "Later" sets the reminder about five days ahead. The range allows 0.1 days (2.4 hours)
        // of slack below, for the time the test takes.
        Assert.InRange(DateTime.Parse(Save.RTARemind), DateTime.Now.AddDays(4.9), DateTime.Now.AddDays(5));
        Assert.False(RateThisAppManager.ShouldShowPrompt());
        // A reminder a minute in the past makes the prompt due again. Any stored RTAVersion then
        // turns it off again, because the player counts as having rated.
        Save.RTARemind = DateTime.Now.AddMinutes(-1).ToString();
        Assert.True(RateThisAppManager.ShouldShowPrompt());
        Save.RTAVersion = "1.5.2";
        Assert.False(RateThisAppManager.ShouldShowPrompt());
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void SignInIsRefusedWithoutACloudPrompt()
    {
        // Signing in is tried during the boot to the title. It must fail in the log, and no
        // "[Yes]" cloud dialogue may be on screen.
        Assert.Contains("Social sign in failed", Logged(() => BootToTitle()));
        Assert.False(Save.SocialIsSignedIn());
        Assert.DoesNotContain("[Yes]", Boot.Look());
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void AchievementsSignInFirstWhileSignedOut()
    {
        OpenOptions();
        // While signed out, GameServices tries to sign in first, and that fails the same way as at
        // boot.
        Assert.Contains("Social sign in failed", Logged(() => Boot.Click("GameServices")));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void BootSchedulesRemindersDueIn2And5And9Days()
    {
        BootToTitle();
        // The delays must be exactly 2, 5 and 9 days, and in that order.
        Assert.Equal(new[] { 2.0, 5.0, 9.0 }, NotificationManager.Scheduled.Cast<NotificationParams>().Select(n => n.Delay.TotalDays));
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
