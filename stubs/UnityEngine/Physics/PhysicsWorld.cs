// Stand-in for Unity's physics step: moves rigidbodies, tows hinge-connected bodies, sends trigger/collision messages for overlapping boxes.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        private sealed class Box
        {
            public BoxCollider col;
            public Rigidbody rb;
            public Vector3 c;
            public float r;
            public float[] h = new float[3];
            public Vector3[] a = new Vector3[3];
        }

        private readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider a, b;
            public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
            public bool Equals(Pair o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }
            public override bool Equals(object o) { return o is Pair p && Equals(p); }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
        }

        private static HashSet<Pair> s_Previous = new HashSet<Pair>();

        internal static void Simulate(float dt)
        {
            List<GameObject> objects = EngineRuntime.LiveObjects;
            var joints = new List<HingeJoint>();
            foreach (GameObject go in objects)
            {
                if (!go || !go.activeInHierarchy) continue;
                // Velocities are only integrated: unlike Unity, gravity, drag and mass play no
                // part, and touching bodies are never pushed apart.
                if (dt > 0f) foreach (Rigidbody rb in go.GetComponents<Rigidbody>()) Move(rb, dt);
                joints.AddRange(go.GetComponents<HingeJoint>());
            }
            foreach (HingeJoint joint in joints) Tow(joint, dt);

            var boxes = new List<Box>();
            foreach (GameObject go in objects)
            {
                if (!go || !go.activeInHierarchy) continue;
                foreach (BoxCollider bc in go.GetComponents<BoxCollider>())
                {
                    if (bc.enabled) boxes.Add(MakeBox(bc));
                }
            }

            var current = new HashSet<Pair>();
            var queue = new List<(GameObject go, string msg, object arg)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                Box A = boxes[i];
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Box B = boxes[j];
                    if (ReferenceEquals(A.rb, B.rb)) continue; // neither has a body, or both are parts of one
                    if (Jointed(joints, A.rb, B.rb) || Jointed(joints, B.rb, A.rb)) continue; // as the engine's enableCollision = false
                    float rr = A.r + B.r;
                    if ((B.c - A.c).sqrMagnitude > rr * rr || !Overlap(A, B)) continue;
                    var pair = new Pair(A.col, B.col);
                    current.Add(pair);
                    bool trigger = A.col.isTrigger || B.col.isTrigger;
                    bool started = !s_Previous.Contains(pair);
                    // Solid pairs get only Enter and Exit messages; unlike Unity, no
                    // OnCollisionStay is sent while they keep touching.
                    if (trigger) QueuePair(queue, A.col, B.col, started ? "OnTriggerEnter" : "OnTriggerStay", true);
                    else if (started) QueuePair(queue, A.col, B.col, "OnCollisionEnter", false);
                }
            }
            foreach (Pair p in s_Previous)
            {
                if (current.Contains(p) || !Alive(p.a) || !Alive(p.b)) continue;
                bool trigger = p.a.isTrigger || p.b.isTrigger;
                QueuePair(queue, p.a, p.b, trigger ? "OnTriggerExit" : "OnCollisionExit", trigger);
            }
            s_Previous = current;

            foreach (var m in queue)
            {
                if (m.go && m.go.activeInHierarchy) EngineRuntime.SendToObject(m.go, m.msg, m.arg);
            }
        }

        private static bool Jointed(List<HingeJoint> joints, Rigidbody a, Rigidbody b)
        {
            foreach (HingeJoint joint in joints)
            {
                if (a && ReferenceEquals(joint.connectedBody, a) && ReferenceEquals(joint.GetComponent<Rigidbody>(), b)) return true;
            }
            return false;
        }

        private static bool Alive(Collider c)
        {
            return c && c.enabled && c.gameObject.activeInHierarchy;
        }

        private static void Move(Rigidbody rb, float dt)
        {
            if (rb.isKinematic || rb.IsSleeping()) return;
            Transform t = rb.transform;
            Vector3 v = rb.velocity;
            if (v.sqrMagnitude > 0f) t.position += v * dt;
            Vector3 w = rb.angularVelocity;
            float speed = w.magnitude;
            if (speed > 0f) t.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * t.rotation;
        }

        /// <summary>
        /// Unlike Unity's solved hinge, the connected body is yawed about world up to face the
        /// anchor, then shifted so the hitch point recorded on first sight sits on it; axis and
        /// limits play no part.
        /// </summary>
        private static void Tow(Joint joint, float dt)
        {
            Rigidbody body = joint.connectedBody;
            if (!body)
            {
                joint.hitchedBody = null;
                return;
            }
            Vector3 anchor = joint.transform.TransformPoint(joint.anchor);
            Transform t = body.transform;
            if (!ReferenceEquals(joint.hitchedBody, body))
            {
                joint.hitchedBody = body;
                joint.hitchLocal = t.InverseTransformPoint(anchor);
                return;
            }
            if (dt <= 0f || body.isKinematic || !body.gameObject.activeInHierarchy) return;
            Vector3 to = anchor - t.position;
            Vector3 fwd = t.forward;
            if (to.x * to.x + to.z * to.z > 1e-8f && fwd.x * fwd.x + fwd.z * fwd.z > 1e-8f)
            {
                float turn = Mathf.DeltaAngle(Mathf.Atan2(fwd.x, fwd.z) * Mathf.Rad2Deg, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
                t.rotation = Quaternion.AngleAxis(turn, Vector3.up) * t.rotation;
            }
            t.position += anchor - t.TransformPoint(joint.hitchLocal);
        }

        private static Box MakeBox(BoxCollider bc)
        {
            Transform t = bc.transform;
            Vector3 s = t.lossyScale, size = bc.size;
            Quaternion q = t.rotation;
            var box = new Box { col = bc, rb = bc.attachedRigidbody, c = t.TransformPoint(bc.center) };
            box.h[0] = Mathf.Abs(size.x * s.x) * 0.5f;
            box.h[1] = Mathf.Abs(size.y * s.y) * 0.5f;
            box.h[2] = Mathf.Abs(size.z * s.z) * 0.5f;
            box.a[0] = q * Vector3.right;
            box.a[1] = q * Vector3.up;
            box.a[2] = q * Vector3.forward;
            box.r = new Vector3(box.h[0], box.h[1], box.h[2]).magnitude;
            return box;
        }

        // Separating-axis test of two oriented boxes: 3 + 3 face axes, 9 edge cross products.
        private static bool Overlap(Box A, Box B)
        {
            var R = new float[3, 3];
            var AR = new float[3, 3];
            Vector3 d = B.c - A.c;
            var t = new float[3];
            float[] ha = A.h, hb = B.h;
            for (int i = 0; i < 3; i++)
            {
                t[i] = Vector3.Dot(d, A.a[i]);
                for (int j = 0; j < 3; j++)
                {
                    R[i, j] = Vector3.Dot(A.a[i], B.a[j]);
                    AR[i, j] = Mathf.Abs(R[i, j]) + 1e-6f;
                }
            }
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(t[i]) > ha[i] + hb[0] * AR[i, 0] + hb[1] * AR[i, 1] + hb[2] * AR[i, 2]) return false;
            }
            for (int j = 0; j < 3; j++)
            {
                float tj = t[0] * R[0, j] + t[1] * R[1, j] + t[2] * R[2, j];
                if (Mathf.Abs(tj) > ha[0] * AR[0, j] + ha[1] * AR[1, j] + ha[2] * AR[2, j] + hb[j]) return false;
            }
            for (int i = 0; i < 3; i++)
            {
                int i1 = (i + 1) % 3, i2 = (i + 2) % 3;
                for (int j = 0; j < 3; j++)
                {
                    int j1 = (j + 1) % 3, j2 = (j + 2) % 3;
                    float ra = ha[i1] * AR[i2, j] + ha[i2] * AR[i1, j];
                    float rb = hb[j1] * AR[i, j2] + hb[j2] * AR[i, j1];
                    if (Mathf.Abs(t[i2] * R[i1, j] - t[i1] * R[i2, j]) > ra + rb) return false;
                }
            }
            return true;
        }

        private static void QueuePair(List<(GameObject, string, object)> queue, Collider a, Collider b, string msg, bool trigger)
        {
            QueueSide(queue, a, b, msg, trigger);
            QueueSide(queue, b, a, msg, trigger);
        }

        private static void QueueSide(List<(GameObject, string, object)> queue, Collider self, Collider other, string msg, bool trigger)
        {
            Rigidbody own = self.attachedRigidbody;
            object arg = other;
            if (!trigger)
            {
                Rigidbody body = other.attachedRigidbody;
                Vector3 v = (body ? body.velocity : Vector3.zero) - (own ? own.velocity : Vector3.zero);
                arg = new Collision { collider = other, rigidbody = body, relativeVelocity = v };
            }
            GameObject go = self.gameObject;
            queue.Add((go, msg, arg));
            if (own && own.gameObject != go) queue.Add((own.gameObject, msg, arg));
        }
    }
}
