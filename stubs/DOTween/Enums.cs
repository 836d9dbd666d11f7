// Stand-in for DOTween's enums and delegates (DG.Tweening): only the members the game names.
namespace DG.Tweening
{
    /// <summary>
    /// Easing curves. Unset, the default of a serialized field, eases as OutQuad, DOTween's default.
    /// </summary>
    public enum Ease
    {
        Unset = 0,
        Linear = 1,
        InOutSine = 4,
        OutQuad = 6,
        InCubic = 8,
        OutCubic = 9,
        InCirc = 20,
        OutBack = 27,
        OutBounce = 30
    }

    /// <summary>
    /// Restart jumps back to the start, Yoyo plays back and forth.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// Fast takes the shortest way to an absolute rotation (at most 180 degrees per axis).
    /// </summary>
    public enum RotateMode
    {
        Fast
    }

    public delegate void TweenCallback();
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Options of a float tween (DOTween's snapping option is not used).
    /// </summary>
    public struct FloatOptions
    {
    }

    /// <summary>
    /// Options of a tween that has none.
    /// </summary>
    public struct NoOptions
    {
    }
}

namespace DG.Tweening.Core.Surrogates
{
    using UnityEngine;

    /// <summary>
    /// A Color tweened through DOTween.To; converts both ways with Color.
    /// </summary>
    public struct ColorWrapper
    {
        public Color value;

        public ColorWrapper(Color value)
        {
            this.value = value;
        }

        public static implicit operator Color(ColorWrapper v)
        {
            return v.value;
        }

        public static implicit operator ColorWrapper(Color v)
        {
            return new ColorWrapper(v);
        }
    }

    /// <summary>
    /// A Vector4 tweened through DOTween.To; converts both ways with Vector4.
    /// </summary>
    public struct Vector4Wrapper
    {
        public Vector4 value;

        public Vector4Wrapper(Vector4 value)
        {
            this.value = value;
        }

        public static implicit operator Vector4(Vector4Wrapper v)
        {
            return v.value;
        }

        public static implicit operator Vector4Wrapper(Vector4 v)
        {
            return new Vector4Wrapper(v);
        }
    }
}
