// Stand-in for NGUI's UIScrollView, UIDragScrollView and SpringPanel: scrolling moves the view and its panel's clip offset.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public Movement movement = Movement.Horizontal;
    public Vector2 customMovement = new Vector2(1f, 0f);

    Vector3 mStart;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    void Awake() { mStart = transform.localPosition; }

    // The view moves by delta; the panel's clip moves the other way, so the content stays put on screen.
    internal void MoveRelative(Vector3 delta)
    {
        transform.localPosition += delta;
        UIPanel p = panel;
        if (p != null) p.clipOffset -= new Vector2(delta.x, delta.y);
    }

    // Scrolls back to where the view started.
    public void ResetPosition() { MoveRelative(mStart - transform.localPosition); }

    // Content bounds only shape the on-screen drag; nothing to recompute or pull back here.
    public void InvalidateBounds() { }

    public bool RestrictWithinBounds(bool instant) { return false; }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    // At Start, as NGUI does: AddChild parents the copy after its Awake.
    void Start()
    {
        if (scrollView == null) scrollView = GetComponentInParent<UIScrollView>();
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    Vector3 target;
    float strength;
    public OnFinished onFinished;

    // Springs go's scroll view toward pos over the next frames.
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    // On unscaled time; on arrival the spring switches off and tells onFinished.
    void Update()
    {
        Vector3 from = transform.localPosition;
        Vector3 to = Vector3.Lerp(from, target, 1f - (float)System.Math.Exp(-strength * Time.unscaledDeltaTime));
        bool arrived = Vector3.Distance(target, to) < 0.1f;
        if (arrived) to = target;
        UIScrollView sv = GetComponent<UIScrollView>();
        if (sv != null) sv.MoveRelative(to - from);
        else transform.localPosition = to;
        if (!arrived) return;
        enabled = false;
        if (onFinished != null) onFinished();
    }
}
