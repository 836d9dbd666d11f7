// Stand-in for UnityEngine.MonoBehaviour (engine): a script. Its message methods (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy, OnApplicationQuit), public or not, are found by name and called by the frame
// loop; coroutines, Invoke by name. An exception in a script is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Every script that has woken and is not destroyed, in the order woken.
        internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool awoken;
        internal bool started;
        // OnEnable has been called and OnDisable not since.
        internal bool on;
        private bool dying;

        // Awake when the object first runs (enabled or not); OnEnable / OnDisable as running-and-enabled changes.
        // Coroutines stop when the object stops running.
        internal void Sync()
        {
            bool running = !dying && !destroyed && gameObject.Running;
            if (running && !awoken)
            {
                awoken = true;
                all.Add(this);
                Call("Awake");
                running = !dying && !destroyed && gameObject.Running;
            }
            if (!running)
            {
                StopAllCoroutines();
            }
            bool want = running && enabled;
            if (want && !on)
            {
                on = true;
                Call("OnEnable");
            }
            else if (!want && on)
            {
                on = false;
                Call("OnDisable");
            }
        }

        internal void Die()
        {
            dying = true;
            Sync();
            if (awoken)
            {
                Call("OnDestroy");
            }
            StopAllCoroutines();
            Invocation.pending.RemoveAll(i => i.owner == this);
        }

        // The method of that name on the script's class or its bases (first found from the class down).
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        internal object Call(string name, object arg = null)
        {
            TryCall(name, arg, out object result);
            return result;
        }

        // False when the script has no such method; an exception it throws is logged.
        internal bool TryCall(string name, object arg, out object result)
        {
            result = null;
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null)
            {
                return false;
            }
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
                result = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        public static void print(object message) => Debug.Log(message);

        // Runs the routine up to its first yield now, then on from the frame loop. Not on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            if (FindMethod(GetType(), methodName) == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Begin(Call(methodName) as IEnumerator, methodName);
        }

        private Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!gameObject.Running)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, methodName, routine);
            Coroutine.running.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                routine.done = true;
            }
        }

        // Stops the coroutines started by that method's name.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in Coroutine.running)
            {
                if (co.owner == this && co.methodName == methodName)
                {
                    co.done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Coroutine.running)
            {
                if (co.owner == this)
                {
                    co.done = true;
                }
            }
        }

        // Calls the method by name after time seconds (scaled time; at the earliest next frame).
        public void Invoke(string methodName, float time)
        {
            Invocation.pending.Add(new Invocation(this, methodName, Time.now + time, Time.frameCount));
        }

        public bool IsInvoking(string methodName) => Invocation.pending.Exists(i => i.owner == this && i.methodName == methodName);

        public void CancelInvoke(string methodName) => Invocation.pending.RemoveAll(i => i.owner == this && i.methodName == methodName);
    }

    internal sealed class Invocation
    {
        internal static readonly List<Invocation> pending = new List<Invocation>();

        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        private readonly double due;
        private readonly int frame;

        internal Invocation(MonoBehaviour owner, string methodName, double due, int frame)
        {
            this.owner = owner;
            this.methodName = methodName;
            this.due = due;
            this.frame = frame;
        }

        // Calls the invocations that are due, each once.
        internal static void RunDue()
        {
            foreach (Invocation inv in pending.ToArray())
            {
                if (Time.frameCount > inv.frame && Time.now >= inv.due - 1e-6 && pending.Remove(inv))
                {
                    if (!inv.owner.TryCall(inv.methodName, null, out object _))
                    {
                        Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.methodName + " couldn't be called.");
                    }
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    // Resumes the coroutine once that much scaled time has passed.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Resumes the coroutine after LateUpdate.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A running coroutine: a stack of routines (a yielded IEnumerator runs nested inside its parent).
    // Any other yielded value (null, a number) waits one frame; a yielded Coroutine waits for it to finish.
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private object waitingFor;
        private int waitFrame;
        private double resumeAt;

        internal Coroutine(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = top.Current;
                waitFrame = Time.frameCount;
                resumeAt = Time.now + (waitingFor is WaitForSeconds w ? w.seconds : 0f);
                return;
            }
        }

        // Resumes the coroutines that are due: after Update, or (endOfFrame) after LateUpdate.
        internal static void RunDue(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                bool due;
                if (co.waitingFor is WaitForEndOfFrame)
                {
                    due = endOfFrame;
                }
                else if (co.waitingFor is Coroutine other)
                {
                    due = !endOfFrame && other.done;
                }
                else
                {
                    due = !endOfFrame && Time.frameCount > co.waitFrame && Time.now >= co.resumeAt - 1e-6;
                }
                if (due && !co.done)
                {
                    co.Step();
                }
            }
            running.RemoveAll(co => co.done);
        }
    }
}
