// Stand-in for NGUI's UITable and UIGrid: Reposition lays out the active children (all of them
// when hideInactive is off) in cells, sized by the widgets they hold (UITable) or by cellWidth and
// cellHeight (UIGrid), in sibling or name order; repositionNow asks for it at the next LateUpdate,
// and Start does it once, as NGUI does.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
    public delegate void OnReposition();

    public int columns;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;

    protected bool mReposition;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    protected virtual void Start() { Reposition(); }

    protected virtual void LateUpdate()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    public List<Transform> GetChildList() { return ChildList(transform, hideInactive, (int)sorting); }

    /// <summary>The children a table or grid lays out, in its sorting order (the two Sorting enums share their values).</summary>
    internal static List<Transform> ChildList(Transform parent, bool hideInactive, int sorting)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform t = parent.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        // Custom sorting keeps sibling order here, while NGUI sorts Custom lists with the
        // onCustomSort comparison.
        if (sorting == (int)Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == (int)Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == (int)Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        return list;
    }

    /// <summary>Bounds (min, max) of the widgets under t, in t's local space.</summary>
    internal static void WidgetBounds(Transform t, out Vector2 min, out Vector2 max)
    {
        bool any = false;
        min = max = Vector2.zero;
        foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>(true))
        {
            if (!w.gameObject.activeSelf && w.transform != t) continue;
            Vector3 p = t.InverseTransformPoint(w.transform.position);
            Vector2 po = w.pivotOffset;
            Vector2 lo = new Vector2(p.x - po.x * w.width, p.y - po.y * w.height);
            Vector2 hi = new Vector2(lo.x + w.width, lo.y + w.height);
            if (!any) { min = lo; max = hi; any = true; }
            else { min = Vector2.Min(min, lo); max = Vector2.Max(max, hi); }
        }
    }

    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> children = GetChildList();
        int cols = columns > 0 ? columns : children.Count;
        if (cols == 0) { if (onReposition != null) onReposition(); return; }
        int rows = (children.Count + cols - 1) / cols;
        float[] colWidth = new float[cols], rowHeight = new float[rows];
        Vector2[] mins = new Vector2[children.Count], maxs = new Vector2[children.Count];
        for (int i = 0; i < children.Count; i++)
        {
            WidgetBounds(children[i], out mins[i], out maxs[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], maxs[i].x - mins[i].x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], maxs[i].y - mins[i].y);
        }
        for (int i = 0; i < children.Count; i++)
        {
            int c = i % cols, r = i / cols;
            float x = padding.x, y = padding.y;
            for (int k = 0; k < c; k++) x += colWidth[k] + padding.x * 2f;
            for (int k = 0; k < r; k++) y += rowHeight[k] + padding.y * 2f;
            Vector3 pos = children[i].localPosition;
            pos.x = x - mins[i].x;
            pos.y = direction == Direction.Down ? -y - maxs[i].y : y - mins[i].y;
            children[i].localPosition = pos;
        }
        // keepWithinPanel is ignored here, while NGUI constrains the table to its panel's bounds
        // after repositioning.
        if (onReposition != null) onReposition();
    }
}

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool animateSmoothly;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public OnReposition onReposition;

    protected bool mReposition;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    protected virtual void Start() { Reposition(); }

    protected virtual void Update()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    public List<Transform> GetChildList() { return UITable.ChildList(transform, hideInactive, (int)sorting); }

    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> children = GetChildList();
        int x = 0, y = 0;
        foreach (Transform t in children)
        {
            float depth = t.localPosition.z;
            // CellSnap is laid out like Horizontal here, while NGUI snaps each child to its
            // nearest cell. animateSmoothly is also ignored: positions are set at once, where NGUI
            // springs children into place.
            t.localPosition = arrangement == Arrangement.Vertical
                ? new Vector3(cellWidth * y, -cellHeight * x, depth)
                : new Vector3(cellWidth * x, -cellHeight * y, depth);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        if (onReposition != null) onReposition();
    }
}
