// Stand-in for NGUI's EventDelegate: a callback kept as a delegate and, when its target is a
// MonoBehaviour, as target + method name (so that Instantiate copies it onto the copy); lists of them
// are what UIButton.onClick, UIInput.onChange/onSubmit, UITweener.onFinished and the like hold.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    public bool oneShot;
    [NonSerialized] Callback mCachedCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCachedCallback = null; } }
    public string methodName { get { return mMethodName; } set { mMethodName = value; mCachedCallback = null; } }
    public bool isValid { get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }
    public bool isEnabled { get { return isValid && (mTarget == null || mTarget.enabled); } }

    public void Set(Callback call)
    {
        mCachedCallback = call;
        if (call != null && call.Target is MonoBehaviour) { mTarget = (MonoBehaviour)call.Target; mMethodName = call.Method.Name; }
        else { mTarget = null; mMethodName = null; }
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        mCachedCallback = null;
    }

    public bool Execute()
    {
        if (mCachedCallback != null && (mCachedCallback.Target == null || !(mCachedCallback.Target is MonoBehaviour) || (object)mCachedCallback.Target == mTarget))
        {
            mCachedCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        for (Type t = mTarget.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            // Only parameterless methods are looked up by name in this stub; NGUI's EventDelegate
            // also binds methods that take arguments, filling them from its parameter list.
            MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m == null) continue;
            try { m.Invoke(mTarget, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return true;
        }
        Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
        return false;
    }

    public void Clear() { mTarget = null; mMethodName = null; mCachedCallback = null; }

    bool Matches(Callback call)
    {
        if (call == null) return false;
        if (mCachedCallback != null) return mCachedCallback.Equals(call);
        return (object)call.Target == mTarget && call.Method.Name == mMethodName;
    }

    public override string ToString()
    {
        if (mTarget != null) return mTarget.GetType().Name + "/" + mMethodName;
        return mCachedCallback != null ? mCachedCallback.Method.Name : null;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del == null) { i++; continue; }
            del.Execute();
            if (i >= list.Count) break;
            if (list[i] != del) continue;
            if (del.oneShot) { list.RemoveAt(i); continue; }
            i++;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null) return false;
        foreach (EventDelegate del in list) if (del != null && del.isValid) return true;
        return false;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list) if (d != null && d.Matches(callback)) return d;
        EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        // Every call adds a new copy in this stub; NGUI's Add first returns without adding when
        // the list already holds an equal delegate.
        EventDelegate copy = new EventDelegate { mTarget = ev.mTarget, mMethodName = ev.mMethodName, mCachedCallback = ev.mCachedCallback, oneShot = oneShot };
        list.Add(copy);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
            if (list[i] != null && list[i].Matches(callback)) { list.RemoveAt(i); return true; }
        return false;
    }
}
