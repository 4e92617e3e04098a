// Replacement for the Axe library's GraphicsHelper: draws a Bound3f as a wireframe box.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace com.obmefen.axe
{
    public static class GraphicsHelper
    {
        private static readonly VertexPositionColor[] lines = new VertexPositionColor[24];

        /// <summary>Draws the 12 edges of the box as a line list through every pass of the effect.</summary>
        public static void drawBound(GraphicsDevice device, Bound3f bound, BasicEffect effect, Color color)
        {
            // Corner i takes r on X when bit 1 is set, t on Y for bit 2 and f on Z for bit 4;
            // each edge joins two corners that differ in one bit.
            int v = 0;
            for (int i = 0; i < 8; i++)
            {
                for (int bit = 1; bit < 8; bit <<= 1)
                {
                    if ((i & bit) == 0)
                    {
                        lines[v++] = new VertexPositionColor(Corner(bound, i), color);
                        lines[v++] = new VertexPositionColor(Corner(bound, i | bit), color);
                    }
                }
            }

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawUserPrimitives(PrimitiveType.LineList, lines, 0, 12);
            }
        }

        private static Vector3 Corner(Bound3f bound, int i)
        {
            return new Vector3((i & 1) != 0 ? bound.r : bound.l, (i & 2) != 0 ? bound.t : bound.b, (i & 4) != 0 ? bound.f : bound.n);
        }
    }
}
