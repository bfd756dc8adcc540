// Engine-side helper (no Unity counterpart): finds a script's message methods by name through its
// class hierarchy, whatever their visibility, and calls them as Unity does, logging exceptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most derived method of that name taking 0 or 1 parameter; one with preferredArgs parameters wins within a class.
        /// preferredArgs -1: only parameterless methods.</summary>
        internal static MethodInfo Find(Type type, string name, int preferredArgs)
        {
            var key = (type, name, preferredArgs);
            MethodInfo found;
            if (s_Cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo other = null;
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == Math.Max(preferredArgs, 0)) { found = m; break; }
                    if (preferredArgs >= 0 && n <= 1 && other == null) other = m;
                }
                if (found == null) found = other;
                if (found != null) break;
            }
            s_Cache[key] = found;
            return found;
        }

        /// <summary>Calls the method on the behaviour; a coroutine method is started as a coroutine. Exceptions are logged.</summary>
        static readonly Dictionary<MethodInfo, ParameterInfo[]> s_Params = new Dictionary<MethodInfo, ParameterInfo[]>();

        internal static object Call(MonoBehaviour mb, MethodInfo m, object arg, bool hasArg)
        {
            object[] args = null;
            ParameterInfo[] ps;
            if (!s_Params.TryGetValue(m, out ps)) s_Params[m] = ps = m.GetParameters();
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                object a = hasArg ? arg : null;
                if (a == null && pt.IsValueType) a = Activator.CreateInstance(pt);
                else if (a != null && !pt.IsInstanceOfType(a))
                {
                    try { a = Convert.ChangeType(a, pt); }
                    catch { Debug.LogError("Failed to call function " + m.Name + " of class " + mb.GetType().Name + ": wrong parameter type " + arg.GetType().Name); return null; }
                }
                args = new[] { a };
            }
            object result = null;
            try { result = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); return null; }
            catch (Exception e) { Debug.LogException(e, mb); return null; }
            IEnumerator routine = result as IEnumerator;
            if (routine != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType) && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
                EngineLoop.StartCoroutine(mb, routine, m.Name);
            return result;
        }

        /// <summary>Calls a lifecycle message (no parameters) if the script has it.</summary>
        internal static void CallLifecycle(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, -1);
            if (m != null) Call(mb, m, null, false);
        }

        /// <summary>SendMessage to every script on the object; true if some script has the method.</summary>
        internal static bool Send(GameObject go, string methodName, object value)
        {
            if (go == null || go.m_Destroyed) return false;
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = Find(mb.GetType(), methodName, value != null ? 1 : 0);
                if (m == null) continue;
                any = true;
                Call(mb, m, value, value != null);
            }
            return any;
        }
    }
}
