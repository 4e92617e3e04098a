// Replacement for the Axe library's Function: the easing curve a Tween runs along.
using System;

namespace com.obmefen.axe
{
    /// <summary>
    /// Wraps an easing method that maps the elapsed fraction 0..1 of a tween to its progress
    /// (0 at the start value, 1 at the end value).
    /// </summary>
    public class Function
    {
        public delegate float MethodDelegate(float t);

        private MethodDelegate method;

        public Function(MethodDelegate method)
        {
            this.method = method;
        }

        internal float Evaluate(float t)
        {
            return method(t);
        }

        public static float Linear(float t)
        {
            return t;
        }

        /// <summary>Eases in: starts slowly and speeds up.</summary>
        public static float In(float t)
        {
            return t * t;
        }

        /// <summary>Eases out: starts fast and slows down.</summary>
        public static float Out(float t)
        {
            return t * (2f - t);
        }

        public static float Sqrt(float t)
        {
            return (float)Math.Sqrt(t);
        }

        public static float Quartic(float t)
        {
            return t * t * t * t;
        }

        /// <summary>Reaches the end early, then bounces back from it three times, each lower.</summary>
        public static float Bounce(float t)
        {
            if (t < 1f / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2f / 2.75f)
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
        }

        /// <summary>Reaches the end at 0.7, then makes one small hop back (a tenth of the range).</summary>
        public static float TinyBounce(float t)
        {
            if (t < 0.7f)
            {
                float u = t / 0.7f;
                return u * u;
            }
            float v = (t - 0.85f) / 0.15f;
            return 1f - 0.1f * (1f - v * v);
        }

        /// <summary>Rises from 0 to 1 over the first half and falls back to 0 over the second.</summary>
        public static float PingPong(float t)
        {
            return t < 0.5f ? 2f * t : 2f - 2f * t;
        }
    }
}
