// Stand-in for NGUI's UIScrollView, UIDragScrollView and SpringPanel. There is no dragging: the
// scroll view moves its content by MoveRelative/ResetPosition (shifting its panel's clip offset the
// other way, as NGUI does), and SpringPanel.Begin springs a panel to a position over time, then calls onFinished.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits;
    public float momentumAmount = 35f;

    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;

    bool mInit;
    Vector3 mStartPosition;
    Vector2 mStartClipOffset;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    /// <summary>
    /// This is always false here, while NGUI reports true during a drag.
    /// </summary>
    public bool isDragging { get { return false; } }

    void Awake() { Init(); }

    void Init()
    {
        if (mInit) return;
        mInit = true;
        mStartPosition = transform.localPosition;
        UIPanel p = panel;
        if (p != null) mStartClipOffset = p.clipOffset;
    }

    /// <summary>Back to where the content started (NGUI: scrolled to the top-left).</summary>
    public void ResetPosition()
    {
        Init();
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        transform.localPosition = mStartPosition;
        UIPanel p = panel;
        if (p != null) p.clipOffset = mStartClipOffset;
    }

    public void MoveRelative(Vector3 relative)
    {
        Init();
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null)
        {
            Vector2 co = p.clipOffset;
            co.x -= relative.x;
            co.y -= relative.y;
            p.clipOffset = co;
        }
    }

    public void MoveAbsolute(Vector3 absolute)
    {
        MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));
    }

    public void UpdatePosition() { }
    /// <summary>
    /// This does nothing here; NGUI refreshes the attached scrollbars from the content bounds.
    /// </summary>
    public void UpdateScrollbars() { }
    /// <summary>
    /// Nothing is kept in bounds and false is always returned, whereas NGUI springs the content
    /// back inside the panel and returns true when it had to move it.
    /// </summary>
    public bool RestrictWithinBounds(bool instant) { return false; }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    void Update()
    {
        float delta = Time.unscaledDeltaTime;
        Transform t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = SpringLerp(before, target, strength, delta);
        bool finished = false;
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
            finished = true;
        }
        t.localPosition = after;
        Vector3 offset = after - before;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 cr = panel.clipOffset;
            cr.x -= offset.x;
            cr.y -= offset.y;
            panel.clipOffset = cr;
        }
        if (finished && onFinished != null)
        {
            current = this;
            try { onFinished(); }
            finally { current = null; }
        }
    }

    static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float step = 0.001f * strength;
        for (int i = 0; i < ms; ++i) from = Vector3.Lerp(from, to, step);
        return from;
    }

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
}
