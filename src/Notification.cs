using com.dreamwagon.axe;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Text;

namespace AvatarGalaxy
{
    /// <summary>
    /// Scrolling on-screen message that glides up from below, then fades once the move ends;
    /// completion is judged by the fade alone.
    /// </summary>
    public class Notification
    {
        // Screen starting position and color
        private const float x = 380.0f;
        private const float startPositionY = 750.0f;
        private const float endPositionY = 480.0f;
        private const float startAlpha = 255.0f;
        private const float endAlpha = 10.0f;

        // Time to move in seconds
        private const float moveTimeSeconds = 1.9f;

        // Time to fade away in seconds
        private const float fadeTimeSeconds = 0.7f;

        // Scrolling position
        public Vector2 Position = new Vector2(x, startPositionY);

        // Scrolling animation
        public Tween moveTween = new Tween(startPositionY, endPositionY, moveTimeSeconds, new Function(Function.TinyBounce));
        public Tween alphaTween = new Tween(startAlpha, endAlpha, fadeTimeSeconds);

        // Message to display
        public StringBuilder message = new StringBuilder(64, 64);
        /// <summary>
        /// Alpha here is overwritten by Reset and Update from the alpha tween, so only the RGB part
        /// of these colors is kept.
        /// </summary>
        public Color color = new Color(255, 255, 255, 255);
        public Color outline = new Color(0, 0, 0, 255);

        /// <summary>
        /// Resets the animation and start position
        /// </summary>
        public void Reset()
        {
            moveTween.Reset();
            alphaTween.Reset();
            // Casting 255.0f gives 255, fully opaque, matching the tween's start value.
            color.A = (byte)startAlpha;
            outline.A = (byte)startAlpha;
            Position.Y = startPositionY;
        }

        /// <summary>
        /// Return true if the animation is completed
        /// </summary>
        public bool IsCompleted()
        {
            // The fade only runs after the move finishes, so a complete fade means the whole
            // animation is done.
            return alphaTween.IsComplete();
        }

        /// <summary>
        /// Updates the scrolling animation and position
        /// </summary>
        public void Update(GameTime gameTime)
        {
            moveTween.Update(gameTime);

            // The fade waits for the move: for the first 1.9 seconds alpha stays at its start, and
            // the text reaches 10 about 0.7 seconds later, 2.6 seconds in total.
            if (moveTween.IsComplete())
                alphaTween.Update(gameTime);

            // Update the text alpha and positoin
            color.A = (byte)alphaTween.Value;
            outline.A = (byte)alphaTween.Value;
            // Y falls from 750 to 480, so the text rises 270 pixels up the screen while X stays at
            // 380.
            Position.Y = moveTween.Value;
        }

        /// <summary>
        /// Creates a new notification
        /// </summary>
        public static Notification Create()
        {
            return new Notification();
        }
    }
}
