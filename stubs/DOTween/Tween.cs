// Stand-in for DOTween's Tween, Tweener and Sequence (DG.Tweening): a delay, then loops of a timed, eased run.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = DOTween.defaultEaseType;
        internal TweenCallback onComplete;
        internal bool active = true;
        internal bool playing = true;
        internal bool completed;
        internal bool started;
        internal Sequence parent;
        float elapsed;
        int lastLoop;
        float lastLoopTime = -1f;

        // Sets the state at a time inside one loop (0..duration); prev is the time set before it in
        // this loop, or -1 when the loop starts afresh.
        internal abstract void ApplyAt(float time, float prev, bool fireCallbacks);

        internal virtual void Startup()
        {
        }

        internal bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return target is UnityEngine.Object && o == null;
        }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; }
        }

        internal float EndTime
        {
            get { return loops < 0 ? delay + duration : FullDuration; }
        }

        internal void Advance(float dt)
        {
            GoTo(elapsed + dt, true);
        }

        // Moves the tween on to a time measured from its creation (delay included).
        internal void GoTo(float to, bool fireCallbacks)
        {
            if (!active || completed)
            {
                return;
            }
            elapsed = to;
            if (elapsed < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            float t = elapsed - delay;
            bool done = loops >= 0 && t >= duration * loops;
            int loop;
            float local;
            if (done)
            {
                loop = Math.Max(loops - 1, 0);
                local = duration;
            }
            else
            {
                loop = duration > 0f ? (int)(t / duration) : 0;
                local = t - loop * duration;
            }
            if (loop != lastLoop)
            {
                // The loop left behind first reaches its end, then the next starts afresh.
                ApplyAt(LoopTime(lastLoop, duration), lastLoopTime, fireCallbacks);
                lastLoop = loop;
                lastLoopTime = -1f;
            }
            float lt = LoopTime(loop, local);
            ApplyAt(lt, lastLoopTime, fireCallbacks);
            lastLoopTime = lt;
            if (done)
            {
                completed = true;
                playing = false;
                if (fireCallbacks && onComplete != null)
                {
                    onComplete();
                }
                if (parent == null)
                {
                    Kill(false);
                }
            }
        }

        float LoopTime(int loop, float local)
        {
            return loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - local : local;
        }

        // Back to the start values, ready to play again (a looping Sequence replays its tweens).
        internal void Rewind()
        {
            if (started)
            {
                ApplyAt(0f, -1f, false);
            }
            completed = false;
            elapsed = 0f;
            lastLoop = 0;
            lastLoopTime = -1f;
        }

        internal void Complete(bool withCallbacks)
        {
            if (active && parent == null)
            {
                GoTo(EndTime, withCallbacks);
                if (active)
                {
                    Kill(false);
                }
            }
        }

        public void Play()
        {
            if (active && !completed)
            {
                playing = true;
            }
        }

        public bool IsActive()
        {
            return active;
        }

        public void Kill(bool complete = false)
        {
            if (!active || parent != null)
            {
                return;
            }
            if (complete)
            {
                GoTo(EndTime, true);
            }
            active = false;
            playing = false;
            DOTween.Remove(this);
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void Apply(float eased);

        internal override void ApplyAt(float time, float prev, bool fireCallbacks)
        {
            // A destroyed target only skips the write here, so the tween keeps running and still
            // completes and fires OnComplete. DOTween in its default safe mode kills such a tween
            // instead.
            if (TargetDestroyed())
            {
                return;
            }
            float p = duration > 0f ? time / duration : 1f;
            Apply(EaseManager.Evaluate(ease, p));
        }
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T end;
        T start;

        internal ValueTweener(Func<T> getter, Action<T> setter, T end, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            start = getter();
        }

        internal override void Apply(float eased)
        {
            setter(lerp(start, end, eased));
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float position;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        float lastInsert;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void AddTween(float position, Tween t)
        {
            if (t == null || !t.active || t.parent != null)
            {
                return;
            }
            DOTween.Remove(t);
            t.parent = this;
            lastInsert = position;
            items.Add(new Item { position = position, tween = t });
            duration = Math.Max(duration, position + t.FullDuration);
        }

        internal void AddCallback(float position, TweenCallback callback)
        {
            items.Add(new Item { position = position, callback = callback });
            duration = Math.Max(duration, position);
        }

        internal void Interval(float interval)
        {
            duration += interval;
        }

        internal float LastInsert
        {
            get { return lastInsert; }
        }

        internal override void ApplyAt(float time, float prev, bool fireCallbacks)
        {
            if (prev < 0f)
            {
                // A fresh loop: tweens already played go back to their start, latest first.
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    if (items[i].tween != null)
                    {
                        items[i].tween.Rewind();
                    }
                }
            }
            foreach (Item item in items)
            {
                if (item.callback != null)
                {
                    if (fireCallbacks && prev < item.position && item.position <= time)
                    {
                        item.callback();
                    }
                    continue;
                }
                float local = time - item.position;
                if (local >= 0f)
                {
                    item.tween.GoTo(local, fireCallbacks);
                }
            }
        }
    }
}
