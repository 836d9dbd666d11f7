// Stand-in for UnityEngine.GameObject (engine): components, active state, tag and layer, Find among active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every GameObject not destroyed, in the order made.
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool dying;

        // Set on the root of an asset's hierarchy (a prefab, as the view loader builds it): its objects are
        // outside the scene, so its scripts never wake, run, or show in Find. Instantiate makes live clones.
        internal bool isAsset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            AddRaw(transform);
            all.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf => active;

        // Active itself and all its parents, in the scene (an asset's objects are not), not destroyed.
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active)
                {
                    return false;
                }
                Transform p = transform.parent;
                return p == null ? !isAsset : p.gameObject.activeInHierarchy;
            }
        }

        // Its behaviours get messages: active in the hierarchy and not being destroyed.
        internal bool Running => activeInHierarchy && !dying;

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Refresh(this);
            }
        }

        // Brings the behaviours of go and its children in line with their state: Awake and OnEnable when
        // they start running, OnDisable when they stop.
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                (c as MonoBehaviour)?.Sync();
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // The components named by [RequireComponent] come first. A RectTransform takes the Transform's place.
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            AddRaw(c);
            (c as MonoBehaviour)?.Sync();
            return c;
        }

        internal void AddRaw(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        private void ReplaceTransform(Transform t)
        {
            Transform old = transform;
            t.gameObject = this;
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            t.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = t;
            }
            foreach (Transform child in old.children)
            {
                child.parentTransform = t;
                t.children.Add(child);
            }
            old.children.Clear();
            components[components.IndexOf(old)] = t;
            transform = t;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        // This object first, then its children depth first; inactive objects only when asked.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            GetComponentsInChildren(includeInactive, found);
            return found.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            Collect(this, includeInactive, result);
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            result.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, result);
            }
        }

        // This object first, then its parents.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        // An active object in the scene by name, or by path ("A/B"; "/A/B" from a root).
        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject go in all)
            {
                Transform t = go.transform;
                int i = path.Length - 1;
                while (i >= 0 && t != null && t.name == path[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0 && (t == null || !name.StartsWith("/")) && go.Running)
                {
                    return go;
                }
            }
            return null;
        }

        // Stops its scripts (OnDisable, then OnDestroy for those that woke) and its children's, then
        // destroys them all and takes the object out of its parent.
        internal override void DestroyNow()
        {
            if (destroyed || dying)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Gather(this, tree);
            foreach (GameObject go in tree)
            {
                go.dying = true;
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    (c as MonoBehaviour)?.Die();
                }
            }
            foreach (GameObject go in tree)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            all.RemoveAll(go => go.destroyed);
            transform.Attach(null);
        }

        private static void Gather(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Gather(child.gameObject, tree);
            }
        }
    }
}
