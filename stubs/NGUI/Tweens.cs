// Stand-in for the NGUI widget library: tweens (UITweener and TweenPosition/Scale/Alpha/Rotation) and
// SpringPosition. They run over their duration in frames of game time (Time.deltaTime) and then call
// onFinished, as NGUI's do.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mDuration, mAmountPerDelta = 1000f, mFactor;

    float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = System.Math.Abs(duration > 0f ? 1f / duration : 1000f) * System.Math.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    protected void Update()
    {
        // This uses scaled game time and has no delay. NGUI's tweener waits out its delay first
        // and by default ignores Time.timeScale, so there it keeps running while the game is
        // paused.
        mFactor += amountPerDelta * Time.deltaTime;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= (float)System.Math.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = System.Math.Clamp(mFactor, 0f, 1f);
            OnUpdate(mFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else OnUpdate(mFactor);
    }

    protected virtual void OnUpdate(float factor) { }

    public void Play(bool forward = true)
    {
        mAmountPerDelta = System.Math.Abs(amountPerDelta) * (forward ? 1f : -1f);
        enabled = true;
        Update();
    }

    public void PlayForward() { Play(true); }

    public void ResetToBeginning()
    {
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        OnUpdate(mFactor);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = System.Math.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        if (duration <= 0f) { comp.OnUpdate(1f); comp.enabled = false; }
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void OnUpdate(float f)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = from + (to - from) * f;
    }
}

public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target;
    public float strength = 10f;
    public bool worldSpace;
    public OnFinished onFinished;

    float mThreshold;

    void Update()
    {
        Vector3 pos = worldSpace ? transform.position : transform.localPosition;
        float dist = Vector3.Distance(pos, target);
        if (mThreshold == 0f) mThreshold = dist * dist * 0.001f;
        pos = Vector3.Lerp(pos, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
        dist = Vector3.Distance(pos, target);
        bool done = dist * dist <= mThreshold;
        if (done) pos = target;
        if (worldSpace) transform.position = pos; else transform.localPosition = pos;
        if (done)
        {
            mThreshold = 0f;
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }
}
