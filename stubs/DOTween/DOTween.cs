// Stand-in for DG.Tweening.DOTween (tween library): creates tweens and steps them once a frame, after the
// engine's Update calls, with Time.deltaTime.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Surrogates;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        // Running tweens and sequences (not the tweens inside sequences), in creation order.
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.AfterUpdate += Step;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, v => v, Interpolate.Lerp, (a, b) => a + b));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new TweenerCore<int, int, NoOptions>(getter, setter, endValue, duration, v => v, Interpolate.Lerp, (a, b) => a + b));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color, Color, NoOptions>(getter, setter, endValue, duration, v => v, Interpolate.Lerp, (a, b) => a + b));
        }

        public static Tweener To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration)
        {
            return Add(new TweenerCore<Vector4, Vector4, NoOptions>(getter, setter, endValue, duration, v => v, Interpolate.Lerp, (a, b) => a + b));
        }

        public static Tweener To(DOGetter<ColorWrapper> getter, DOSetter<ColorWrapper> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<ColorWrapper, Color, NoOptions>(getter, setter, endValue, duration, v => v.value, (a, b, t) => Interpolate.Lerp(a, b, t), (a, b) => a + b));
        }

        public static Tweener To(DOGetter<Vector4Wrapper> getter, DOSetter<Vector4Wrapper> setter, Vector4 endValue, float duration)
        {
            return Add(new TweenerCore<Vector4Wrapper, Vector4, NoOptions>(getter, setter, endValue, duration, v => v.value, (a, b, t) => Interpolate.Lerp(a, b, t), (a, b) => a + b));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>
        /// Kills the running tweens whose id or target is the given object and returns how many. With
        /// complete, each first jumps to its end and calls OnComplete (infinite loops are only killed).
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in Find(targetOrId))
            {
                Remove(t);
                count++;
                if (complete && t.loops >= 0)
                {
                    t.Goto(t.FullDuration);
                    Fire(t.onComplete);
                }
            }

            return count;
        }

        /// <summary>
        /// Kills every running tween, calling no OnComplete, and returns how many (the start's boot calls it
        /// after EngineLoop.Reset, so no tween of the last boot runs on into the next).
        /// </summary>
        public static int KillAll()
        {
            int count = tweens.Count;
            foreach (Tween t in tweens.ToArray())
            {
                Remove(t);
            }

            return count;
        }

        /// <summary>
        /// True when a running tween has the given id or target.
        /// </summary>
        public static bool IsTweening(object targetOrId)
        {
            return Find(targetOrId).Count > 0;
        }

        /// <summary>
        /// Pauses the running tweens with the given id or target; returns how many were playing.
        /// </summary>
        public static int Pause(object targetOrId)
        {
            return SetPlaying(targetOrId, false);
        }

        /// <summary>
        /// Plays the paused tweens with the given id or target; returns how many were paused.
        /// </summary>
        public static int Play(object targetOrId)
        {
            return SetPlaying(targetOrId, true);
        }

        static int SetPlaying(object targetOrId, bool playing)
        {
            int count = 0;
            foreach (Tween t in Find(targetOrId))
            {
                if (t.isPlaying != playing)
                {
                    t.isPlaying = playing;
                    count++;
                }
            }

            return count;
        }

        static List<Tween> Find(object targetOrId)
        {
            var found = new List<Tween>();
            foreach (Tween t in tweens)
            {
                if (targetOrId != null && (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId)))
                {
                    found.Add(t);
                }
            }

            return found;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            t.active = false;
            tweens.Remove(t);
        }

        /// <summary>
        /// Calls a tween callback; an exception in it is logged as the engine logs a script's.
        /// </summary>
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }

            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // One frame: each playing tween counts down its delay, then moves on by the frame's time. Tweens
        // created during the step start next frame.
        static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || !t.isPlaying)
                {
                    continue;
                }

                // A tween of a destroyed object is killed silently.
                if (t.TargetGone)
                {
                    Remove(t);
                    continue;
                }

                float step = dt;
                if (t.elapsedDelay < t.delay)
                {
                    t.elapsedDelay += step;
                    if (t.elapsedDelay < t.delay)
                    {
                        continue;
                    }

                    step = t.elapsedDelay - t.delay;
                }

                bool end;
                try
                {
                    end = t.Goto(t.position + step);
                }
                catch (Exception e)
                {
                    // A getter or setter that fails (its object gone) kills the tween, as DOTween's safe mode does.
                    Remove(t);
                    Debug.LogWarning("DOTween: a tween was killed: " + e.Message);
                    continue;
                }

                if (end && t.active)
                {
                    Remove(t);
                    Fire(t.onComplete);
                }
            }
        }
    }
}
