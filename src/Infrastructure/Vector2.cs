/*
 * An immutable pair of doubles with value equality, addition and scaling. The default value is (0,
 * 0).
 */
namespace Steentoets.Infrastructure
{
    /// <summary>
    /// A two-dimensional vector of doubles.
    /// </summary>
    public struct Vector2
    {
        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        public static bool operator ==(Vector2 left, Vector2 right)
        {
            // Compares coordinates exactly, with no tolerance; use AlmostEquals on each coordinate
            // to allow rounding differences.
            return left.X == right.X && left.Y == right.Y;
        }

        public static bool operator !=(Vector2 left, Vector2 right)
        {
            return !(left == right);
        }

        public static Vector2 operator +(Vector2 left, Vector2 right)
        {
            return new Vector2(left.X + right.X, left.Y + right.Y);
        }

        /// <summary>
        /// Only scalar-times-vector is defined, so 2 * v compiles but v * 2 does not.
        /// </summary>
        public static Vector2 operator *(double scalar, Vector2 vector)
        {
            return new Vector2(scalar * vector.X, scalar * vector.Y);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2 && this == (Vector2) obj;
        }

        public override int GetHashCode()
        {
            // Vectors whose X equals Y all hash to 0, because a value XORed with itself is 0.
            return X.GetHashCode() ^ Y.GetHashCode();
        }
    }
}
