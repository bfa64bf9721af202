// Stand-in for UnityEngine's physics: Collider, BoxCollider, CharacterController, Rigidbody, Ray, RaycastHit, Physics (engine stand-in, not the real engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4,
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        internal bool Live
        {
            get { return this && enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        // World axis-aligned box around the collider.
        internal virtual void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            min = transform.position;
            max = min;
        }

        // Ray test: true with the distance along the (normalized) direction when the ray enters the shape.
        internal virtual bool IntersectRay(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 min;
            Vector3 max;
            GetWorldBox(out min, out max);
            return Physics.RayBox(ray.origin, ray.direction, min, max, out distance, out normal);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        internal override void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 h = size * 0.5f;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 c = center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                Vector3 w = transform.TransformPoint(c);
                min = Vector3.Min(min, w);
                max = Vector3.Max(max, w);
            }
        }

        internal override bool IntersectRay(Ray ray, out float distance, out Vector3 normal)
        {
            // Test in the box's own space so rotated boxes are exact.
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 h = size * 0.5f;
            float t;
            Vector3 n;
            distance = 0f;
            normal = Vector3.zero;
            if (!Physics.RayBox(o, d, center - h, center + h, out t, out n))
            {
                return false;
            }
            Vector3 hit = transform.TransformPoint(o + d * t);
            distance = Vector3.Distance(ray.origin, hit);
            normal = transform.TransformDirection(n);
            return true;
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        public bool detectCollisions { get; set; } = true;

        /// <summary>
        /// The controller is an axis-aligned box here, with its radius scaled by the larger of the
        /// x and z scales. Unity's CharacterController is a capsule.
        /// </summary>
        internal override void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            float hh = Math.Max(height * Math.Abs(s.y), 2f * r) * 0.5f;
            Vector3 c = transform.TransformPoint(center);
            min = c - new Vector3(r, hh, r);
            max = c + new Vector3(r, hh, r);
        }

        // Moves the transform by motion, then pushes it out of solid (non-trigger) colliders along the
        // axis of least overlap.
        public CollisionFlags Move(Vector3 motion)
        {
            // Unity sweeps the capsule along the motion and applies step offset, slope limit and
            // skin width, so it cannot pass through thin colliders. This stub jumps the whole
            // motion first and only then pushes out of overlaps, so a large motion can carry it
            // through a collider.
            transform.position = transform.position + motion;
            CollisionFlags flags = CollisionFlags.None;
            foreach (Collider c in Physics.AllColliders())
            {
                if (c == this || c.isTrigger || c is CharacterController || !c.Live)
                {
                    continue;
                }
                Vector3 amin;
                Vector3 amax;
                Vector3 bmin;
                Vector3 bmax;
                GetWorldBox(out amin, out amax);
                c.GetWorldBox(out bmin, out bmax);
                Vector3 push = Vector3.zero;
                float best = float.MaxValue;
                for (int axis = 0; axis < 3; axis++)
                {
                    float up = bmax[axis] - amin[axis];
                    float down = amax[axis] - bmin[axis];
                    if (up <= 0f || down <= 0f)
                    {
                        best = -1f;
                        break;
                    }
                    if (up < best)
                    {
                        best = up;
                        push = Vector3.zero;
                        push[axis] = up;
                    }
                    if (down < best)
                    {
                        best = down;
                        push = Vector3.zero;
                        push[axis] = -down;
                    }
                }
                if (best <= 0f)
                {
                    continue;
                }
                transform.position = transform.position + push;
                flags |= push.y > 0f ? CollisionFlags.Below : push.y < 0f ? CollisionFlags.Above : CollisionFlags.Sides;
            }
            return flags;
        }
    }

    /// <summary>
    /// This Rigidbody only stores freezeRotation. It has no velocity, gravity or simulation, and
    /// SimulateTriggers never uses it, unlike Unity's.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool freezeRotation { get; set; }
    }

    public struct Ray
    {
        Vector3 originValue;
        Vector3 directionValue;

        public Ray(Vector3 origin, Vector3 direction)
        {
            originValue = origin;
            directionValue = direction.normalized;
        }

        public Vector3 origin { get { return originValue; } set { originValue = value; } }

        public Vector3 direction { get { return directionValue; } set { directionValue = value.normalized; } }

        public Vector3 GetPoint(float distance) { return originValue + directionValue * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider { get; set; }

        /// <summary>
        /// Unity returns the attached Rigidbody's transform when there is one. This stub always
        /// returns the collider's transform.
        /// </summary>
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    // Hooks the physics and animator steps into the player loop when the assembly loads.
    static class LoopHooks
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            EngineHost.FixedStep += Physics.SimulateTriggers;
            EngineHost.FrameUpdate += Animator.AdvanceAll;
        }
    }

    public static class Physics
    {
        // (controller, trigger) pairs that overlapped after the last SimulateTriggers.
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static Collider[] AllColliders()
        {
            return Object.FindObjectsOfType<Collider>();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float nearest = maxDistance;
            foreach (Collider c in AllColliders())
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float d;
                Vector3 n;
                // RayBox starts at distance 0, so a ray whose origin is inside a collider hits it
                // at distance 0 here. Unity's raycasts do not detect colliders that contain the
                // ray origin.
                if (c.IntersectRay(ray, out d, out n) && d <= nearest)
                {
                    nearest = d;
                    found = true;
                    hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c };
                }
            }
            return found;
        }

        // Slab test of a ray against an axis-aligned box; the distance is in units of dir.
        internal static bool RayBox(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
        {
            float tmin = 0f;
            float tmax = float.MaxValue;
            normal = Vector3.zero;
            distance = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(dir[axis]) < 1e-9f)
                {
                    if (origin[axis] < min[axis] || origin[axis] > max[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[axis] - origin[axis]) / dir[axis];
                float t2 = (max[axis] - origin[axis]) / dir[axis];
                float sign = -1f;
                if (t1 > t2)
                {
                    float s = t1;
                    t1 = t2;
                    t2 = s;
                    sign = 1f;
                }
                if (t1 > tmin)
                {
                    tmin = t1;
                    normal = Vector3.zero;
                    normal[axis] = sign;
                }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax)
                {
                    return false;
                }
            }
            distance = tmin;
            return true;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin;
            Vector3 amax;
            Vector3 bmin;
            Vector3 bmax;
            a.GetWorldBox(out amin, out amax);
            b.GetWorldBox(out bmin, out bmax);
            for (int axis = 0; axis < 3; axis++)
            {
                if (amax[axis] < bmin[axis] || bmax[axis] < amin[axis])
                {
                    return false;
                }
            }
            return true;
        }

        static void Send(Collider to, string message, Collider other)
        {
            if (to && to.gameObject != null)
            {
                to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
        }

        // Called by the player loop after each FixedUpdate: OnTriggerEnter/Stay/Exit between every
        // CharacterController and every trigger collider, sent to both objects.
        public static void SimulateTriggers()
        {
            // Only CharacterController and trigger pairs are checked here, by their world boxes.
            // In Unity a Rigidbody also raises trigger events, and the real collider shapes are
            // tested.
            Collider[] all = AllColliders();
            List<CharacterController> controllers = new List<CharacterController>();
            List<Collider> triggers = new List<Collider>();
            foreach (Collider c in all)
            {
                CharacterController cc = c as CharacterController;
                if (cc != null)
                {
                    if (cc.Live && cc.detectCollisions)
                    {
                        controllers.Add(cc);
                    }
                }
                else if (c.isTrigger && c.Live)
                {
                    triggers.Add(c);
                }
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (CharacterController cc in controllers)
            {
                foreach (Collider t in triggers)
                {
                    if (t.gameObject != cc.gameObject && Overlap(cc, t))
                    {
                        now.Add((cc, t));
                    }
                }
            }
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach ((Collider, Collider) p in before)
            {
                if (!now.Contains(p) && p.Item1.Live && p.Item2.Live)
                {
                    Send(p.Item2, "OnTriggerExit", p.Item1);
                    Send(p.Item1, "OnTriggerExit", p.Item2);
                }
            }
            foreach ((Collider, Collider) p in now)
            {
                if (!p.Item1.Live || !p.Item2.Live)
                {
                    continue;
                }
                string message = before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(p.Item2, message, p.Item1);
                Send(p.Item1, message, p.Item2);
            }
        }
    }
}
