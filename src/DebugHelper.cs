/*
 * Draws one line of debug text per player, giving that player's position and the current camera's
 * position. The lines are stacked down the left side. Init must run first, since it fills the row
 * positions that DrawDebugInfo reads.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AvatarGalaxy
{
    public class DebugHelper
    {
        static Vector2[] playerDebugPos = new Vector2[Constants.MAX_PLAYERS];

        public static void Init()
        {
            for (int i = 0; i < playerDebugPos.Length; i++)
            {
                // Row i sits at x = 20, y = i*30. For example, the third player (i = 2) is drawn
                // at (20, 60).
                playerDebugPos[i] = new Vector2(20, i*30);
            }
        }

        public static void DrawDebugInfo(Dictionary<String, Player> players, SpriteBatch sb)
        {
            int count = 0;
            // count indexes playerDebugPos, so the dictionary must hold no more than
            // Constants.MAX_PLAYERS players.
            foreach (Player p in players.Values)
            {
                // The same current camera is printed on every player's row.
                BaseCamera c = GalaxyGame.getInstance().gameManager.cameraManager.getCurrentCamera();
                sb.DrawString(Fonts.Impact18, "Player X: " + p.Position.X + " Y: "
                    + p.Position.Y + " Z: " + p.Position.Z +
                    "  Cam Position X: " + c.Position.X + " Y: " + c.Position.Y + 
                    " Z: " + c.Position.Z,
                    playerDebugPos[count], Color.Black);
                count++;
            }
        }
    }
}
