/*
 * Holds two-coordinate points compared by value: an immutable generic class over numeric-like
 * structs and a mutable struct of doubles.
 */
using System;

namespace RenreVex.CodePlus
{
    public class Point<T> where T : struct, IComparable, IFormattable, IConvertible
    {
        public T X { get; }
        public T Y { get; }

        public Point(T x, T y)
        {
            this.X = x;
            this.Y = y;
        }

        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type, so an instance of a class derived from
            // Point<T> never equals a plain Point<T> with the same coordinates.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            Point<T> temp = (Point<T>)obj;
            return this.X.Equals(temp.X) && this.Y.Equals(temp.Y);
        }

        public override int GetHashCode()
        {
            // For int coordinates X = 2, Y = 3 this gives (527 + 2) * 31 + 3 = 16402; unchecked
            // lets larger products wrap instead of throwing.
            return unchecked((17 * 31 + this.X.GetHashCode()) * 31 + this.Y.GetHashCode());
        }
    }

    public struct PointD
    {
        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }
        public double X { get; set; }
        public double Y { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            PointD temp = (PointD)obj;
            if (X.Equals(temp.X))
            {
                return Y.Equals(temp.Y);
            }
            else
            {
                return false;
            }
        }
    }
}
