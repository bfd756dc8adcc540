// Stand-in for NGUI's UITweener and its tweens (TweenPosition, TweenAlpha, TweenScale, TweenColor,
// TweenRotation): an enabled tween moves its value from "from" to "to" over duration seconds after
// delay (real time unless ignoreTimeScale is off), shaped by method, Once / Loop / PingPong. A Once
// tween samples its end value, disables itself and runs onFinished (UITweener.current set) and
// eventReceiver.callWhenFinished. Begin(go, duration, to) adds or reuses the tween, starts it from
// the current value and enables it (a duration of 0 jumps to the end at once).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public bool steeperCurves;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool mStarted;
    float mStartTime;
    float mDuration;
    float mAmountPerDelta = 1000f;
    float mFactor;

    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    protected virtual void Start() { Update(); }

    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (!mStarted)
        {
            delta = 0f;
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += duration == 0f ? 1f : amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current != this)
            {
                UITweener before = current;
                current = this;
                try
                {
                    // This runs onFinished in place. NGUI first swaps in a new onFinished list and
                    // runs the old one. Afterwards it adds the callbacks that are not one-shot
                    // back to the new list.
                    EventDelegate.Execute(onFinished);
                    if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                        eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
                }
                finally { current = before; }
            }
        }
        else Sample(mFactor, false);
    }

    void OnDisable() { mStarted = false; }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
    public void RemoveOnFinished(EventDelegate del) { if (onFinished != null) onFinished.Remove(del); }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn:
                val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
                if (steeperCurves) val *= val;
                break;
            case Method.EaseOut:
                val = Mathf.Sin(0.5f * Mathf.PI * val);
                if (steeperCurves) { val = 1f - val; val = 1f - val * val; }
                break;
            case Method.EaseInOut:
                const float pi2 = Mathf.PI * 2f;
                val = val - Mathf.Sin(val * pi2) / pi2;
                if (steeperCurves)
                {
                    val = val * 2f - 1f;
                    float sign = Mathf.Sign(val);
                    val = 1f - Mathf.Abs(val);
                    val = 1f - val * val;
                    val = sign * val * 0.5f + 0.5f;
                }
                break;
            case Method.BounceIn: val = BounceLogic(val); break;
            case Method.BounceOut: val = 1f - BounceLogic(1f - val); break;
        }
        // NGUI also passes the eased value through the tween's animationCurve before OnUpdate.
        // This stub has no curve, so val reaches OnUpdate exactly as the switch left it.
        OnUpdate(val, isFinished);
    }

    static float BounceLogic(float val)
    {
        if (val < 0.363636f) val = 7.5685f * val * val;
        else if (val < 0.727272f) val = 7.5625f * (val -= 0.545454f) * val + 0.75f;
        else if (val < 0.90909f) val = 7.5625f * (val -= 0.818181f) * val + 0.9375f;
        else val = 7.5625f * (val -= 0.9545454f) * val + 0.984375f;
        return val;
    }

    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
        Update();
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void Toggle()
    {
        if (mFactor > 0f) mAmountPerDelta = -amountPerDelta;
        else mAmountPerDelta = Mathf.Abs(amountPerDelta);
        enabled = true;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp != null && comp.tweenGroup != 0)
        {
            comp = null;
            foreach (T t in go.GetComponents<T>())
                if (t != null && t.tweenGroup == 0) { comp = t; break; }
        }
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        // Unlike NGUI's Begin, this does not clear onFinished. On a reused tween, callbacks from
        // an earlier run stay attached and fire again when it finishes.
        comp.enabled = true;
        return comp;
    }

    public virtual void SetStartToCurrentValue() { }
    public virtual void SetEndToCurrentValue() { }
}
