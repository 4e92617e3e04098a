using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{
    /// <summary>
    /// Handles calculating of the position of various objects in the hud.  
    /// </summary>
    public class Hud
    {
        public Hud()
        {
        }

        /// <summary>
        /// There are seven slots, 30 pixels apart along y = 70, starting at x = 80.
        /// </summary>
        public static Vector2[] heartPositions = new Vector2[] 
        {
            new Vector2(80,70), new Vector2(110,70), new Vector2(140,70), new Vector2(170,70),
            new Vector2(200,70),new Vector2(230,70),new Vector2(260,70)
        };

    }


}
