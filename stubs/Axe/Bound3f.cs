// Replacement for the Axe library's Bound3f: an axis-aligned box.
namespace com.obmefen.axe
{
    /// <summary>
    /// Box spanning l..r on X, b..t on Y and n..f on Z; the faces count as inside.
    /// </summary>
    public class Bound3f
    {
        public float l;
        public float r;
        public float b;
        public float t;
        public float n;
        public float f;

        public Bound3f()
        {
        }

        public Bound3f(float l, float t, float r, float b, float n, float f)
        {
            this.l = l;
            this.t = t;
            this.r = r;
            this.b = b;
            this.n = n;
            this.f = f;
        }

        /// <summary>Note the order differs from the constructor's: left, bottom, right, top, near, far.</summary>
        public void Set(float l, float b, float r, float t, float n, float f)
        {
            this.l = l;
            this.b = b;
            this.r = r;
            this.t = t;
            this.n = n;
            this.f = f;
        }

        /// <summary>Moves every face outward by the amount on its axis (inward when negative).</summary>
        public void expand(float x, float y, float z)
        {
            l -= x;
            r += x;
            b -= y;
            t += y;
            n -= z;
            f += z;
        }

        public bool contains(float x, float y, float z)
        {
            return x >= l && x <= r && y >= b && y <= t && z >= n && z <= f;
        }

        public bool intersects(Bound3f other)
        {
            return l <= other.r && r >= other.l && b <= other.t && t >= other.b && n <= other.f && f >= other.n;
        }
    }
}
