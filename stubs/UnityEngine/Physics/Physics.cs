// Stand-in for the engine's Physics, Ray and RaycastHit (UnityEngine): rays against box colliders by layer, and once
// a frame the trigger messages (OnTriggerEnter/OnTriggerExit) of overlapping boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            float length = direction.magnitude;
            this.direction = length > 0f ? direction / length : direction;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        // Trigger pairs that overlapped in the last step.
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out RaycastHit _, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        // The nearest box collider (trigger or not) on a layer in the mask that the ray enters within
        // maxDistance; a box the ray starts inside is not hit, as in the engine.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool hit = false;
            foreach (Collider c in LiveColliders())
            {
                if (!(c is BoxCollider) || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float? d = Entry(ray, c.bounds);
                if (d != null && d.Value <= maxDistance && (!hit || d.Value < hitInfo.distance))
                {
                    hit = true;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * d.Value, distance = d.Value, collider = c };
                }
            }
            return hit;
        }

        // The distance along the ray to where it enters the box; null when it misses or starts inside.
        private static float? Entry(Ray ray, Bounds box)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { box.min.x, box.min.y, box.min.z };
            float[] max = { box.max.x, box.max.y, box.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return null;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0f ? near : (float?)null;
        }

        // Every collider that takes part in physics now.
        internal static List<Collider> LiveColliders()
        {
            List<Collider> live = new List<Collider>();
            foreach (GameObject go in GameObject.all)
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider collider && collider.Live)
                    {
                        live.Add(collider);
                    }
                }
            }
            return live;
        }

        // One physics step: pairs of overlapping boxes, one a trigger and one with a Rigidbody or being a
        // character controller, get OnTriggerEnter when they start to overlap and OnTriggerExit when they
        // stop; a pair that ends because a side is disabled, inactive or destroyed gets no exit, as in the
        // engine. Not run while time stands still.
        internal static void Step()
        {
            if (Time.deltaTime <= 0f)
            {
                return;
            }
            List<Collider> live = LiveColliders();
            Bounds[] boxes = new Bounds[live.Count];
            Rigidbody[] bodies = new Rigidbody[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                boxes[i] = live[i].bounds;
                bodies[i] = live[i].attachedRigidbody;
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider a = live[i];
                if (bodies[i] == null && !(a is CharacterController))
                {
                    continue;
                }
                for (int j = 0; j < live.Count; j++)
                {
                    Collider b = live[j];
                    if (i == j || !(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject
                        || (bodies[i] != null && bodies[i] == bodies[j]) || !boxes[i].Intersects(boxes[j]))
                    {
                        continue;
                    }
                    (Collider, Collider) pair = Order(a, b);
                    if (now.Add(pair) && !touching.Contains(pair))
                    {
                        entered.Add(pair);
                    }
                }
            }
            List<(Collider, Collider)> exited = new List<(Collider, Collider)>();
            foreach ((Collider a, Collider b) pair in touching)
            {
                if (!now.Contains(pair) && pair.a.Live && pair.b.Live)
                {
                    exited.Add(pair);
                }
            }
            touching = now;
            foreach ((Collider a, Collider b) in entered)
            {
                Send(a, "OnTriggerEnter", b);
                Send(b, "OnTriggerEnter", a);
            }
            foreach ((Collider a, Collider b) in exited)
            {
                Send(a, "OnTriggerExit", b);
                Send(b, "OnTriggerExit", a);
            }
        }

        private static (Collider, Collider) Order(Collider a, Collider b)
        {
            return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        }

        // Sends the message to the collider's object, and to its Rigidbody's object when that is another one.
        private static void Send(Collider to, string message, Collider other)
        {
            if (!to.Live)
            {
                return;
            }
            Rigidbody body = to.attachedRigidbody;
            Deliver(to.gameObject, message, other);
            if (body != null && body.gameObject != to.gameObject)
            {
                Deliver(body.gameObject, message, other);
            }
        }

        // Every script of the object hears it, as SendMessage would, disabled ones too.
        private static void Deliver(GameObject go, string message, Collider other)
        {
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            {
                if (script != null)
                {
                    script.TryCall(message, other, out object _);
                }
            }
        }
    }
}
