// Stand-in for DOTween's tweens (DG.Tweening Tween, Tweener, Sequence; DG.Tweening.Core TweenerCore):
// tweens that really run, stepped once a frame by DOTween.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A tween or a sequence. Positions count from the end of the delay, over all loops.
    /// </summary>
    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float duration;
        internal float delay;
        internal float elapsedDelay;
        internal float position;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal bool isRelative;
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool startupDone;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;

        // Inside a sequence: where it starts, and whether the sequence's current loop has passed its end.
        internal float sequencedPosition;
        internal bool sequencedDone;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        /// <summary>
        /// True when the tween's target is a destroyed engine object.
        /// </summary>
        internal bool TargetGone
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        /// <summary>
        /// Moves to the given position, applies it and calls OnUpdate. Returns true at the end of the
        /// last loop (the caller calls OnComplete).
        /// </summary>
        internal bool Goto(float to)
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }

            bool end = duration <= 0 || to >= FullDuration;
            int loop;
            float time;
            if (end)
            {
                to = duration <= 0 ? 0 : FullDuration;
                loop = Math.Max(loops, 1) - 1;
                time = duration;
            }
            else
            {
                loop = (int)(to / duration);
                time = to - loop * duration;
            }

            position = to;
            Apply(loop, time);
            DOTween.Fire(onUpdate);
            return end;
        }

        /// <summary>
        /// Reads start values, once, when the tween first runs (after its delay).
        /// </summary>
        internal abstract void Startup();

        /// <summary>
        /// Applies the given time of the given loop.
        /// </summary>
        internal abstract void Apply(int loop, float time);
    }

    public abstract class Tweener : Tween
    {
        /// <summary>
        /// The eased fraction of the given time of the given loop.
        /// </summary>
        internal float Evaluate(int loop, float time)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                time = duration - time;
            }

            return EaseManager.Evaluate(easeType, duration > 0 ? time / duration : 1);
        }
    }

    /// <summary>
    /// Shakes a position around its start along random points that shrink to nothing, ending at the start.
    /// </summary>
    internal sealed class ShakeTweener : Tweener
    {
        readonly DOGetter<Vector3> getter;
        readonly DOSetter<Vector3> setter;
        readonly float strength;
        readonly int vibrato;
        readonly List<Vector3> points = new List<Vector3>();

        internal ShakeTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength, int vibrato)
        {
            this.getter = getter;
            this.setter = setter;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = vibrato;
        }

        internal override void Startup()
        {
            Vector3 start = getter();
            int count = Math.Max(2, (int)(vibrato * duration));
            points.Add(start);
            for (int i = 1; i < count; i++)
            {
                var dir = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
                float len = dir.magnitude;
                float scale = len > 0 ? strength * (1f - (float)i / count) / len : 0;
                points.Add(start + dir * scale);
            }

            points.Add(start);
        }

        internal override void Apply(int loop, float time)
        {
            if (TargetGone)
            {
                return;
            }

            float f = Math.Clamp(Evaluate(loop, time), 0f, 1f) * (points.Count - 1);
            int i = Math.Min((int)f, points.Count - 2);
            setter(Interpolate.Lerp(points[i], points[i + 1], f - i));
        }
    }

    /// <summary>
    /// A sequence of tweens and intervals, one after another. Its loops restart.
    /// </summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int lastLoop;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        /// <summary>
        /// Puts a tween at the current end: its delay becomes a gap before it, an infinite loop plays once,
        /// and it is no longer controlled on its own (ids and targets find only the sequence).
        /// </summary>
        internal void Add(Tween t)
        {
            DOTween.Remove(t);
            t.sequencedPosition = duration + t.delay;
            t.delay = 0;
            if (t.loops < 0)
            {
                t.loops = 1;
            }

            duration = t.sequencedPosition + t.FullDuration;
            items.Add(t);
        }

        internal void AddInterval(float interval)
        {
            duration += interval;
        }

        internal override void Startup()
        {
        }

        internal override void Apply(int loop, float time)
        {
            if (loop != lastLoop)
            {
                // A new loop: finish the last one, then rewind the tweens to their start values.
                Run(duration);
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    if (items[i].startupDone)
                    {
                        items[i].Apply(0, 0);
                    }

                    items[i].sequencedDone = false;
                }

                lastLoop = loop;
            }

            Run(time);
        }

        // Brings each tween reached and not yet passed in this loop to the given time, calling its
        // OnComplete when it passes its end.
        void Run(float time)
        {
            for (int i = 0; i < items.Count; i++)
            {
                Tween t = items[i];
                if (t.sequencedDone || time < t.sequencedPosition)
                {
                    continue;
                }

                if (t.Goto(time - t.sequencedPosition))
                {
                    t.sequencedDone = true;
                    DOTween.Fire(t.onComplete);
                }
            }
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// A tween of a value read by a getter and written by a setter: T1 is the setter's type, T2 the type
    /// of the start and end values.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        readonly Func<T1, T2> read;
        readonly Func<T2, T2, float, T1> lerp;
        readonly Func<T2, T2, T2> add;
        // Turns an absolute end value into the one actually reached from the start (shortest rotation).
        internal Func<T2, T2, T2> fixEnd;
        T2 startValue;
        T2 endValue;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            Func<T1, T2> read, Func<T2, T2, float, T1> lerp, Func<T2, T2, T2> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.read = read;
            this.lerp = lerp;
            this.add = add;
        }

        internal override void Startup()
        {
            startValue = read(getter());
            if (isRelative)
            {
                endValue = add(startValue, endValue);
            }
            else if (fixEnd != null)
            {
                endValue = fixEnd(startValue, endValue);
            }
        }

        internal override void Apply(int loop, float time)
        {
            if (TargetGone)
            {
                return;
            }

            setter(lerp(startValue, endValue, Evaluate(loop, time)));
        }
    }
}
