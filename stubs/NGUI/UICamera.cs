// Stand-in for NGUI's UICamera: no device input; delivers UI messages by name to a target object, or to fallThrough.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme { KBM, Touch, Controller }

    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public delegate void OnCustomInput();
    public delegate void BoolDelegate(GameObject go, bool state);

    public bool allowMultiTouch = true, useMouse = true, useTouch = true, useKeyboard = true, useController = true;

    public static GameObject fallThrough;
    public static bool ignoreAllEvents;
    public static OnCustomInput onCustomInput;
    public static BoolDelegate onHover, onSelect;

    // The touch sending the current event: -1 is the left mouse button.
    public static int currentTouchID = -1;

    static GameObject mHover, mSelected;

    // The game's cameras are set up for touch.
    public static ControlScheme currentScheme { get { return ControlScheme.Touch; } }

    public static GameObject hoveredObject
    {
        get { return mHover; }
        set { Change(ref mHover, value, "OnHover", onHover); }
    }

    public static GameObject selectedObject
    {
        get { return mSelected; }
        set { Change(ref mSelected, value, "OnSelect", onSelect); }
    }

    // The old object hears (false), the new one (true); the listeners hear both.
    static void Change(ref GameObject current, GameObject value, string funcName, BoolDelegate listeners)
    {
        if (current == value) return;
        GameObject old = current;
        current = value;
        if (old != null) Tell(old, funcName, false, listeners);
        if (value != null) Tell(value, funcName, true, listeners);
    }

    static void Tell(GameObject go, string funcName, bool state, BoolDelegate listeners)
    {
        if (ignoreAllEvents) return;
        Notify(go, funcName, state);
        if (listeners != null) listeners(go, state);
    }

    // Never null. No device moves a touch, so each stays at the screen's origin.
    public static MouseOrTouch GetTouch(int id, bool createIfMissing) { return new MouseOrTouch(); }

    // Sends the message by name to go (to fallThrough when go is null); a receiver without a parameter takes it too.
    // Nothing is sent while ignoreAllEvents. The host's and tests' way of touching the UI.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (ignoreAllEvents) return;
        if (go == null) go = fallThrough;
        if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {
        if (onCustomInput != null) onCustomInput();
    }
}
