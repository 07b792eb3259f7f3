/*
 * Runs the pause screen. Start pauses every AudioSource that is playing and remembers it, and
 * resume unpauses those sources, tells the HUD and transitions back. A backward exit is finished
 * on the next Update through the _backward flag. Restart and quit stop music, reset the time
 * scale, stop the game logic and fade to black before moving forward. Entry has no animation, so
 * inputs are re-enabled at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenPause : ScreenBase
{
    public ButtonPopup oMusic;
    public ButtonPopup oSound;
    public Checkmark oSoundCheckmark = null;
    public Checkmark oMusicCheckmark = null;

    public ButtonPopup oDefaultButton = null;

    /// <summary>
    /// Holds only sources that were playing at pause time, so sounds already stopped stay stopped
    /// on resume.
    /// </summary>
    private List<AudioSource> _activeSounds;

    /// <summary>
    /// Set by StartAnimatingOut when going back; Update then calls FinishAnimatingOut once and
    /// clears it.
    /// </summary>
    private bool _backward = false;
    
    protected override void Start()
    {
        _backward = false;

        RefreshSoundLabel();
        RefreshMusicLabel();

        PauseSounds();

        base.Start();
    }

    private void Update()
    {
        if (_backward)
        {
            FinishAnimatingOut();
            _backward = false;
        }
    }

    public override void ActionBack()
    {
        ActionResume();
    }

    private void ActionResume()
    {
        DebugLog("ActionResume");

        UnPauseSounds();
        UIController.GetInstance().HUD.OnResume();
        TransitionBackward();
        DebugLog("Starting transition backward");
    }

    private void ActionRestart()
    {
        DebugLog("ActionRestart");
        InputManager.DisableInputs();
        TransitionForward("restart");
    }

    private void ActionQuit()
    {
        DebugLog("ActionQuit");
        InputManager.DisableInputs();
        TransitionForward("level");
    }

    private void ActionSound()
    {
        DebugLog("ActionSound");

        // Same toggle as the options screen: 1 becomes 0 and 0 becomes 1.
        float current = SoundManager.GetSfxVolume();
        current = 1f - current;
        SoundManager.SetSfxVolume(current);

        RefreshSoundLabel();
    }

    private void ActionMusic()
    {
        DebugLog("ActionMusic");

        float current = SoundManager.GetMusicVolume();
        current = 1f - current;
        SoundManager.SetMusicVolume(current);

        RefreshMusicLabel();
    }

    private void RefreshSoundLabel()
    {
        if (SoundManager.GetSfxVolume() > 0f)
        {
            oSoundCheckmark.Check();
        }
        else
        {
            oSoundCheckmark.Cross();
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

    protected override void StartAnimatingIn()
    {
        FinishAnimatingIn();
    }

    protected override void FinishAnimatingIn()
    {
        InputManager.EnableInputs();
    }

    protected override void StartAnimatingOut()
    {
        DebugLog("StartAnimatingOut");
        if (_forward)
        {
            DebugLog("StartAnimatingOut true");
            SoundManager.StopMusic();
            // Time scale is forced back to 1 before leaving for restart or the level screen.
            Time.timeScale = 1f;
            GameLogic.GetInstance().Stop();
            UIController.GetInstance().FadeToBlack(FinishAnimatingOut, true);
        }
        else
        {
            DebugLog("StartAnimatingOut false");
            _backward = true;
        }
    }

    protected override void FinishAnimatingOut()
    {
        DebugLog("FinishAnimatingOut");
        if (_forward)
        {
            // _whereTo is "restart" or "level", as set by ActionRestart or ActionQuit.
            UIController.GetInstance().MoveForward(_whereTo);
        }
        else
        {
            UIController.GetInstance().MoveBackward();
        }
    }

    private void PauseSounds()
    {
        _activeSounds = new List<AudioSource>();
        AudioSource[] sources = GameObject.FindObjectsOfType<AudioSource>();
        for (int i = 0; i < sources.Length; ++i)
        {
            if (sources[i].isPlaying)
            {
                _activeSounds.Add(sources[i]);
                sources[i].Pause();
            }
        }
    }

    private void UnPauseSounds()
    {
        for (int i = 0; i < _activeSounds.Count; ++i)
        {
            // A source destroyed while paused compares equal to null in Unity and is skipped.
            if (_activeSounds[i] != null)
            {
                _activeSounds[i].UnPause();
            }
        }
    }

    private void DebugLog(string message)
    {
    }
}
