/*
 * At start, anchors to the UIPanel on this object every ScreenBase found on it or its active
 * children, plus the first ScreenFrame. Each goes through UIController.AnchorScreenToRoot with
 * EmulateFrontend and is logged.
 */
using UnityEngine;

// for when you have your actual screen created in hierarchy and you need to tweak it
// put UIPanel in root, anchor everything underneath, then run script from root node

public class AnchorScreenWip : MonoBehaviour
{
    public bool EmulateFrontend = false;

    void Start()
    {
        UIPanel panel = GetComponent<UIPanel>();

        ScreenBase [] screens = GetComponentsInChildren<ScreenBase>();

        Debug.Log("Found " + screens.Length + " base screens");

        for (int i = 0; i < screens.Length; i++)
        {
            Debug.Log("Set anchor for " + screens[i].name);
            UIController.AnchorScreenToRoot(screens[i].gameObject, panel, EmulateFrontend);
        }

        ScreenFrame frame = GetComponentInChildren<ScreenFrame>();
        if (frame != null)
        {
            Debug.Log("Set anchor for " + frame.name);
            UIController.AnchorScreenToRoot(frame.gameObject, panel, EmulateFrontend);
        }
    }
}
