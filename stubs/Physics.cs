// Stand-in for the Unity engine's physics, kept plain: colliders are spheres tested for overlap
// each fixed step (Enter/Exit messages); rigidbodies keep what they are given and move nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A shape that touches other shapes.</summary>
    public class Collider : Component
    {
        /// <summary>Disabled colliders touch nothing.</summary>
        public bool enabled { get; set; } = true;

        /// <summary>Triggers get OnTrigger messages instead of OnCollision ones.</summary>
        public bool isTrigger { get; set; }

        internal virtual float Radius => 0f;

        internal virtual Vector3 Offset => new Vector3();

        internal Vector3 WorldCenter => transform.TransformPoint(Offset);
    }

    /// <summary>A sphere collider.</summary>
    public class SphereCollider : Collider
    {
        /// <summary>Sphere radius.</summary>
        public float radius = 0.5f;

        /// <summary>Centre offset in local space.</summary>
        public Vector3 center;

        internal override float Radius => radius;

        internal override Vector3 Offset => center;
    }

    /// <summary>A box collider, tested as a sphere of half its largest side.</summary>
    public class BoxCollider : Collider
    {
        /// <summary>Box size.</summary>
        public Vector3 size = new Vector3(1f, 1f, 1f);

        /// <summary>Centre offset in local space.</summary>
        public Vector3 center;

        internal override float Radius => Math.Max(size.x, Math.Max(size.y, size.z)) / 2f;

        internal override Vector3 Offset => center;
    }

    /// <summary>What an OnCollision message receives.</summary>
    public class Collision
    {
        internal Collision(GameObject other) => gameObject = other;

        /// <summary>The other object.</summary>
        public GameObject gameObject { get; }
    }

    /// <summary>Which motions a rigidbody may not make.</summary>
    public enum RigidbodyConstraints
    {
        None = 0, FreezeRotation = 112,
    }

    /// <summary>A body that keeps the forces it is given and moves nothing.</summary>
    public class Rigidbody : Component
    {
        [NonSerialized] internal Vector3 m_force;
        [NonSerialized] internal Vector3 m_torque;

        /// <summary>Frozen motions.</summary>
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>Adds a force.</summary>
        public void AddForce(Vector3 force) => m_force = m_force + force;

        /// <summary>Adds a torque.</summary>
        public void AddTorque(Vector3 torque) => m_torque = m_torque + torque;
    }

    /// <summary>What a raycast hit.</summary>
    public struct RaycastHit
    {
        /// <summary>Surface normal at the hit.</summary>
        public Vector3 normal;
    }

    /// <summary>Overlap tests between colliders.</summary>
    public static class Physics
    {
        private static HashSet<(Collider, Collider)> m_contacts = new HashSet<(Collider, Collider)>();

        /// <summary>Enabled colliders on active scene objects that overlap the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            LiveColliders().Where(c => Vector3.Distance(c.WorldCenter, position) < c.Radius + radius).ToArray();

        /// <summary>Finds nothing: there is no ground to hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        internal static void Clear() => m_contacts.Clear();

        /// <summary>One fixed step: sends Enter for new overlaps and Exit for ended ones.</summary>
        internal static void Step()
        {
            List<Collider> live = LiveColliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i];
                    Collider b = live[j];
                    bool touching = Vector3.Distance(a.WorldCenter, b.WorldCenter) < a.Radius + b.Radius;
                    if (touching && !IsAncestor(a.transform, b.transform) && !IsAncestor(b.transform, a.transform))
                    {
                        now.Add(a.m_id < b.m_id ? (a, b) : (b, a));
                    }
                }
            }
            List<(Collider, Collider)> exits = m_contacts.Where(p => !now.Contains(p)).ToList();
            List<(Collider, Collider)> enters = now.Where(p => !m_contacts.Contains(p)).ToList();
            m_contacts = now;
            exits.ForEach(p => Notify(p.Item1, p.Item2, false));
            enters.ForEach(p => Notify(p.Item1, p.Item2, true));
        }

        private static List<Collider> LiveColliders() =>
            Engine.SceneObjects().Where(g => !g.m_marked && g.ActiveInHierarchy)
                .SelectMany(g => g.m_components.OfType<Collider>()).Where(c => c.enabled && !c.m_marked).ToList();

        private static bool IsAncestor(Transform ancestor, Transform t) =>
            !(t is null) && (ReferenceEquals(t, ancestor) || IsAncestor(ancestor, t.m_parent));

        private static void Notify(Collider a, Collider b, bool enter)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Deliver(a.gameObject, b, trigger, enter);
            Deliver(b.gameObject, a, trigger, enter);
        }

        private static void Deliver(GameObject go, Collider other, bool trigger, bool enter)
        {
            if (!go.m_marked && !go.m_destroyed && go.ActiveInHierarchy)
            {
                string message = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter" : "Exit");
                Engine.SendToAll(go, message, trigger ? other : (object)new Collision(other.gameObject));
            }
        }
    }
}
