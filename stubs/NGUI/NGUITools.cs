// Stand-in for NGUI's NGUITools and RealTime: adding UI children, the sound volume setting, one-shot sounds, unscaled time.
using UnityEngine;

public static class NGUITools
{
    // Kept in PlayerPrefs "Sound".
    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("Sound", 1f); }
        set { PlayerPrefs.SetFloat("Sound", value); }
    }

    // A copy of prefab under parent, at its origin and on its layer. Awake and OnEnable run in the call, Start later.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.name = prefab.name;
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // A one-shot would play at the listener; nothing is heard here and no scene holds a listener, so no source plays it.
    public static AudioSource PlaySound(AudioClip clip, float volume) { return null; }
}

// Time that runs on while Time.timeScale is 0.
public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
