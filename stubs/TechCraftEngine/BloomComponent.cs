// Stand-in for TechCraftEngine's bloom post-process. The bloom needs custom shaders, which cannot
// be compiled here, so BeginDraw and Draw leave the scene exactly as it was drawn.
using Microsoft.Xna.Framework;

namespace TechCraftEngine
{
    public class BloomComponent
    {
        public BloomComponent(Game game)
        {
            Settings = BloomSettings.PresetSettings[0];
        }

        public BloomSettings Settings { get; set; }

        /// <summary>
        /// Nothing to load: the stand-in has no effects or render targets.
        /// </summary>
        public void LoadContent()
        {
        }

        /// <summary>
        /// The scene is drawn straight to the back buffer.
        /// </summary>
        public void BeginDraw()
        {
        }

        /// <summary>
        /// No glow is added; the back buffer keeps what was drawn since BeginDraw.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
        }
    }
}
