// Stand-in for NGUI's tweens: TweenPosition (localPosition, or position when worldSpace),
// TweenScale (localScale), TweenRotation (localRotation from Euler angles), TweenAlpha (the alpha of
// the object's UIRect) and TweenColor (the colour of its widget, renderer material or kept value).
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin(go, duration, pos, false); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.worldSpace = worldSpace;
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public bool updateTable;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
        if (updateTable)
        {
            UITable table = NGUITools.FindInParents<UITable>(gameObject);
            if (table != null) table.repositionNow = true;
        }
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool quaternionLerp;

    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = quaternionLerp ? Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor)
            : Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.value.eulerAngles;
        comp.to = rot.eulerAngles;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value.eulerAngles; }
    public override void SetEndToCurrentValue() { to = value.eulerAngles; }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    float mKept = 1f;

    /// <summary>
    /// Without a UIRect on this object, the alpha is only stored in mKept and nothing on screen
    /// changes; NGUI's TweenAlpha would instead go on to a UIRect among the object's children.
    /// </summary>
    public float value
    {
        get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : mKept; }
        set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; else mKept = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;
    Color mKept = Color.white;

    /// <summary>
    /// The colour is looked for only on this object: first its UIWidget, then its renderer's
    /// material, else it is just stored in mKept. NGUI's TweenColor would, where none of these is
    /// found, go on to a UIWidget among the children.
    /// </summary>
    public Color value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) return w.color;
            Renderer r = GetComponent<Renderer>();
            if (r != null && r.sharedMaterial != null) return r.material.color;
            return mKept;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) { w.color = value; return; }
            Renderer r = GetComponent<Renderer>();
            if (r != null && r.sharedMaterial != null) { r.material.color = value; return; }
            mKept = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}
