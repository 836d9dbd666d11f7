// Stand-in for DOTween's extension methods (DG.Tweening TweenSettingsExtensions, TweenExtensions and the
// Transform and Image shortcuts): only those the game calls.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        /// <summary>
        /// Waits this long before the tween starts (and reads its start values).
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        /// <summary>
        /// Plays loops times (-1 for ever) with the given loop type.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return SetLoops(t, loops);
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        /// <summary>
        /// The end value is added to the start value.
        /// </summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.isRelative = isRelative;
            return t;
        }

        /// <summary>
        /// Called once after the last loop ends; not when the tween is killed (unless killed to complete).
        /// </summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>
        /// Called every frame the tween moves, after its values are set.
        /// </summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Plays a tween (they play from creation; this resumes a paused one).
        /// </summary>
        public static T Play<T>(this T t) where T : Tween
        {
            t.isPlaying = true;
            return t;
        }
    }

    /// <summary>
    /// Tweens of a Transform or an Image, whose target is that component (DOKill, DOTween.Kill and
    /// DOTween.IsTweening find them by it).
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, x => target.position = x, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);
        }

        /// <summary>
        /// Moves only x; the other axes keep whatever they hold.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Targeted(target, DOTween.To(() => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration));
        }

        /// <summary>
        /// Moves only y; the other axes keep whatever they hold.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Targeted(target, DOTween.To(() => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }

        /// <summary>
        /// Turns the local euler angles to endValue (the shortest way in Fast mode; relative adds them).
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            TweenerCore<Vector3, Vector3, NoOptions> t = Vector(target, () => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration);
            t.fixEnd = Interpolate.ShortestRotation;
            return t;
        }

        /// <summary>
        /// Shakes the local position around where it starts, vibrato times a second, back to the start.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90)
        {
            return Targeted(target, DOTween.Add(new ShakeTweener(() => target.localPosition, x => target.localPosition = x, duration, strength, vibrato)));
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return Targeted(target, DOTween.To(() => target.color, x => target.color = x, endValue, duration));
        }

        /// <summary>
        /// Kills the tweens of this component (see DOTween.Kill); returns how many.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        static TweenerCore<Vector3, Vector3, NoOptions> Vector(Component target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Targeted(target, DOTween.Add(new TweenerCore<Vector3, Vector3, NoOptions>(getter, setter, endValue, duration, v => v, Interpolate.Lerp, (a, b) => a + b)));
        }

        static T Targeted<T>(Component target, T t) where T : Tween
        {
            t.target = target;
            return t;
        }
    }
}
