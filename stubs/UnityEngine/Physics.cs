// Stand-in for the Unity engine (not Unity's code): plain physics. Colliders are spheres; a
// rigidbody moves by its velocity; overlaps that begin send trigger or collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A sphere around its object's position.</summary>
    public class Collider : Behaviour
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>Degrees a second about each axis.</summary>
        public Vector3 angularVelocity;
        /// <summary>
        /// Force goes straight into velocity, ignoring mass and time, whereas Unity's default force
        /// mode scales by mass and the physics step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force;
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
        public void AddTorque(Vector3 torque) => angularVelocity += torque;
    }

    public static class Physics
    {
        static List<Collider> Colliders() =>
            EngineHost.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        /// <summary>The first collider along the segment, leaving out any that holds the start.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = default;
            Vector3 d = end - start;
            float length = d.magnitude, best = float.MaxValue;
            if (length < 1e-6f) return false;
            d = d / length;
            foreach (Collider c in Colliders())
            {
                Vector3 m = start - c.transform.position;
                if (m.magnitude <= c.radius) continue;
                float b = Vector3.Dot(m, d), q = Vector3.Dot(m, m) - c.radius * c.radius, disc = b * b - q;
                if (disc < 0) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t >= 0 && t <= length && t < best) { best = t; hitInfo.collider = c; }
            }
            return hitInfo.collider != null;
        }

        internal static void Simulate(HashSet<(Collider, Collider)> touching)
        {
            foreach (Rigidbody body in EngineHost.scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList())
            {
                // No gravity is applied here, though a Unity rigidbody falls by default.
                body.transform.position += body.velocity * Time.deltaTime;
                Vector3 spin = body.angularVelocity * Time.deltaTime;
                body.transform.Rotate(spin.x, spin.y, spin.z);
            }
            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Only Enter messages are sent and overlapping bodies pass through each other;
                    // Unity also sends Stay and Exit.
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                    else
                    {
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a });
                    }
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
