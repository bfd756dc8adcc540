// Stand-in for iTween: MoveTo / MoveBy / ScaleTo / RotateTo / ShakePosition really animate the object
// over "time" (or at "speed") after "delay", along "path" points when given, shaped by "easetype",
// then call "oncomplete" (with "oncompleteparams") by SendMessage on "oncompletetarget" or the object
// itself, and remove themselves. Stop(go) cancels them. The camera fades draw nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack,
        easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    public enum LoopType { none, loop, pingPong }

    public string type;
    Hashtable mArgs;
    Vector3[] mPath;
    Vector3 mStartScale, mShakeAmount, mShakeOrigin, mEndEuler, mStartEuler;
    float mTime, mDelay, mElapsed = -1f;
    bool mLocal, mPrepared;
    EaseType mEase = EaseType.easeOutExpo;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
        for (int i = 0; i < args.Length - 1; i += 2) h.Add(args[i], args[i + 1]);
        return h;
    }

    static Hashtable Lower(Hashtable args)
    {
        Hashtable h = new Hashtable();
        foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLowerInvariant()] = e.Value;
        return h;
    }

    static void Launch(GameObject target, Hashtable args, string type)
    {
        if (target == null) return;
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.mArgs = Lower(args ?? new Hashtable());
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "moveto"); }
    public static void MoveBy(GameObject target, Vector3 amount, float time) { MoveBy(target, Hash("amount", amount, "time", time)); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "moveby"); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scaleto"); }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotateto"); }
    public static void ShakePosition(GameObject target, Vector3 amount, float time) { ShakePosition(target, Hash("amount", amount, "time", time)); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shakeposition"); }

    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>()) { t.enabled = false; Destroy(t); }
    }
    public static void Stop(GameObject target, string type)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>())
            if (t.type != null && t.type.StartsWith(type.ToLowerInvariant())) { t.enabled = false; Destroy(t); }
    }

    /// <summary>
    /// This returns null, while iTween returns the GameObject of the fade it creates.
    /// </summary>
    public static GameObject CameraFadeAdd() { return null; }
    public static void CameraFadeTo(float amount, float time) { }
    public static void CameraFadeFrom(float amount, float time) { }
    public static void CameraFadeDestroy() { }

    float F(string key, float def) { return mArgs.ContainsKey(key) ? Convert.ToSingle(mArgs[key]) : def; }
    bool B(string key, bool def) { return mArgs.ContainsKey(key) ? Convert.ToBoolean(mArgs[key]) : def; }

    Vector3 V(string key, Vector3 current)
    {
        object v = mArgs[key];
        if (v is Transform) return mLocal ? ((Transform)v).localPosition : ((Transform)v).position;
        if (v is Vector3) return (Vector3)v;
        return current;
    }

    Vector3 Position { get { return mLocal ? transform.localPosition : transform.position; } set { if (mLocal) transform.localPosition = value; else transform.position = value; } }

    void Prepare()
    {
        mPrepared = true;
        mDelay = F("delay", 0f);
        mTime = F("time", 1f);
        mLocal = B("islocal", false);
        if (mArgs.ContainsKey("easetype"))
        {
            object e = mArgs["easetype"];
            if (e is EaseType) mEase = (EaseType)e;
            else Enum.TryParse(e.ToString(), true, out mEase);
        }
        if (type == "shakeposition") mEase = EaseType.linear;
        Vector3 start = Position;
        if (type == "moveto" || type == "moveby")
        {
            List<Vector3> points = new List<Vector3> { start };
            object path = mArgs["path"];
            if (path is Vector3[]) points.AddRange((Vector3[])path);
            else if (path is Transform[]) foreach (Transform t in (Transform[])path) points.Add(mLocal ? t.localPosition : t.position);
            else if (type == "moveby") points.Add(start + (mArgs.ContainsKey("amount") ? (Vector3)mArgs["amount"] : Vector3.zero));
            else
            {
                Vector3 end = V("position", start);
                if (mArgs.ContainsKey("x")) end.x = F("x", end.x);
                if (mArgs.ContainsKey("y")) end.y = F("y", end.y);
                if (mArgs.ContainsKey("z")) end.z = F("z", end.z);
                points.Add(end);
            }
            mPath = points.ToArray();
            if (mArgs.ContainsKey("speed"))
            {
                float length = 0f;
                for (int i = 1; i < mPath.Length; i++) length += Vector3.Distance(mPath[i - 1], mPath[i]);
                float speed = F("speed", 1f);
                mTime = speed > 0f ? length / speed : 0f;
            }
        }
        else if (type == "scaleto")
        {
            mStartScale = transform.localScale;
            object s = mArgs["scale"];
            Vector3 end = s is Transform ? ((Transform)s).localScale : s is Vector3 ? (Vector3)s : mStartScale;
            mPath = new[] { mStartScale, end };
        }
        else if (type == "rotateto")
        {
            mStartEuler = mLocal ? transform.localEulerAngles : transform.eulerAngles;
            object r = mArgs["rotation"];
            mEndEuler = r is Transform ? (mLocal ? ((Transform)r).localEulerAngles : ((Transform)r).eulerAngles) : r is Vector3 ? (Vector3)r : mStartEuler;
        }
        else if (type == "shakeposition")
        {
            mShakeOrigin = start;
            mShakeAmount = mArgs.ContainsKey("amount") ? (Vector3)mArgs["amount"] : Vector3.zero;
        }
    }

    void Update()
    {
        if (!mPrepared) Prepare();
        // looptype, onstart and onupdate are never read, so a tween here plays once and only
        // oncomplete is sent. iTween loops or ping-pongs and also sends those messages.
        float dt = B("ignoretimescale", false) ? Time.unscaledDeltaTime : Time.deltaTime;
        if (mElapsed < 0f) { mElapsed = 0f; if (mDelay > 0f) return; }
        mElapsed += dt;
        if (mElapsed < mDelay) return;
        float t = mTime > 0f ? Mathf.Clamp01((mElapsed - mDelay) / mTime) : 1f;
        Apply(Ease(mEase, t), t >= 1f);
        if (t >= 1f) Complete();
    }

    void Apply(float k, bool done)
    {
        switch (type)
        {
            case "moveto":
            case "moveby":
                // A path's points are joined by straight lines here, while iTween runs a path
                // through a Catmull-Rom curve, so a path of three or more points takes a rounded
                // route there.
                Position = PathPoint(k);
                break;
            case "scaleto":
                transform.localScale = Vector3.LerpUnclamped(mPath[0], mPath[1], k);
                break;
            case "rotateto":
                Vector3 e = new Vector3(Mathf.LerpAngle(mStartEuler.x, mEndEuler.x, k), Mathf.LerpAngle(mStartEuler.y, mEndEuler.y, k), Mathf.LerpAngle(mStartEuler.z, mEndEuler.z, k));
                if (mLocal) transform.localEulerAngles = e; else transform.eulerAngles = e;
                break;
            case "shakeposition":
                Position = done ? mShakeOrigin : mShakeOrigin + Vector3.Scale(mShakeAmount, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))) * (1f - k);
                break;
        }
    }

    /// <summary>The point at fraction k of the path's length (straight segments between the points).</summary>
    Vector3 PathPoint(float k)
    {
        if (mPath.Length == 1) return mPath[0];
        float total = 0f;
        for (int i = 1; i < mPath.Length; i++) total += Vector3.Distance(mPath[i - 1], mPath[i]);
        if (total <= 0f) return mPath[mPath.Length - 1];
        float target = k * total;
        for (int i = 1; i < mPath.Length; i++)
        {
            float seg = Vector3.Distance(mPath[i - 1], mPath[i]);
            if (target <= seg || i == mPath.Length - 1) return Vector3.LerpUnclamped(mPath[i - 1], mPath[i], seg > 0f ? target / seg : 1f);
            target -= seg;
        }
        return mPath[mPath.Length - 1];
    }

    void Complete()
    {
        enabled = false;
        Destroy(this);
        if (!mArgs.ContainsKey("oncomplete")) return;
        object targetArg = mArgs["oncompletetarget"];
        GameObject target = targetArg as GameObject ?? gameObject;
        object param = mArgs.ContainsKey("oncompleteparams") ? mArgs["oncompleteparams"] : null;
        target.SendMessage(mArgs["oncomplete"].ToString(), param, SendMessageOptions.DontRequireReceiver);
    }

    static float Ease(EaseType e, float t)
    {
        switch (e)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return -t * (t - 2f);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
            case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInOutExpo:
                if (t <= 0f || t >= 1f) return t;
                return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
            // Every curve not listed above (quart, quint, circ, spring, bounce, back, elastic and
            // punch) falls back to easeInOutQuad here, whereas iTween gives each its own curve.
            default: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
        }
    }
}
