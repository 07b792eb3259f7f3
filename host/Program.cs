// The start: plays the engine's part (logo scene, boot scene from Boot.prefab, frame loop) and reads commands from stdin.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Boot
{
    const float Step = 1f / 30f;

    // A fresh engine with the logo scene; scene 1 (which LoaderLogo loads) gets the boot scene's objects.
    public static void Start()
    {
        EngineHost.Reset();
        SceneManager.sceneLoaded += SceneLoaded;
        new GameObject("Logo").AddComponent<LoaderLogo>();
    }

    static void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == 1)
        {
            UnityEngine.Object.Instantiate(EngineHost.LoadPrefabFile(Path.Combine(AppContext.BaseDirectory, "Boot.prefab")));
        }
    }

    // Frames at a fixed step, counted so that game time passes even while timeScale is 0.
    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
        {
            EngineHost.RunFrame(Step);
        }
    }

    // Press, release and click on the active object so named (else the active button labelled so), as a touch on it would;
    // an object with no button of its own (a region on the map) is touched on the first button inside it.
    public static bool Click(string name)
    {
        GameObject go = GameObject.Find(name) ?? Labelled(name);
        if (go == null)
        {
            return false;
        }
        ButtonBase button = go.GetComponentInChildren<ButtonBase>();
        if (button != null)
        {
            go = button.gameObject;
        }
        UICamera.Notify(go, "OnPress", true);
        UICamera.Notify(go, "OnPress", false);
        UICamera.Notify(go, "OnClick", null);
        Wait(1);
        return true;
    }

    // Rows made from one prefab share their buttons' names: such a button is found by the text it shows.
    static GameObject Labelled(string text)
    {
        foreach (ButtonBase button in UnityEngine.Object.FindObjectsOfType<ButtonBase>())
        {
            foreach (UILabel label in button.GetComponentsInChildren<UILabel>())
            {
                if (label.text == text)
                {
                    return button.gameObject;
                }
            }
        }
        return null;
    }

    public static void Press(string button)
    {
        EngineHost.PressButton(button);
        EngineHost.RunFrame(Step);
    }

    // The active labels' texts and, in brackets, the active buttons' names (a region's marker followed by its region), in hierarchy order.
    public static string Look()
    {
        StringBuilder lines = new StringBuilder();
        foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            UILabel label = mb as UILabel;
            if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
            {
                lines.AppendLine(label.text);
            }
            else if (mb is ButtonBase)
            {
                lines.AppendLine("[" + mb.name + "]" + (mb is ButtonRegion ? " " + ((ButtonRegion)mb).GetId() : string.Empty));
            }
        }
        return lines.ToString();
    }

    public static void Main()
    {
        Start();
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "wait": Wait(arg.Length > 0 ? float.Parse(arg, CultureInfo.InvariantCulture) : 1f); break;
                case "click": if (!Click(arg)) Console.WriteLine("No active object named " + arg); break;
                case "press": Press(arg); break;
                case "type": EngineHost.Type(arg); break;
                case "look": Console.Write(Look()); break;
                case "quit": return;
                case "": break;
                default: Console.WriteLine("Commands: wait [seconds], click NAME, press BUTTON, type TEXT, look, quit"); break;
            }
        }
    }
}
