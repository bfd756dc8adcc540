// Stand-in for NGUI's UIDragDropItem: an item that can be dragged and dropped. With no pointer the
// drag is carried by the NGUI messages: OnDragStart (with cloneOnDrag, on a copy beside the item,
// which becomes the touch's dragged object), OnDrag(delta) moving the item, OnDragEnd dropping it
// onto UICamera.hoveredObject through OnDragDropRelease(surface), which subclasses override; a
// dropped copy is destroyed.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    public enum Restriction { None, Horizontal, Vertical, PressAndHold }

    public Restriction restriction = Restriction.None;
    public bool cloneOnDrag;
    public float pressAndHoldDelay = 1f;

    protected Transform mTrans;
    protected Transform mParent;
    protected bool mDragging;

    protected virtual void Start() { mTrans = transform; }

    protected virtual void OnDragStart()
    {
        if (!enabled) return;
        if (cloneOnDrag)
        {
            GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
            clone.transform.localPosition = transform.localPosition;
            if (UICamera.currentTouch != null) UICamera.currentTouch.dragged = clone;
            clone.GetComponent<UIDragDropItem>().StartDragging();
        }
        else StartDragging();
    }

    void StartDragging()
    {
        if (mTrans == null) mTrans = transform;
        mParent = mTrans.parent;
        mDragging = true;
        OnDragDropStart();
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (!mDragging) return;
        // This stub zeroes one axis and ignores PressAndHold, while NGUI uses restriction only to
        // decide whether a drag starts.
        if (restriction == Restriction.Horizontal) delta.y = 0f;
        else if (restriction == Restriction.Vertical) delta.x = 0f;
        OnDragDropMove(delta);
    }

    protected virtual void OnDragEnd()
    {
        if (!mDragging) return;
        mDragging = false;
        OnDragDropRelease(UICamera.hoveredObject);
    }

    protected virtual void OnDragDropStart() { }

    protected virtual void OnDragDropMove(Vector3 delta) { mTrans.localPosition += delta; }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (cloneOnDrag) Destroy(gameObject);
        else if (mParent != null && mTrans.parent != mParent) mTrans.parent = mParent;
    }
}
