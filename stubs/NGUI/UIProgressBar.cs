// Stand-in for NGUI's UIProgressBar, UISlider and UIToggle: value controls that run their
// onChange EventDelegates (with current set) when the value changes. A progress bar sets its
// filled foreground sprite's fillAmount; a toggle shows its activeSprite, clears the other toggles
// of its group when switched on, and flips on click.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public int numberOfSteps;
    public Transform thumb;
    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected UIWidget mBG;
    [SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;
    [SerializeField] protected float mValue = 1f;

    public UIWidget foregroundWidget { get { return mFG; } set { mFG = value; ForceUpdate(); } }
    public UIWidget backgroundWidget { get { return mBG; } set { mBG = value; } }
    public FillDirection fillDirection { get { return mFill; } set { mFill = value; } }

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            float before = this.value;
            mValue = v;
            ForceUpdate();
            if (before != this.value && current == null && EventDelegate.IsValid(onChange))
            {
                current = this;
                try { EventDelegate.Execute(onChange); }
                finally { current = null; }
            }
        }
    }

    public float alpha
    {
        get { return mFG != null ? mFG.alpha : mBG != null ? mBG.alpha : 1f; }
        set { if (mFG != null) mFG.alpha = value; if (mBG != null) mBG.alpha = value; }
    }

    /// <summary>
    /// Only a Filled foreground sprite follows the value, while NGUI also resizes a plain
    /// foreground widget, honours fillDirection and moves the thumb.
    /// </summary>
    public virtual void ForceUpdate()
    {
        UIBasicSprite sprite = mFG as UIBasicSprite;
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = value;
    }
}

public class UISlider : UIProgressBar
{
    [System.Obsolete] public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UIToggle : UIWidgetContainer
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group;
    public UIWidget activeSprite;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    [System.Obsolete] public bool isChecked { get { return value; } set { this.value = value; } }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start()
    {
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    public void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mIsActive == state) return;
        if (group != 0 && state)
            foreach (UIToggle t in list.ToArray())
                if (t != this && t.group == group) t.Set(false);
        mIsActive = state;
        // The sprite's alpha jumps straight to 1 or 0; NGUI fades it with a short tween unless the
        // tween is set to be instant or the toggle is inactive.
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        if (current == null)
        {
            UIToggle before = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = before; }
        }
    }
}
