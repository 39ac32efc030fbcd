using System;
using UnityEngine;

namespace EscapeEngine.Math
{
    /// <summary>
    /// Whole-pixel position of a gameplay object inside its location. A Vector3 converts to it
    /// implicitly, truncating x and y like (int) and dropping z; there is deliberately no
    /// conversion back, so comparing a Vector3 with a Vector2i always goes through Vector2i.
    /// </summary>
    [Serializable]
    public struct Vector2i : IEquatable<Vector2i>
    {
        public int x;
        public int y;

        public Vector2i(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Length of the vector, e.g. 5 for (3, 4).
        /// </summary>
        public float Magnitude
        {
            get { return Mathf.Sqrt((float) x * x + (float) y * y); }
        }

        public static implicit operator Vector2i(Vector3 vector)
        {
            return new Vector2i((int) vector.x, (int) vector.y);
        }

        public static Vector2i operator +(Vector2i a, Vector2i b)
        {
            return new Vector2i(a.x + b.x, a.y + b.y);
        }

        public static Vector2i operator -(Vector2i a, Vector2i b)
        {
            return new Vector2i(a.x - b.x, a.y - b.y);
        }

        public static bool operator ==(Vector2i a, Vector2i b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Vector2i a, Vector2i b)
        {
            return !(a == b);
        }

        public bool Equals(Vector2i other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2i && this == (Vector2i) obj;
        }

        public override int GetHashCode()
        {
            return (x * 397) ^ y;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", x, y);
        }
    }
}
