// Stand-in for the engine's Animator, AnimatorStateInfo, RuntimeAnimatorController and StateMachineBehaviour
// (UnityEngine): no poses; a plain state machine of named states, switched by triggers, bools, Play and state
// lengths, that calls animation events and the states' StateMachineBehaviours.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullCompletely = 2,
    }

    // An animator controller asset, as its Resources JSON gives it:
    // { "default": "BaseLayer.idle",
    //   "states": [ { "name": "BaseLayer.jump", "length": 0.8, "next": "BaseLayer.run",
    //                 "behaviours": ["AnimatorStateCallBack"],
    //                 "events": [ { "time": 0.5, "function": "EndJump", "parameter": "" } ] } ],
    //   "transitions": [ { "from": "Any", "to": "BaseLayer.jump", "trigger": "JumpTrigger",
    //                      "ifTrue": "IsGround", "ifFalse": "IsDead" } ] }
    // A state with a length goes on to "next" after that many seconds, or loops when it has none; a state
    // without one stays until a transition or Play. A transition fires when all it names hold (its trigger
    // is set; the bools named by ifTrue/ifFalse are true/false) and consumes the trigger; "from" is a state,
    // a sub-state machine (a name prefix) or "Any"; the first that fires, in order, wins.
    public class RuntimeAnimatorController : Object
    {
        [Serializable]
        public class State
        {
            public string name;
            public float length;
            public string next;
            public string[] behaviours;
            public Event[] events;
        }

        [Serializable]
        public class Event
        {
            public float time;
            public string function;
            public string parameter;
        }

        [Serializable]
        public class Transition
        {
            public string from;
            public string to;
            public string trigger;
            public string ifTrue;
            public string ifFalse;
        }

        public string @default;
        public State[] states = new State[0];
        public Transition[] transitions = new Transition[0];

        // The state with this full name ("BaseLayer.fly.fly") or last part ("fly").
        internal State Find(string name)
        {
            foreach (State s in states)
            {
                if (s.name == name || s.name.EndsWith("." + name, StringComparison.Ordinal))
                {
                    return s;
                }
            }
            return null;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string fullName;

        internal AnimatorStateInfo(string fullName)
        {
            this.fullName = fullName;
        }

        // Matches the full name ("BaseLayer.run") or the state's own name ("run").
        public bool IsName(string name)
        {
            if (fullName == null)
            {
                return false;
            }
            return fullName == name || fullName.Substring(fullName.LastIndexOf('.') + 1) == name;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        // Animators step from the frame loop after the scripts' Update and before LateUpdate, as in the engine.
        static Animator()
        {
            EngineLoop.AfterUpdate += StepAll;
        }

        private static void StepAll()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Animator animator && !animator.destroyed)
                    {
                        animator.Step(Time.deltaTime);
                    }
                }
            }
        }

        private RuntimeAnimatorController m_Controller;

        // Run-time state, made on first use so that a copy of the animator starts afresh.
        [NonSerialized] private Dictionary<string, bool> bools;
        [NonSerialized] private Dictionary<string, float> floats;
        [NonSerialized] private HashSet<string> triggers;
        [NonSerialized] private Dictionary<RuntimeAnimatorController.State, List<StateMachineBehaviour>> behaviours;
        [NonSerialized] private RuntimeAnimatorController.State current;
        [NonSerialized] private float stateTime;
        [NonSerialized] private string pendingPlay;

        public float speed { get; set; } = 1f;

        public AnimatorCullingMode cullingMode { get; set; }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set
            {
                m_Controller = value;
                Rewind();
                behaviours = null;
            }
        }

        private Dictionary<string, bool> Bools => bools ?? (bools = new Dictionary<string, bool>());
        private Dictionary<string, float> Floats => floats ?? (floats = new Dictionary<string, float>());
        private HashSet<string> Triggers => triggers ?? (triggers = new HashSet<string>());

        public void SetTrigger(string name) => Triggers.Add(name);

        public void ResetTrigger(string name) => Triggers.Remove(name);

        public void SetBool(string name, bool value) => Bools[name] = value;

        public void SetFloat(string name, float value) => Floats[name] = value;

        // Goes to the state (full or own name) on the next step.
        public void Play(string stateName) => pendingPlay = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return current == null ? default : new AnimatorStateInfo(current.name);
        }

        // This animator's own instances of the controller's behaviours of type T.
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            List<T> found = new List<T>();
            foreach (List<StateMachineBehaviour> list in Behaviours().Values)
            {
                foreach (StateMachineBehaviour b in list)
                {
                    if (b is T t)
                    {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }

        // One frame of dt seconds (times speed). A disabled or inactive animator stands still and starts
        // again from its default state and cleared parameters when it comes back, as in the engine.
        internal void Step(float dt)
        {
            if (m_Controller == null)
            {
                return;
            }
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Rewind();
                return;
            }
            if (current == null && pendingPlay == null)
            {
                pendingPlay = m_Controller.@default;
            }
            if (pendingPlay != null)
            {
                string name = pendingPlay;
                pendingPlay = null;
                Switch(m_Controller.Find(name));
            }
            for (int guard = 0; guard < 8 && current != null; guard++)
            {
                RuntimeAnimatorController.Transition t = FindTransition();
                if (t == null)
                {
                    break;
                }
                if (!string.IsNullOrEmpty(t.trigger))
                {
                    Triggers.Remove(t.trigger);
                }
                Switch(m_Controller.Find(t.to));
            }
            if (current == null)
            {
                return;
            }
            RuntimeAnimatorController.State state = current;
            float from = stateTime;
            stateTime += dt * speed;
            FireEvents(state, from, stateTime);
            if (current == state && state.length > 0f && !string.IsNullOrEmpty(state.next) && stateTime >= state.length)
            {
                Switch(m_Controller.Find(state.next));
            }
        }

        private void Rewind()
        {
            current = null;
            stateTime = 0f;
            pendingPlay = null;
            bools = null;
            floats = null;
            triggers = null;
        }

        private RuntimeAnimatorController.Transition FindTransition()
        {
            foreach (RuntimeAnimatorController.Transition t in m_Controller.transitions)
            {
                bool fromHere = t.from == "Any"
                    ? t.to != current.name
                    : t.from == current.name || current.name.StartsWith(t.from + ".", StringComparison.Ordinal);
                if (!fromHere)
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(t.trigger) && !Triggers.Contains(t.trigger))
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(t.ifTrue) && !(Bools.TryGetValue(t.ifTrue, out bool on) && on))
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(t.ifFalse) && Bools.TryGetValue(t.ifFalse, out bool off) && off)
                {
                    continue;
                }
                return t;
            }
            return null;
        }

        private void Switch(RuntimeAnimatorController.State next)
        {
            if (next == null)
            {
                return;
            }
            RuntimeAnimatorController.State previous = current;
            if (previous != null)
            {
                AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
                CallBehaviours(previous, b => b.OnStateExit(this, info, 0));
            }
            current = next;
            stateTime = 0f;
            AnimatorStateInfo entered = GetCurrentAnimatorStateInfo(0);
            CallBehaviours(next, b => b.OnStateEnter(this, entered, 0));
        }

        // Events whose time falls in [from, to), each loop of a looping state again.
        private void FireEvents(RuntimeAnimatorController.State state, float from, float to)
        {
            if (state.events == null)
            {
                return;
            }
            bool loops = state.length > 0f && string.IsNullOrEmpty(state.next);
            int firstLoop = loops ? (int)(from / state.length) : 0;
            int lastLoop = loops ? (int)(to / state.length) : 0;
            for (int loop = firstLoop; loop <= lastLoop; loop++)
            {
                foreach (RuntimeAnimatorController.Event e in state.events)
                {
                    float t = loop * state.length + e.time;
                    if (t >= from && t < to && current == state && enabled)
                    {
                        CallFunction(e);
                    }
                }
            }
        }

        // Calls the event's method on every script of this object that has it, with the event's parameter
        // when it takes one.
        private void CallFunction(RuntimeAnimatorController.Event e)
        {
            bool found = false;
            foreach (MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = MonoBehaviour.FindMethod(script.GetType(), e.function);
                if (method == null || script == null)
                {
                    continue;
                }
                found = true;
                ParameterInfo[] ps = method.GetParameters();
                object arg = null;
                if (ps.Length == 1)
                {
                    Type type = ps[0].ParameterType;
                    arg = !string.IsNullOrEmpty(e.parameter) ? Convert.ChangeType(e.parameter, type)
                        : type.IsValueType ? Activator.CreateInstance(type) : type == typeof(string) ? "" : null;
                }
                script.TryCall(e.function, arg, out object _);
            }
            if (!found)
            {
                Debug.LogError("AnimationEvent '" + e.function + "' has no receiver on " + name);
            }
        }

        private void CallBehaviours(RuntimeAnimatorController.State state, Action<StateMachineBehaviour> call)
        {
            if (!Behaviours().TryGetValue(state, out List<StateMachineBehaviour> list))
            {
                return;
            }
            foreach (StateMachineBehaviour b in list)
            {
                try
                {
                    call(b);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }

        // The behaviours the controller names, one instance per state, made on first use.
        private Dictionary<RuntimeAnimatorController.State, List<StateMachineBehaviour>> Behaviours()
        {
            if (behaviours != null)
            {
                return behaviours;
            }
            behaviours = new Dictionary<RuntimeAnimatorController.State, List<StateMachineBehaviour>>();
            if (m_Controller == null)
            {
                return behaviours;
            }
            foreach (RuntimeAnimatorController.State state in m_Controller.states)
            {
                List<StateMachineBehaviour> list = new List<StateMachineBehaviour>();
                foreach (string typeName in state.behaviours ?? new string[0])
                {
                    Type type = ViewLoader.FindType(typeName);
                    if (type == null || !typeof(StateMachineBehaviour).IsAssignableFrom(type))
                    {
                        Debug.LogError("StateMachineBehaviour type not found: " + typeName);
                        continue;
                    }
                    list.Add((StateMachineBehaviour)Activator.CreateInstance(type, true));
                }
                behaviours[state] = list;
            }
            return behaviours;
        }
    }
}
