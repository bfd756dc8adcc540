// Stand-in for NGUI's UILabel: a widget that keeps its text (null becomes ""), font size and
// gradient colours.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    [SerializeField] string mText = string.Empty;
    [SerializeField] int mFontSize = 16;
    [SerializeField] bool mApplyGradient;
    [SerializeField] Color mGradientTop = Color.white;
    [SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

    /// <summary>
    /// The setters here only store the value. When the value changes, NGUI's UILabel also marks the
    /// label as changed and processes its text again so that it redraws.
    /// </summary>
    public string text { get { return mText; } set { mText = value ?? string.Empty; } }
    public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Clamp(value, 0, 256); } }
    public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }
    public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }
    public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }
    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
}
