// Replacement for the Axe library's Tween: a value moving from Start to End over Duration seconds.
using Microsoft.Xna.Framework;

namespace com.obmefen.axe
{
    /// <summary>
    /// Time runs from 0 to Duration as Update is called; Value follows it from Start to End along
    /// the easing Function (straight line when there is none).
    /// </summary>
    public class Tween
    {
        private Function function;

        public float Start { get; set; }

        public float End { get; set; }

        /// <summary>Length in seconds.</summary>
        public float Duration { get; set; }

        /// <summary>Seconds elapsed, from 0 up to Duration.</summary>
        public float Time { get; private set; }

        public Tween(float start, float end, float duration)
            : this(start, end, duration, null)
        {
        }

        public Tween(float start, float end, float duration, Function function)
        {
            Start = start;
            End = end;
            Duration = duration;
            this.function = function;
        }

        public float Value
        {
            get
            {
                float t = Duration > 0f ? Time / Duration : 1f;
                if (t > 1f)
                {
                    t = 1f;
                }
                if (function != null)
                {
                    t = function.Evaluate(t);
                }
                return Start + (End - Start) * t;
            }
        }

        public void Update(GameTime gameTime)
        {
            Time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (Time > Duration)
            {
                Time = Duration;
            }
        }

        public bool IsComplete()
        {
            return Time >= Duration;
        }

        public void Reset()
        {
            Time = 0f;
        }

        public void MakeComplete()
        {
            Time = Duration;
        }
    }
}
