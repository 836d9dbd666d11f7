// Stand-in for UnityEngine.Events (engine): UnityEvent and the calls wired to it in the editor (kept as data, so
// Instantiate copies them and points them at the clones).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    // A call wired in the editor: a method of the target, by name.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    public abstract class UnityEventBase
    {
        // The editor-wired calls (a view's "onClick": [...]), serialized.
        internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

        internal void AddPersistentListener(Object target, string methodName) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });

        // The instance method of that name (public or not) on the type or its bases taking at most one argument;
        // one taking an argument of argType is preferred when there is one.
        internal static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            MethodInfo found = null;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.GetParameters().Length > 1)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && argType != null && ps[0].ParameterType.IsAssignableFrom(argType))
                    {
                        return m;
                    }
                    found = found ?? m;
                }
            }
            return found;
        }

        // Each wired call whose target is alive; a method taking an argument gets the event's (or its default).
        protected void InvokePersistent(Type argType, object arg)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target == null)
                {
                    continue;
                }
                MethodInfo m = FindMethod(call.target.GetType(), call.methodName, argType);
                if (m == null)
                {
                    Debug.LogError("UnityEvent: no method " + call.methodName + " on " + call.target);
                    continue;
                }
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    Type p = m.GetParameters()[0].ParameterType;
                    args = new[] { argType != null && p.IsAssignableFrom(argType) ? arg : p.IsValueType ? Activator.CreateInstance(p) : null };
                }
                m.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void Invoke() => InvokePersistent(null, null);
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) => InvokePersistent(typeof(T0), arg0);
    }
}
