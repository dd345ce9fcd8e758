// Stand-in for Unity's physics and navigation, done plainly: colliders are boxes (a box collider
// turns with its object; spheres and character controllers stay upright), a flat ground plane at
// y = 0 stands in for the terrain (still boxes hold a character controller or a body up from above,
// nothing blocks it sideways), and a NavMeshAgent walks straight toward its destination on that
// plane.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each physics step moves rigidbodies and agents first, then tests every pair of live, enabled
    /// colliders with a separating-axis box test, compares the pairs touching now against the last
    /// step's set to choose enter, stay or exit messages, and keeps the new set until Reset clears
    /// it; CharacterController.Move and Rigidbody.Integrate share Support for what holds them up,
    /// and Raycast uses a slab test in each box's own frame. Only Discrete detection exists here,
    /// where Unity also offers continuous modes.
    /// </summary>
    public enum CollisionDetectionMode { Discrete }
    public enum ForceMode { Force, Acceleration, Impulse }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center;
        /// <summary>Half the box's size in local units.</summary>
        internal virtual Vector3 LocalExtents { get { return new Vector3(0.5f, 0.5f, 0.5f); } }
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float Bottom { get { return WorldCenter.y - WorldExtents.y; } }
        /// <summary>The box's own axes in the world.</summary>
        internal virtual Vector3[] Axes { get { return new[] { Vector3.right, Vector3.up, Vector3.forward }; } }
        /// <summary>Half the box's size along its own axes, in world units.</summary>
        internal Vector3 HalfSize
        {
            get { Vector3 s = transform.lossyScale, e = LocalExtents; return new Vector3(Math.Abs(e.x * s.x), Math.Abs(e.y * s.y), Math.Abs(e.z * s.z)); }
        }
        internal Box Box { get { return new Box(this); } }
        /// <summary>Half the size of the world-aligned box around it.</summary>
        internal Vector3 WorldExtents { get { return Box.Around; } }
    }
    /// <summary>A collider's box as it stands: its centre, its own axes, half its size along them and the world-aligned box around it.</summary>
    internal readonly struct Box
    {
        public readonly Vector3 Center, Half, Around;
        public readonly Vector3[] Axes;
        public Box(Collider c)
        {
            Center = c.WorldCenter; Axes = c.Axes; Half = c.HalfSize; Around = Vector3.zero;
            Around = new Vector3(Reach(Vector3.right), Reach(Vector3.up), Reach(Vector3.forward));
        }
        /// <summary>How far the box reaches from its centre along a direction (times the direction's length).</summary>
        public float Reach(Vector3 d)
        {
            return Half.x * Math.Abs(Vector3.Dot(Axes[0], d)) + Half.y * Math.Abs(Vector3.Dot(Axes[1], d)) + Half.z * Math.Abs(Vector3.Dot(Axes[2], d));
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalExtents { get { return size / 2; } }
        internal override Vector3[] Axes { get { return new[] { transform.right, transform.up, transform.forward }; } }
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 LocalExtents { get { return new Vector3(radius, radius, radius); } }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2f, stepOffset = 0.3f;
        public bool detectCollisions = true;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }
        internal override Vector3 LocalExtents { get { return new Vector3(radius, Math.Max(radius, height / 2), radius); } }
        public void Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            float before = Bottom;
            transform.position = start + motion;
            isGrounded = Bottom <= 0.001f;
            if (Bottom < 0) transform.position = Physics.OnGround(transform.position, Bottom);
            // Still boxes hold the controller up: a raised terrain it comes down or steps onto, a log that rose under it.
            float? top = Physics.Support(this, before, stepOffset);
            if (top != null)
            {
                transform.position += new Vector3(0, top.Value - Bottom, 0);
                isGrounded = true;
            }
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            foreach (Collider other in Physics.Overlapping(this).Where(o => !o.isTrigger))
                Engine.SendToObject(gameObject, "OnControllerColliderHit", new ControllerColliderHit(this, other, motion));
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float drag, mass = 1f;
        public bool useGravity = true, isKinematic, detectCollisions = true;
        public CollisionDetectionMode collisionDetectionMode;
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// Unlike Unity, which applies a force at the next physics step over the fixed timestep,
        /// this stub changes velocity at once, scaling Force and Acceleration by Time.deltaTime; it
        /// has no VelocityChange mode, and any mode other than Force or Acceleration is handled as
        /// Impulse.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.deltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
                default: velocity += force / mass; break;
            }
        }
        /// <summary>
        /// Unlike a Unity rigidbody, a body in this stub never turns: angularVelocity is stored but
        /// never applied.
        /// </summary>
        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= Math.Max(0f, 1f - drag * dt);
            Collider c = collider;
            float before = c != null ? c.Bottom : transform.position.y;
            transform.position += velocity * dt;
            float bottom = c != null ? c.Bottom : transform.position.y;
            float? top = c != null && bottom >= 0 ? Physics.Support(c, before, c.WorldExtents.y) : null;
            if (bottom < 0) transform.position = Physics.OnGround(transform.position, bottom);
            else if (top != null) transform.position += new Vector3(0, top.Value - bottom, 0);
            else return;
            // A body that comes down stops sliding there; a ball rolls on.
            if (velocity.y < 0) velocity = c is SphereCollider ? new Vector3(velocity.x, 0, velocity.z) : Vector3.zero;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class ControllerColliderHit
    {
        internal ControllerColliderHit(CharacterController controller, Collider other, Vector3 motion)
        {
            this.controller = controller; collider = other; moveDirection = motion.normalized;
            Vector3 d = controller.WorldCenter - other.WorldCenter;
            // Unity reports the impact point on the surface, but this stub gives the other
            // collider's world centre.
            point = other.WorldCenter;
            normal = Math.Abs(d.y) >= Math.Max(Math.Abs(d.x), Math.Abs(d.z)) ? new Vector3(0, Math.Sign(d.y), 0) : new Vector3(d.x, 0, d.z).normalized;
        }
        public CharacterController controller { get; }
        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Vector3 point { get; }
        public Vector3 normal { get; }
        public Vector3 moveDirection { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching.Clear(); ignored.Clear(); }
        /// <summary>Lifts a position whose collider's bottom sank below the ground, with no rounding left under it.</summary>
        internal static Vector3 OnGround(Vector3 position, float bottom)
        {
            position.y -= bottom;
            if (position.y < 0 && position.y > -1e-4f) position.y = 0;
            return position;
        }
        static IEnumerable<Collider> Colliders()
        {
            return Engine.Live().Where(g => g.active).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed && Detects(c)).ToList();
        }
        /// <summary>A collider whose rigidbody (its own or the nearest above it) has collision detection off takes no part.</summary>
        static bool Detects(Collider c) { return Nearest<Rigidbody>(c)?.detectCollisions ?? true; }
        /// <summary>Two boxes overlap unless some axis (one of either box's, or a cross of two) parts them.</summary>
        static bool Overlap(Box a, Box b)
        {
            Vector3 d = a.Center - b.Center, e = a.Around + b.Around;
            if (Math.Abs(d.x) > e.x || Math.Abs(d.y) > e.y || Math.Abs(d.z) > e.z) return false;
            Vector3[] mine = a.Axes, theirs = b.Axes;
            IEnumerable<Vector3> axes = mine.Concat(theirs).Concat(mine.SelectMany(u => theirs.Select(v => Vector3.Cross(u, v))));
            return axes.All(x => Math.Abs(Vector3.Dot(d, x)) <= a.Reach(x) + b.Reach(x) + 1e-5f);
        }
        static bool Ignored(Collider a, Collider b) { return ignored.Contains((a, b)) || ignored.Contains((b, a)); }
        /// <summary>The T on the collider's object, or else on the nearest one it hangs under.</summary>
        static T Nearest<T>(Collider c) where T : Component
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }
        /// <summary>Whether the collider's object, or one it hangs under, holds a T.</summary>
        static bool Under<T>(Collider c) where T : Component { return Nearest<T>(c) != null; }
        /// <summary>Collision messages need a rigidbody on one side, as in Unity.</summary>
        static bool Body(Collider c) { return Under<Rigidbody>(c); }
        static bool Moves(Collider c) { return Under<Rigidbody>(c) || Under<CharacterController>(c); }
        /// <summary>The top of the highest still box that a collider has come down into, its bottom at most step under that top before: what holds it up.</summary>
        internal static float? Support(Collider c, float bottomBefore, float step)
        {
            float? best = null;
            foreach (Collider o in Overlapping(c).Where(o => !o.isTrigger && !Moves(o)))
            {
                float top = o.WorldCenter.y + o.WorldExtents.y;
                if (c.Bottom < top && bottomBefore >= top - step && !(best >= top)) best = top;
            }
            return best;
        }
        internal static IEnumerable<Collider> Overlapping(Collider c)
        {
            Box box = c.Box;
            return Colliders().Where(o => o.gameObject != c.gameObject && !Ignored(c, o) && Overlap(box, o.Box));
        }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (ignore) ignored.Add((a, b)); else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        /// <summary>One physics step: bodies and agents move, then contacts raise their messages.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.Live().Where(g => g.active))
            {
                go.GetComponent<Rigidbody>()?.Integrate(dt);
                NavMeshAgent agent = go.GetComponent<NavMeshAgent>();
                if (agent != null && agent.enabled) agent.Tick(dt);
            }
            List<Collider> list = Colliders().ToList();
            Box[] boxes = list.Select(c => c.Box).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                {
                    Collider a = list[i], b = list[j];
                    if (a.gameObject == b.gameObject || !Overlap(boxes[i], boxes[j]) || !(Moves(a) || Moves(b)) || Ignored(a, b)) continue;
                    if (!a.isTrigger && !b.isTrigger && !(Body(a) || Body(b))) continue;
                    now.Add((a, b));
                }
            foreach (var p in now)
            {
                bool trigger = p.Item1.isTrigger || p.Item2.isTrigger;
                bool fresh = !touching.Contains(p);
                if (trigger)
                {
                    Engine.SendToObject(p.Item1.gameObject, fresh ? "OnTriggerEnter" : "OnTriggerStay", p.Item2);
                    Engine.SendToObject(p.Item2.gameObject, fresh ? "OnTriggerEnter" : "OnTriggerStay", p.Item1);
                }
                else if (fresh)
                {
                    // This stub sends only OnCollisionEnter, while Unity also sends
                    // OnCollisionStay and OnCollisionExit for solid contacts.
                    Engine.SendToObject(p.Item1.gameObject, "OnCollisionEnter", new Collision { collider = p.Item2 });
                    Engine.SendToObject(p.Item2.gameObject, "OnCollisionEnter", new Collision { collider = p.Item1 });
                }
            }
            foreach (var p in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToList())
            {
                if (p.Item1) Engine.SendToObject(p.Item1.gameObject, "OnTriggerExit", p.Item2);
                if (p.Item2) Engine.SendToObject(p.Item2.gameObject, "OnTriggerExit", p.Item1);
            }
            touching.Clear();
            touching.UnionWith(now);
        }
        /// <summary>A deactivated object leaves its contacts (Unity sends no exit for it).</summary>
        internal static void ActiveChanged(GameObject go) { touching.RemoveWhere(p => p.Item1.gameObject == go || p.Item2.gameObject == go); }
        internal static void Removed(Component c) { touching.RemoveWhere(p => p.Item1 == c || p.Item2 == c); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = distance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                // The ray in the box's own frame, about its centre.
                Box box = c.Box;
                Vector3[] a = box.Axes;
                Vector3 max = box.Half, min = -max, from = ray.origin - box.Center, to = ray.direction;
                Vector3 o = new Vector3(Vector3.Dot(from, a[0]), Vector3.Dot(from, a[1]), Vector3.Dot(from, a[2]));
                bool inside = o.x > min.x && o.x < max.x && o.y > min.y && o.y < max.y && o.z > min.z && o.z < max.z;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || inside) continue;
                float t = Intersect(new Ray(o, new Vector3(Vector3.Dot(to, a[0]), Vector3.Dot(to, a[1]), Vector3.Dot(to, a[2]))), min, max);
                if (t < 0 || t > best) continue;
                best = t; found = true;
                // The normal here is always the reversed ray direction, while Unity returns the
                // surface normal of the face that was hit.
                hitInfo = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t), normal = -ray.direction };
            }
            return found;
        }
        static float Intersect(Ray r, Vector3 min, Vector3 max)
        {
            float tmin = 0, tmax = float.PositiveInfinity;
            float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return -1; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return -1;
            }
            return tmin;
        }
    }

    public enum NavMeshPathStatus { PathComplete, PathInvalid }
    public class NavMeshPath
    {
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
        public Vector3[] corners = new Vector3[0];
    }
    public struct NavMeshHit
    {
        public Vector3 position;
        public float distance;
        public bool hit;
    }
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // This stub ignores areaMask and measures only the vertical drop to the plane, while
            // Unity searches any direction for the nearest point on the navmesh.
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z), distance = Math.Abs(sourcePosition.y) };
            hit.hit = hit.distance <= maxDistance;
            return hit.hit;
        }
        /// <summary>
        /// This stub always succeeds with a two-corner straight path and ignores areaMask, while
        /// Unity's pathfinding can fail or give a partial path around obstacles.
        /// </summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { new Vector3(sourcePosition.x, 0, sourcePosition.z), new Vector3(targetPosition.x, 0, targetPosition.z) };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, acceleration = 8f, stoppingDistance;
        public Vector3 velocity { get; set; }
        public bool hasPath { get; private set; }
        public Vector3 destination { get; private set; }
        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }
        /// <summary>
        /// In Unity the path is worked out over the following frames, so hasPath stays false while
        /// pathPending is true; in this stub hasPath is true at once.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
        public bool SetPath(NavMeshPath path)
        {
            if (path.status != NavMeshPathStatus.PathComplete || path.corners.Length == 0) return false;
            return SetDestination(path.corners[path.corners.Length - 1]);
        }
        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
        /// <summary>
        /// Unlike Unity, this stub ignores acceleration and avoidance: the agent moves at full
        /// speed from the first tick and faces its heading at once, with no turning rate.
        /// </summary>
        internal void Tick(float dt)
        {
            if (!hasPath || dt <= 0) { velocity = Vector3.zero; return; }
            Vector3 to = Flat(destination - transform.position);
            if (to.magnitude <= Math.Max(stoppingDistance, 0.05f)) { velocity = Vector3.zero; if (stoppingDistance <= 0.05f) hasPath = false; return; }
            float step = Math.Min(speed * dt, to.magnitude - stoppingDistance);
            velocity = to.normalized * speed;
            transform.position += to.normalized * Math.Max(0f, step);
            transform.rotation = Quaternion.LookRotation(to);
        }
    }
}
