// Replacement for the Axe library's GameProperties and GameHelper: screen points shared by the screens.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace com.obmefen.axe
{
    public static class GameProperties
    {
        /// <summary>Centre of the viewport.</summary>
        public static Vector2 ScreenCenterPoint;

        /// <summary>Horizontally centred, three quarters of the way down the viewport.</summary>
        public static Vector2 ScreenCenterLow;

        public static Rectangle TitleSafeRect;
    }

    public static class GameHelper
    {
        /// <summary>Sets every GameProperties value from the device's current viewport.</summary>
        public static void SetScreenCenterPoint(GraphicsDevice device)
        {
            Viewport viewport = device.Viewport;
            GameProperties.TitleSafeRect = viewport.TitleSafeArea;
            GameProperties.ScreenCenterPoint = new Vector2(viewport.Width / 2, viewport.Height / 2);
            GameProperties.ScreenCenterLow = new Vector2(viewport.Width / 2, viewport.Height * 3 / 4);
        }
    }
}
