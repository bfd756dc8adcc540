// Stand-in for NGUI's UIBasicSprite, UISprite and UITexture: widgets that keep their sprite name,
// texture, material, type and fill amount.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert;
    [SerializeField] protected Flip mFlip = Flip.Nothing;

    /// <summary>
    /// These setters, and spriteName, mainTexture, material, shader and uvRect below, only store
    /// the value (fillAmount after clamping it). When the value changes, NGUI's setters also mark
    /// the widget as changed so that it is rebuilt.
    /// </summary>
    public Type type { get { return mType; } set { mType = value; } }
    public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
    public bool invert { get { return mInvert; } set { mInvert = value; } }
    public Flip flip { get { return mFlip; } set { mFlip = value; } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName = string.Empty;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? string.Empty; } }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMat;
    [SerializeField] Shader mShader;
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture { get { return mTexture ?? (mMat != null ? mMat.mainTexture : null); } set { mTexture = value; } }
    public Material material { get { return mMat; } set { mMat = value; } }
    public Shader shader { get { return mShader ?? (mMat != null ? mMat.shader : null); } set { mShader = value; } }
    public Rect uvRect { get { return mRect; } set { mRect = value; } }
}
