// Stand-in for the Unity engine's physics (UnityEngine): bodies move by their velocity, colliders are
// spheres; no gravity and no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component {
        public Vector3 velocity;
        public float mass = 1;
        /// <summary>
        /// The position is ignored and no torque results, whereas Unity spins the body when the
        /// force is off centre.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) {
            velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime);
        }
    }

    public class Collider : Component {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class FixedJoint : Component { public float breakForce = float.PositiveInfinity; }
    public struct ContactPoint { public Vector3 point; }
    public class Collision { public ContactPoint[] contacts; }
    public struct RaycastHit { public Vector3 point; public Collider collider; }

    public static class Physics {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // The nearest collider that the ray enters within maxDistance; one it starts inside is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
                Vector3 m = origin - c.transform.position;
                float b = Vector3.Dot(m, d), q = Vector3.Dot(m, m) - c.radius * c.radius;
                float t = -b - (float)Math.Sqrt(b * b - q);
                if (q > 0 && t >= 0 && t <= maxDistance) {
                    maxDistance = t;
                    hitInfo.point = origin + d * t;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }

        internal static void Step() {
            foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>()) r.transform.position += r.velocity * Time.fixedDeltaTime;
            Collider[] all = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++) {
                for (int j = i + 1; j < all.Length; j++) {
                    Collider a = all[i], b = all[j];
                    Vector3 ab = b.transform.position - a.transform.position;
                    if (ab.magnitude >= a.radius + b.radius || !now.Add((a, b)) || touching.Contains((a, b))) continue;
                    // Triggers fire here even when neither side has a Rigidbody, which Unity
                    // requires, and no Stay or Exit messages are ever sent.
                    if (a.isTrigger || b.isTrigger) {
                        Engine.Send(a.gameObject, "OnTriggerEnter", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter", a);
                        continue;
                    }
                    Rigidbody ra = a.GetComponent<Rigidbody>(), rb = b.GetComponent<Rigidbody>();
                    if (!ra && !rb) continue;
                    float speed = ((ra ? ra.velocity : Vector3.zero) - (rb ? rb.velocity : Vector3.zero)).magnitude;
                    Break(a, rb, speed);
                    Break(b, ra, speed);
                    Collision hit = new Collision { contacts = new[] { new ContactPoint { point = a.transform.position + ab.normalized * a.radius } } };
                    Engine.Send(a.gameObject, "OnCollisionEnter", hit);
                    Engine.Send(b.gameObject, "OnCollisionEnter", hit);
                }
            }
            touching = now;
        }

        // The hit's force is the relative speed times the other body's mass over the step.
        static void Break(Collider c, Rigidbody other, float speed) {
            FixedJoint joint = c.GetComponent<FixedJoint>();
            // The joint is removed without OnJointBreak, which Unity sends first.
            if (joint && other && speed * other.mass / Time.fixedDeltaTime > joint.breakForce) Object.Destroy(joint);
        }
    }
}
