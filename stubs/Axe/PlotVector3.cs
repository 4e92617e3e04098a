// Replacement for the Axe library's PlotVector3: steps through the grid cells a ray crosses.
using System;
using Microsoft.Xna.Framework;

namespace com.dreamwagon.axe
{
    /// <summary>
    /// The grid has its origin at the offset and cells of the given size. After plot, each next()
    /// moves to the following cell along the ray (the first call gives the cell holding the start
    /// point) until limit cells have been given or end() is called; get() returns the current
    /// cell's lowest corner in world space.
    /// </summary>
    public class PlotVector3
    {
        private Vector3 offset;
        private Vector3 size;

        private int x, y, z;
        private int stepX, stepY, stepZ;
        private float tMaxX, tMaxY, tMaxZ;
        private float tDeltaX, tDeltaY, tDeltaZ;
        private int limit;
        private int count;

        public PlotVector3(float x, float y, float z, float sx, float sy, float sz)
        {
            offset = new Vector3(x, y, z);
            size = new Vector3(sx, sy, sz);
        }

        public void plot(Vector3 position, Vector3 direction, int limit)
        {
            this.limit = limit;
            count = 0;
            Start(position.X, direction.X, offset.X, size.X, out x, out stepX, out tMaxX, out tDeltaX);
            Start(position.Y, direction.Y, offset.Y, size.Y, out y, out stepY, out tMaxY, out tDeltaY);
            Start(position.Z, direction.Z, offset.Z, size.Z, out z, out stepZ, out tMaxZ, out tDeltaZ);
        }

        /// <summary>
        /// Sets up one axis: the starting cell, the step direction, how far along the ray the first
        /// cell border is, and how far it is between borders.
        /// </summary>
        private static void Start(float position, float direction, float offset, float size,
            out int cell, out int step, out float tMax, out float tDelta)
        {
            float p = (position - offset) / size;
            cell = (int)Math.Floor(p);
            step = Math.Sign(direction);
            if (step == 0)
            {
                tDelta = float.MaxValue;
                tMax = float.MaxValue;
                return;
            }
            tDelta = size / Math.Abs(direction);
            tMax = step > 0 ? (cell + 1 - p) * tDelta : (p - cell) * tDelta;
        }

        public bool next()
        {
            if (count >= limit)
            {
                return false;
            }
            if (count > 0)
            {
                if (tMaxX <= tMaxY && tMaxX <= tMaxZ)
                {
                    x += stepX;
                    tMaxX += tDeltaX;
                }
                else if (tMaxY <= tMaxZ)
                {
                    y += stepY;
                    tMaxY += tDeltaY;
                }
                else
                {
                    z += stepZ;
                    tMaxZ += tDeltaZ;
                }
            }
            count++;
            return true;
        }

        public Vector3 get()
        {
            return new Vector3(offset.X + x * size.X, offset.Y + y * size.Y, offset.Z + z * size.Z);
        }

        /// <summary>Stops the walk: the next call to next() returns false.</summary>
        public void end()
        {
            count = limit;
        }

        public static void Set(ref Vector3 target, Vector3 source)
        {
            target.X = source.X;
            target.Y = source.Y;
            target.Z = source.Z;
        }
    }
}
