// Stand-in for Unity's MonoBehaviour, the base of every game script: coroutines, Invoke and the
// lifecycle messages (Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable,
// OnDestroy, ...) that the frame loop (EngineLoop) finds by name, whatever their visibility.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_EnableCalled;

        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            return StartCoroutineInternal(routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value != null ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return StartCoroutineInternal(routine, methodName);
        }

        Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
        {
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.m_Root == routine); }
        public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.m_MethodName == methodName); }
        public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }

        // ---- invoke ----
        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { EngineLoop.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { EngineLoop.CancelInvokes(this, methodName); }
        public bool IsInvoking() { return EngineLoop.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators (nested IEnumerators run on top) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly System.Collections.Generic.List<IEnumerator> m_Stack = new System.Collections.Generic.List<IEnumerator>();
        internal bool m_Done;
        internal int m_WaitFrame;           // resume only in a later frame than this
        internal float m_WaitUntilTime = -1f; // scaled time to wait for (WaitForSeconds)
        internal Func<bool> m_WaitCondition; // other waits (Coroutine, WWW, AsyncOperation)
        internal bool m_EndOfFrame;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>An operation that finishes later (Application.LoadLevelAsync): a coroutine yielding it waits until isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        public bool isDone { get { return m_IsDone; } }
        /// <summary>
        /// This is only ever 0 or 1, whereas Unity reports the fraction loaded in between.
        /// </summary>
        public float progress { get { return m_IsDone ? 1f : 0f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
