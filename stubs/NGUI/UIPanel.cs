// Stand-in for NGUI's UIPanel, UIDrawCall.Clipping, UIRoot and UIAnchor: nothing is drawn or
// anchored; they keep the values the game sets (alpha, depth, clipping region and offset, anchor side).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] int mSortingOrder;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }
    public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
    public Vector4 finalClipRegion { get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); } }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

    public Scaling scalingStyle = Scaling.FixedSize;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    public int activeHeight { get { return scalingStyle == Scaling.PixelPerfect ? Mathf.Clamp(Screen.height, minimumHeight, maximumHeight) : manualHeight; } }
    public float pixelSizeAdjustment { get { return (float)activeHeight / Screen.height; } }
}

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Camera uiCamera;
    public GameObject container;
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public Vector2 relativeOffset = Vector2.zero;
    public Vector2 pixelOffset = Vector2.zero;
}

/// <summary>
/// Nothing here moves the camera; in NGUI a UIViewport sets its camera's viewport rect from the
/// topLeft and bottomRight transforms.
/// </summary>
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;
}

public class UIDraggableCamera : MonoBehaviour
{
    public Transform rootForBounds;
    public Vector2 scale = Vector2.one;
    public float scrollWheelFactor;
}

/// <summary>
/// Drags are not handled here, whereas NGUI passes them to draggableCamera to move the camera.
/// </summary>
public class UIDragCamera : MonoBehaviour
{
    public UIDraggableCamera draggableCamera;
}
