using System;

namespace Utils
{
    /// <summary>
    /// The curve an Easing call follows.
    /// </summary>
    public enum EasingType
    {
        Linear,
        Sine,
        Quadratic,
        Cubic,
        Quintic
    }

    /// <summary>
    /// Easing curves on a step from 0 to 1: each returns 0 at step 0 and 1 at step 1. Steps outside
    /// 0..1 are not clamped.
    /// </summary>
    public static class Easing
    {
        /// <summary>
        /// Starts slowly and speeds up.
        /// </summary>
        public static float EaseIn(double step, EasingType type)
        {
            switch (type)
            {
                case EasingType.Sine:
                    return (float)(1.0 - Math.Cos(step * Math.PI * 0.5));
                case EasingType.Quadratic:
                    return (float)(step * step);
                case EasingType.Cubic:
                    return (float)(step * step * step);
                case EasingType.Quintic:
                    return (float)(step * step * step * step * step);
                default:
                    return (float)step;
            }
        }

        /// <summary>
        /// Starts fast and slows down: the mirror of EaseIn.
        /// </summary>
        public static float EaseOut(double step, EasingType type)
        {
            return 1f - EaseIn(1.0 - step, type);
        }

        /// <summary>
        /// EaseIn over the first half and EaseOut over the second; 0.5 at step 0.5.
        /// </summary>
        public static float EaseInOut(double step, EasingType type)
        {
            if (step < 0.5)
                return EaseIn(step * 2.0, type) * 0.5f;

            return 0.5f + EaseOut(step * 2.0 - 1.0, type) * 0.5f;
        }
    }
}
