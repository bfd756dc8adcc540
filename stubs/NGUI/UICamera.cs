// Stand-in for NGUI's UICamera, the event system. There is no mouse: Click(go) does what a touch on
// go does in NGUI (select it, OnPress true, OnPress false, OnClick), and Hold(go, seconds, move) what a
// press held and moved does (OnPress, OnDragStart, OnDrag each frame, OnDragEnd, OnPress false; the
// drag messages go to currentTouch.dragged, which a drag-and-drop item may set to its clone),
// sending each message to every script on go (SendMessage, DontRequireReceiver), so that
// UIEventListener, UIButton and the game's own handlers run. Notify is NGUI's message sender. Return pressed sends OnSubmit to the
// selected object, as NGUI's keyboard handling does.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ClickNotification { None, Always, BasedOnDelta }
    public enum EventType { World_3D, UI_3D, World_2D, UI_2D }

    public class MouseOrTouch
    {
        public Vector2 pos, lastPos, delta, totalDelta;
        public Camera pressedCam;
        public GameObject last, current, pressed, dragged;
        public float clickTime;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool touchBegan = true, pressStarted, dragStarted;
    }

    public static List<UICamera> list = new List<UICamera>();
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static RaycastHit lastHit;
    public static Vector2 lastTouchPosition = Vector2.zero;
    public static Camera currentCamera;
    public static UICamera current;
    public static GameObject hoveredObject;
    public static GameObject genericEventHandler;
    public static GameObject fallThrough;
    public static KeyCode currentKey = KeyCode.None;

    static GameObject s_Selected;

    public EventType eventType = EventType.UI_3D;
    public LayerMask eventReceiverMask = -1;
    public bool useMouse = true, useTouch = true, useKeyboard = true, useController = true;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    public static Camera mainCamera
    {
        get
        {
            UICamera mouse = list.Count > 0 ? list[0] : null;
            return mouse != null ? mouse.cachedCamera : null;
        }
    }

    public static bool isOverUI { get { return currentTouch != null && currentTouch.current != null; } }
    public static bool inputHasFocus { get { return s_Selected != null && s_Selected.GetComponent<UIInput>() != null; } }

    /// <summary>The selected object: setting it sends OnSelect(false) to the old one and OnSelect(true) to the new one.</summary>
    public static GameObject selectedObject
    {
        get { return s_Selected; }
        set
        {
            if (s_Selected == value) return;
            GameObject old = s_Selected;
            s_Selected = value;
            if (old != null) Notify(old, "OnSelect", false);
            if (s_Selected != null) Notify(s_Selected, "OnSelect", true);
        }
    }

    void Awake() { list.Add(this); }
    void OnDestroy() { list.Remove(this); }

    void Update()
    {
        if (list.Count == 0 || list[0] != this || s_Selected == null) return;
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            currentKey = KeyCode.Return;
            Notify(s_Selected, "OnSubmit", null);
            currentKey = KeyCode.None;
        }
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        if (genericEventHandler != null && genericEventHandler != go)
            genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A touch on go: false when go is missing or inactive, or all its colliders are disabled.</summary>
    public static bool Click(GameObject go)
    {
        MouseOrTouch touch = Press(go);
        if (touch == null) return false;
        Send(touch, () => Notify(go, "OnPress", false));
        Send(touch, () => Notify(go, "OnClick", null));
        return true;
    }

    /// <summary>
    /// A press held on go for some seconds while it moves by move (screen pixels), then lifted: OnPress,
    /// OnDragStart, OnDrag with each frame's share of the move, OnDragEnd, OnPress false. False as Click.
    /// </summary>
    public static bool Hold(GameObject go, float seconds, Vector2 move)
    {
        MouseOrTouch touch = Press(go);
        if (touch == null) return false;
        touch.dragged = go;
        Send(touch, () => Notify(go, "OnDragStart", null));
        int frames = Mathf.Max(1, Mathf.CeilToInt(seconds * 30f - 1e-3f));
        Vector2 step = move / frames;
        for (int i = 0; i < frames && !EngineLoop.HasQuit; i++)
        {
            touch.delta = step;
            touch.lastPos = touch.pos;
            touch.pos += step;
            touch.totalDelta += step;
            touch.dragStarted = true;
            lastTouchPosition = touch.pos;
            Send(touch, () => Notify(touch.dragged, "OnDrag", step));
            EngineLoop.Step();
        }
        Send(touch, () => Notify(touch.dragged, "OnDragEnd", null));
        Send(touch, () => Notify(go, "OnPress", false));
        return true;
    }

    static MouseOrTouch Press(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return null;
        Collider[] colliders = go.GetComponents<Collider>();
        if (colliders.Length > 0 && System.Array.TrueForAll(colliders, c => !c.enabled)) return null;

        UICamera cam = list.Count > 0 ? list[0] : null;
        Camera camera = cam != null ? cam.cachedCamera : null;
        Vector3 screen = camera != null ? camera.WorldToScreenPoint(go.transform.position) : Vector3.zero;
        MouseOrTouch touch = new MouseOrTouch { pos = screen, lastPos = screen, current = go, pressed = go, last = go, pressedCam = camera, clickTime = Time.unscaledTime };
        lastTouchPosition = screen;
        lastHit = new RaycastHit { point = go.transform.position, normal = Vector3.back };
        lastHit.m_Collider = colliders.Length > 0 ? colliders[0] : null;
        hoveredObject = go;
        Send(touch, () =>
        {
            touch.pressStarted = true;
            Notify(go, "OnPress", true);
            selectedObject = go;
            touch.pressStarted = false;
        });
        return touch;
    }

    /// <summary>Runs an event of the touch with currentTouch set, as NGUI does while it sends one.</summary>
    static void Send(MouseOrTouch touch, System.Action send)
    {
        current = list.Count > 0 ? list[0] : null;
        currentCamera = touch.pressedCam;
        currentTouchID = -1;
        currentTouch = touch;
        try { send(); }
        finally
        {
            currentTouch = null;
            currentTouchID = -100;
            current = null;
        }
    }
}
