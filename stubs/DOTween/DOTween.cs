// Stand-in for DOTween's DG.Tweening.DOTween (static entry and tween manager), ticking on the engine stand-in's frame clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd
    }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;

        static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            EngineHost.FrameUpdate += Update;
        }

        internal static void Add(Tween t)
        {
            active.Add(t);
        }

        internal static void Remove(Tween t)
        {
            active.Remove(t);
        }

        // One frame on the player clock: every playing top-level tween moves on by its delta time.
        static void Update()
        {
            foreach (Tween t in active.ToArray())
            {
                if (!t.active)
                {
                    continue;
                }
                if (t.TargetDestroyed())
                {
                    t.Kill(false);
                    continue;
                }
                if (!t.playing)
                {
                    continue;
                }
                try
                {
                    t.Advance(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        internal static Tweener Make<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            Tweener t = new ValueTweener<T>(getter, setter, endValue, lerp);
            t.target = target;
            t.duration = duration;
            Add(t);
            return t;
        }

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        internal static Color Lerp(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        /// <summary>
        /// Matches by target alone, compared by reference; DOTween also matches tweens by their id,
        /// so an id passed here finds nothing in this stub.
        /// </summary>
        static bool Matches(Tween t, object targetOrId)
        {
            return t.active && targetOrId != null && ReferenceEquals(t.target, targetOrId);
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (Tween t in active)
            {
                if (Matches(t, targetOrId) && (!alsoCheckIfIsPlaying || (t.playing && !t.completed)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Internal in this stub, while DOTween's Kill and Complete with a target or id are public.
        /// </summary>
        internal static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in active.ToArray())
            {
                if (Matches(t, targetOrId))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            return n;
        }

        internal static int Complete(object targetOrId, bool withCallbacks = false)
        {
            int n = 0;
            foreach (Tween t in active.ToArray())
            {
                if (Matches(t, targetOrId))
                {
                    t.Complete(withCallbacks);
                    n++;
                }
            }
            return n;
        }
    }
}
