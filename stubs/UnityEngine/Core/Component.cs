// Stand-in for UnityEngine.Component and Behaviour (engine): a part of a GameObject, forwarding to it; enabled.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        // A Transform goes only with its GameObject.
        internal override void DestroyNow()
        {
            if (destroyed || this is Transform)
            {
                return;
            }
            (this as MonoBehaviour)?.Die();
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        // A script gets OnEnable / OnDisable when this changes on a running object.
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    (this as MonoBehaviour)?.Sync();
                }
            }
        }
    }
}
