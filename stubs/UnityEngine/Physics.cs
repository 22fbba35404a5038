// Stand-in for the Unity engine (not the game's code): colliders, raycasts, trigger messages,
// the character controller, rigid bodies and the navigation agent. Shapes are reduced to their
// world axis-aligned boxes: rays and overlaps are tested against those boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool isTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>The world axis-aligned box around the shape.</summary>
        public abstract Bounds bounds { get; }

        /// <summary>Enabled, not destroyed, on an active object of the scene.</summary>
        internal bool Live
        {
            get { return !destroyed && m_Enabled && go.InScene && go.activeInHierarchy; }
        }

        /// <summary>Neither collider's object is in the other's hierarchy.</summary>
        internal bool Apart(Collider other)
        {
            return !transform.IsChildOf(other.transform) && !other.transform.IsChildOf(transform);
        }

        /// <summary>The box around the 8 corners of a local box, scaled, optionally rotated, and
        /// placed by the transform.</summary>
        internal Bounds Enclose(Vector3 center, Vector3 size, bool rotate)
        {
            Transform t = transform;
            Vector3 position = t.position;
            Vector3 scale = t.lossyScale;
            Quaternion rotation = rotate ? t.rotation : Quaternion.identity;
            Bounds result = new Bounds();
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f,
                    new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
                Vector3 world = position + rotation * Vector3.Scale(scale, corner);
                if (i == 0)
                    result = new Bounds(world, Vector3.zero);
                else
                    result.Encapsulate(world);
            }
            return result;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return Enclose(center, size, true); }
        }
    }

    /// <summary>Vertical capsule, boxed as (2r, max(h, 2r), 2r) around its center.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        public override Bounds bounds
        {
            get { return Enclose(center, new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius), true); }
        }
    }

    /// <summary>An upright capsule that Move slides against solid colliders, one axis at a
    /// time.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        public override Bounds bounds
        {
            get { return Enclose(center, new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius), false); }
        }

        /// <summary>Moves along x, then y, then z; a step is cancelled when it would bring the
        /// controller into a solid collider it did not already overlap (touching is not
        /// overlapping, so a controller standing on a floor stays on it).</summary>
        public void Move(Vector3 motion)
        {
            List<Collider> solids = Physics.LiveColliders()
                .Where(c => !c.isTrigger && !ReferenceEquals(c, this) && Apart(c)).ToList();
            Step(solids, new Vector3(motion.x, 0f, 0f));
            Step(solids, new Vector3(0f, motion.y, 0f));
            Step(solids, new Vector3(0f, 0f, motion.z));
        }

        void Step(List<Collider> solids, Vector3 delta)
        {
            if (delta.sqrMagnitude == 0f)
                return;
            Bounds before = bounds;
            List<Collider> inside = solids.Where(c => Overlap(c.bounds, before)).ToList();
            Vector3 start = transform.position;
            transform.position = start + delta;
            Bounds after = bounds;
            if (solids.Any(c => !inside.Contains(c) && Overlap(c.bounds, after)))
                transform.position = start;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y
                && a.min.z < b.max.z && a.max.z > b.min.z;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics
    {
        /// <summary>Every layer but 2, "Ignore Raycast".</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static readonly HashSet<Contact> contacts = new HashSet<Contact>();

        internal static List<Collider> LiveColliders()
        {
            return Engine.SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<Collider>()).Where(c => c.Live).ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            return Raycast(ray, out hit, float.PositiveInfinity);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            return Nearest(ray, maxDistance, DefaultRaycastLayers, out hit);
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Nearest(ray, maxDistance, layerMask, out hit);
        }

        /// <summary>Every collider the ray meets within maxDistance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return Hits(ray, maxDistance, DefaultRaycastLayers).OrderBy(h => h.distance).ToArray();
        }

        static bool Nearest(Ray ray, float maxDistance, int layerMask, out RaycastHit hit)
        {
            hit = new RaycastHit();
            bool found = false;
            foreach (RaycastHit candidate in Hits(ray, maxDistance, layerMask))
            {
                if (!found || candidate.distance < hit.distance)
                    hit = candidate;
                found = true;
            }
            return found;
        }

        /// <summary>Triggers count, as by Unity's default; a collider around the ray's origin
        /// does not.</summary>
        static IEnumerable<RaycastHit> Hits(Ray ray, float maxDistance, int layerMask)
        {
            foreach (Collider collider in LiveColliders())
            {
                if (((1 << collider.gameObject.layer) & layerMask) == 0)
                    continue;
                Bounds box = collider.bounds;
                float distance;
                if (box.Contains(ray.origin) || !box.IntersectRay(ray, out distance) || distance > maxDistance)
                    continue;
                RaycastHit hit = new RaycastHit();
                hit.collider = collider;
                hit.distance = distance;
                hit.point = ray.GetPoint(distance);
                yield return hit;
            }
        }

        /// <summary>Sends OnTriggerEnter, OnTriggerStay and OnTriggerExit for overlapping pairs
        /// where at least one collider is a trigger. A pair that ends because a collider was
        /// disabled, deactivated or destroyed is dropped without an exit, as in Unity.</summary>
        internal static void Simulate()
        {
            List<Collider> live = LiveColliders();
            List<Bounds> boxes = live.Select(c => c.bounds).ToList();
            HashSet<Contact> overlapping = new HashSet<Contact>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Apart(b) && boxes[i].Intersects(boxes[j]))
                        overlapping.Add(new Contact(a, b));
                }
            }
            HashSet<Contact> previous = new HashSet<Contact>(contacts);
            contacts.Clear();
            foreach (Contact contact in overlapping)
            {
                if (!contact.a.Live || !contact.b.Live)
                    continue;
                contact.Send(previous.Contains(contact) ? "OnTriggerStay" : "OnTriggerEnter");
                contacts.Add(contact);
            }
            foreach (Contact contact in previous)
            {
                if (!overlapping.Contains(contact) && contact.a.Live && contact.b.Live)
                    contact.Send("OnTriggerExit");
            }
        }

        internal static void Reset()
        {
            contacts.Clear();
        }

        /// <summary>An unordered pair of colliders, compared by reference.</summary>
        struct Contact : System.IEquatable<Contact>
        {
            public readonly Collider a;
            public readonly Collider b;

            public Contact(Collider a, Collider b)
            {
                this.a = a;
                this.b = b;
            }

            public void Send(string message)
            {
                a.gameObject.SendMessage(message, b);
                b.gameObject.SendMessage(message, a);
            }

            public bool Equals(Contact other)
            {
                return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b))
                    || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
            }

            public override bool Equals(object other)
            {
                return other is Contact && Equals((Contact)other);
            }

            public override int GetHashCode()
            {
                return a.GetHashCode() ^ b.GetHashCode();
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
    }

    /// <summary>Walks straight to its destination, with no navigation mesh, turning to face the
    /// way it goes.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool hasTarget;

        public Vector3 destination
        {
            get { return hasTarget ? target : transform.position; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasTarget = true;
            return true;
        }

        void Update()
        {
            if (!hasTarget)
                return;
            Vector3 from = transform.position;
            Vector3 toTarget = target - from;
            float step = speed * Time.deltaTime;
            Vector3 to = toTarget.magnitude <= step ? target : from + toTarget.normalized * step;
            Vector3 flat = new Vector3(to.x - from.x, 0f, to.z - from.z);
            transform.position = to;
            if (flat.sqrMagnitude > 1e-10f)
                transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
