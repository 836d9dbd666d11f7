// Stand-in for DOTween's easing (DG.Tweening.Core.Easing.EaseManager) and value interpolation: plain formulas.
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal static class EaseManager
    {
        /// <summary>
        /// The eased value of t in [0, 1].
        /// </summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    t -= 1;
                    return t * t * t + 1;
                case Ease.InCirc:
                    return -((float)Math.Sqrt(1 - t * t) - 1);
                case Ease.OutBack:
                    // OutBack's overshoot is fixed here at DOTween's default of 1.70158, whereas
                    // DOTween takes it from the tween, where SetEase can set another.
                    const float s = 1.70158f;
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2 / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    // OutQuad, for OutQuad and Unset.
                    return -t * (t - 2);
            }
        }
    }

    /// <summary>
    /// Unclamped linear interpolation of the tweened value types, and the shortest rotation.
    /// </summary>
    internal static class Interpolate
    {
        internal static float Lerp(float a, float b, float t)
        {
            // Exactly b at the end, free of rounding.
            return t == 1 ? b : a + (b - a) * t;
        }

        internal static int Lerp(int a, int b, float t)
        {
            return (int)Math.Round(a + (b - a) * (double)t);
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        internal static Vector4 Lerp(Vector4 a, Vector4 b, float t)
        {
            return new Vector4(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t), Lerp(a.w, b.w, t));
        }

        internal static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }

        /// <summary>
        /// The end angles reached from the start the shortest way, at most 180 degrees per axis.
        /// </summary>
        internal static Vector3 ShortestRotation(Vector3 start, Vector3 end)
        {
            return new Vector3(start.x + Wrap(end.x - start.x), start.y + Wrap(end.y - start.y), start.z + Wrap(end.z - start.z));
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
            {
                angle -= 360f;
            }
            else if (angle < -180f)
            {
                angle += 360f;
            }

            return angle;
        }
    }
}
