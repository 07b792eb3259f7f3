using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// Base of the tests that run the game from the host's boot: a fresh save folder per test, then Boot.Start().
public abstract class GameTest : IDisposable
{
    readonly string _folder = Directory.CreateTempSubdirectory("game").FullName;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", _folder);
        FreshStatics();
        Boot.Start();
    }

    // The game's static fields as the process began (e.g. PurchaseManager's store connection): read before any test
    // runs and put back before each boot, since the tests boot the game many times in one process.
    static readonly List<KeyValuePair<FieldInfo, object>> Statics = new List<KeyValuePair<FieldInfo, object>>();

    [ModuleInitializer]
    internal static void ReadFreshStatics()
    {
        foreach (Type type in typeof(UIController).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters) continue;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsLiteral && !f.IsInitOnly) Statics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
            }
        }
    }

    static void FreshStatics()
    {
        foreach (KeyValuePair<FieldInfo, object> s in Statics) s.Key.SetValue(null, s.Value);
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(_folder, true);
    }

    protected static UIController.State State
    {
        get { return UIController.GetInstance().currentState; }
    }

    protected static GameState Save
    {
        get { return GameState.GetInstance(); }
    }

    // Runs frames one by one until the condition holds (fails after the given game time).
    protected static void WaitFor(Func<bool> done, float seconds = 10f)
    {
        for (int frames = 0; !done(); frames++)
        {
            Assert.True(frames < seconds * 30, "timed out");
            Boot.Wait(1f / 30f);
        }
    }

    // Waits until the screen has come in and takes input.
    protected static void WaitForScreen(UIController.State state)
    {
        WaitFor(() => State == state && InputManager.InputEnabled());
    }

    // Clicks the button and waits for the screen it leads to.
    protected static void Go(string button, UIController.State state)
    {
        Assert.True(Boot.Click(button));
        WaitForScreen(state);
    }

    // What the game logs while the action runs.
    protected static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    // From the logo to the title screen; a returning player unless tutorialDone is false.
    protected static void BootToTitle(bool tutorialDone = true)
    {
        WaitFor(() => GameState.GetInstance() != null);
        if (tutorialDone)
        {
            GameState.GetInstance().TutorialStep = (int)TutorialManager.Step.DONE;
        }
        WaitFor(() => UIController.GetInstance() != null);
        WaitForScreen(UIController.State.InTitle);
    }

    protected static void BootToMainMenu(bool tutorialDone = true)
    {
        BootToTitle(tutorialDone);
        Go("Title", UIController.State.InMainMenu);
    }
}
