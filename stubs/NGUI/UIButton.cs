// Stand-in for NGUI's UIButtonColor and UIButton: the button's state (Normal, Hover, Pressed,
// Disabled) colours its tweenTarget's widget (and swaps the sprite for UIButton); OnClick runs the
// onClick EventDelegates with UIButton.current set. A button is enabled when the component is
// enabled and its collider, if it has one, is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;

    protected Color mDefaultColor = Color.white;
    protected bool mInitDone;
    protected State mState = State.Normal;

    public State state { get { return mState; } set { SetState(value, false); } }

    public Color defaultColor
    {
        get { if (!mInitDone) OnInit(); return mDefaultColor; }
        set { if (!mInitDone) OnInit(); mDefaultColor = value; if (mState == State.Normal) ApplyColor(value); }
    }

    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        if (w != null) mDefaultColor = w.color;
    }

    protected virtual void OnDisable()
    {
        if (mInitDone && tweenTarget != null) SetState(State.Normal, true);
    }

    /// <summary>
    /// There is no OnHover handler in this stub, so the Hover state comes only through state or
    /// SetState; NGUI's button turns to Hover when it receives OnHover.
    /// </summary>
    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        if (mState == state) return;
        mState = state;
        // The colour is set at once in this stub, ignoring duration and instant; NGUI tweens the
        // widget's colour over duration unless instant is true.
        ApplyColor(state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mDefaultColor);
    }

    void ApplyColor(Color c)
    {
        UIWidget w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
        if (w != null) w.color = c;
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public string hoverSprite, pressedSprite, disabledSprite;
    [SerializeField] string mNormalSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public string normalSprite { get { if (!mInitDone) OnInit(); return mNormalSprite; } set { mNormalSprite = value; } }

    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value; else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        UISprite sprite = tweenTarget != null ? tweenTarget.GetComponent<UISprite>() : null;
        if (sprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = sprite.spriteName;
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        UISprite sprite = tweenTarget != null ? tweenTarget.GetComponent<UISprite>() : null;
        if (sprite == null) return;
        string name = state == State.Hover ? hoverSprite : state == State.Pressed ? pressedSprite : state == State.Disabled ? disabledSprite : mNormalSprite;
        if (!string.IsNullOrEmpty(name)) sprite.spriteName = name;
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try { EventDelegate.Execute(onClick); }
            finally { current = null; }
        }
    }
}
