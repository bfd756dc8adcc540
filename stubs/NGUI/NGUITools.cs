// Stand-in for NGUI's NGUITools: adding children (instantiated prefabs take the parent's layer and
// a local identity transform), activation, layers, depth ordering (BringForward/PushBack move a
// window's panels, or its widgets, above or below the others) and finding components in parents.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent) { return AddChild(parent, true); }

    public static GameObject AddChild(GameObject parent, bool undo)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab, parent != null ? parent.transform : null, false);
        if (go != null)
        {
            go.name = prefab.name;
            if (parent != null)
            {
                Transform t = go.transform;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
            }
        }
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        // The object keeps the full type name in this stub; NGUI names it after the type with a
        // leading UI dropped, so AddChild<UISprite> gives Sprite.
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }
    /// <summary>
    /// compatibilityMode is ignored in this stub; NGUI, when activating in compatibility mode with
    /// every child inactive, also activates the children recursively.
    /// </summary>
    public static void SetActive(GameObject go, bool state, bool compatibilityMode) { if (go != null) go.SetActive(state); }
    public static void SetActiveSelf(GameObject go, bool state) { if (go != null) go.SetActive(state); }
    public static void SetActiveChildren(GameObject go, bool state)
    {
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++) t.GetChild(i).gameObject.SetActive(state);
    }
    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
    }

    public static void SetChildLayer(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component { return trans != null ? FindInParents<T>(trans.gameObject) : null; }

    public static string GetHierarchy(GameObject obj)
    {
        if (obj == null) return string.Empty;
        string path = obj.name;
        for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.name + "\\" + path;
        return path;
    }

    /// <summary>Adds to the depth of the object's panels (or, without panels, of its widgets); 1 panels changed, 2 widgets, 0 nothing.</summary>
    public static int AdjustDepth(GameObject go, int adjustment)
    {
        if (go == null) return 0;
        UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
        if (panels.Length > 0)
        {
            foreach (UIPanel p in panels) p.depth += adjustment;
            return 1;
        }
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        foreach (UIWidget w in widgets) w.depth += adjustment;
        return widgets.Length > 0 ? 2 : 0;
    }

    public static void BringForward(GameObject go)
    {
        int val = AdjustDepth(go, 1000);
        if (val == 1) NormalizePanelDepths(); else if (val == 2) NormalizeWidgetDepths();
    }

    public static void PushBack(GameObject go)
    {
        int val = AdjustDepth(go, -1000);
        if (val == 1) NormalizePanelDepths(); else if (val == 2) NormalizeWidgetDepths();
    }

    public static void NormalizeDepths() { NormalizeWidgetDepths(); NormalizePanelDepths(); }

    public static void NormalizePanelDepths() { Normalize(Object.FindObjectsOfType<UIPanel>(), p => p.depth, (p, d) => p.depth = d); }
    public static void NormalizeWidgetDepths() { Normalize(Object.FindObjectsOfType<UIWidget>(), w => w.depth, (w, d) => w.depth = d); }

    static void Normalize<T>(T[] list, System.Func<T, int> get, System.Action<T, int> set)
    {
        if (list.Length == 0) return;
        List<T> sorted = new List<T>(list);
        sorted.Sort((a, b) => get(a).CompareTo(get(b)));
        int start = 0, last = get(sorted[0]);
        foreach (T item in sorted)
        {
            int d = get(item);
            if (d != last) { last = d; ++start; }
            set(item, start);
        }
    }

    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        // This stub always calls Object.Destroy; NGUI's Destroy uses DestroyImmediate when the
        // application is not playing.
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj) { if (obj != null) Object.DestroyImmediate(obj); }
}
