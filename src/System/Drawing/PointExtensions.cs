/*
 * Euclidean distance for PointD, Point and PointF, and a neighbor test that accepts a point inside
 * a square of half-width eps around p, or failing that one within distance eps.
 */
using System.Drawing;

namespace System.Drawing
{
    public static class PointExtensions
    {
        public static double Distance(this RenreVex.CodePlus.PointD p, RenreVex.CodePlus.PointD q)
        {
            double dx = p.X - q.X;
            double dy = p.Y - q.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
        public static double Distance(this Point p, Point q)
        {
            // Squares are taken in int, so large differences overflow before the square root; dx =
            // 46341 alone already exceeds int.MaxValue.
            int dx = p.X - q.X;
            int dy = p.Y - q.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public static double Distance(this PointF p, PointF q)
        {
            float dx = p.X - q.X;
            float dy = p.Y - q.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// 是否是邻接的点,内部使用矩形求交集的做法做近似求解
        /// </summary>
        /// <param name="p"></param>
        /// <param name="q"></param>
        /// <param name="eps"></param>
        /// <returns></returns>
        public static bool IsNeighborPoint(this Point p, Point q, int eps)
        {
            Rectangle rect = new Rectangle(p.X - eps, p.Y - eps, eps * 2, eps * 2);

            // Contains includes the left and top edges but not the right and bottom; with p = (0,
            // 0) and eps = 2, (-2, -2) passes here though its distance is about 2.83, and (2, 0)
            // falls through to the distance check.
            if (rect.Contains(q))
            {
                return true;
            }
            else
            {
                return p.Distance(q) <= eps;//勾股定理
            }
        }

        /// <summary>
        /// 是否是邻接的点,内部使用矩形求交集的做法做近似求解
        /// </summary>
        /// <param name="p"></param>
        /// <param name="q"></param>
        /// <param name="eps"></param>
        /// <returns></returns>
        public static bool IsNeighborPoint(this PointF p, PointF q, int eps)
        {
            RectangleF rect = new RectangleF(p.X - eps, p.Y - eps, eps * 2, eps * 2);

            if (rect.Contains(q))
            {
                return true;
            }
            else
            {
                // Strictly less than eps here, so with eps = 2 a point exactly 2 away on the right
                // edge returns false, where the Point version returns true.
                return p.Distance(q) < eps;//勾股定理
            }
        }
     }
}
