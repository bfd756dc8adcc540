// Stand-in for NGUI's UIRect and UIWidget: nothing is drawn; a widget keeps its colour, alpha,
// depth, size and pivot, and UIWidgetContainer is the base of NGUI's non-drawing controls.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>The nearest UIRect above this one.</summary>
    public UIRect parent
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIRect r = t.GetComponent<UIRect>();
                if (r != null) return r;
            }
            return null;
        }
    }

    public Transform cachedTransform { get { return transform; } }
    public GameObject cachedGameObject { get { return gameObject; } }
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
    public bool isVisible { get { return enabled && gameObject.activeInHierarchy && mColor.a > 0.001f; } }
    public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

    /// <summary>Offset of the pivot inside the rectangle: (0,0) bottom-left to (1,1) top-right.</summary>
    public Vector2 pivotOffset
    {
        get
        {
            int i = (int)mPivot;
            return new Vector2(i % 3 * 0.5f, 1f - i / 3 * 0.5f);
        }
    }

    public void SetDimensions(int w, int h) { width = w; height = h; }
    /// <summary>
    /// Both do nothing here; NGUI snaps the widget to its pixel size and marks it for redrawing.
    /// </summary>
    public virtual void MakePixelPerfect() { }
    public virtual void MarkAsChanged() { }

    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        // Only the size follows the widget; NGUI also moves the box's centre to match the pivot.
        if (box != null) box.size = new Vector3(mWidth, mHeight, box.size.z);
    }
}
