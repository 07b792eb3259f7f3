// Stand-in for NGUI's UITweener, TweenAlpha, TweenScale and EventDelegate: tweens run on unscaled time and call their finish delegates by name.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor, mWait;
    int mDirection = 1;
    bool mStarted;

    // While enabled the factor runs toward the end of the current direction, after the delay of a fresh start.
    // A Once tween that arrives switches itself off, then calls onFinished.
    void Update()
    {
        float dt = Time.unscaledDeltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mWait = delay;
        }
        if (mWait > 0f)
        {
            mWait -= dt;
            return;
        }
        mFactor += mDirection * (duration > 0f ? dt / duration : 1f);
        if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        bool done = style == Style.Once && (mFactor >= 1f || mFactor <= 0f);
        mFactor = Mathf.Clamp01(mFactor);
        OnUpdate(mFactor);
        if (!done) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    public void PlayForward() { Play(1); }

    public void PlayReverse() { Play(-1); }

    void Play(int direction)
    {
        mDirection = direction;
        enabled = true;
    }

    // Back to the start of the current direction, its value applied, the delay to wait again.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0 ? 1f : 0f;
        OnUpdate(mFactor);
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = Mathf.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

// A call of a method by name (any access, no parameter) on a target script, as prefab data wires tween finishes.
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    // The target's own method, else the same-named one on another script of its object (prefab data names objects).
    internal void Execute()
    {
        if (target == null || string.IsNullOrEmpty(methodName)) return;
        foreach (MonoBehaviour mb in Scripts())
        {
            MethodInfo m = Lifecycle.Method(mb.GetType(), methodName);
            if (m == null) continue;
            Lifecycle.Call(mb, m);
            return;
        }
        Debug.LogError("EventDelegate: no " + methodName + "() on " + target.name);
    }

    IEnumerable<MonoBehaviour> Scripts()
    {
        yield return target;
        foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>()) if (mb != target) yield return mb;
    }

    internal static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
    }
}
