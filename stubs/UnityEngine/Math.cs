// Stand-in for UnityEngine's math value types (vectors, quaternions, Mathf, Color, Rect, Bounds, Plane, Ray), written from how the game's scripts use them.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A 3D vector. Equality with == and != is approximate (squared distance below 1e-10), as in
	/// Unity; Equals is exact.
	/// </summary>
	[Serializable]
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			this.z = 0f;
		}

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
					default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float magnitude
		{
			get { return (float)Math.Sqrt((double)x * x + (double)y * y + (double)z * z); }
		}

		public float sqrMagnitude
		{
			get { return x * x + y * y + z * z; }
		}

		/// <summary>
		/// Unit vector in the same direction; zero when the length is 1e-5 or less.
		/// </summary>
		public Vector3 normalized
		{
			get
			{
				float mag = magnitude;
				if (mag > 1e-5f)
				{
					return this / mag;
				}
				return zero;
			}
		}

		public void Normalize()
		{
			this = normalized;
		}

		/// <summary>
		/// Multiplies this vector by scale, component by component.
		/// </summary>
		public void Scale(Vector3 scale)
		{
			x *= scale.x;
			y *= scale.y;
			z *= scale.z;
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		/// <summary>
		/// Unsigned angle between the two vectors in degrees, 0..180. Zero if either is (nearly)
		/// zero length.
		/// </summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			double denominator = Math.Sqrt((double)from.sqrMagnitude * to.sqrMagnitude);
			if (denominator < 1e-15)
			{
				return 0f;
			}
			double dot = ((double)from.x * to.x + (double)from.y * to.y + (double)from.z * to.z) / denominator;
			if (dot > 1.0)
			{
				dot = 1.0;
			}
			else if (dot < -1.0)
			{
				dot = -1.0;
			}
			return (float)(Math.Acos(dot) * 180.0 / Math.PI);
		}

		/// <summary>
		/// Linear interpolation with t clamped to 0..1.
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 Min(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		}

		public static Vector3 Max(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator -(Vector3 a)
		{
			return new Vector3(-a.x, -a.y, -a.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator /(Vector3 a, float d)
		{
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}

		public static bool operator ==(Vector3 lhs, Vector3 rhs)
		{
			float dx = lhs.x - rhs.x;
			float dy = lhs.y - rhs.y;
			float dz = lhs.z - rhs.z;
			return dx * dx + dy * dy + dz * dz < 1e-10f;
		}

		public static bool operator !=(Vector3 lhs, Vector3 rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			if (!(other is Vector3))
			{
				return false;
			}
			return Equals((Vector3)other);
		}

		public bool Equals(Vector3 other)
		{
			return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}
	}

	/// <summary>
	/// A 2D vector. Converts implicitly to Vector3 (z set to 0).
	/// </summary>
	[Serializable]
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public float magnitude
		{
			get { return (float)Math.Sqrt((double)x * x + (double)y * y); }
		}

		public Vector2 normalized
		{
			get
			{
				float mag = magnitude;
				if (mag > 1e-5f)
				{
					return this / mag;
				}
				return zero;
			}
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}

		public static Vector2 operator /(Vector2 a, float d)
		{
			return new Vector2(a.x / d, a.y / d);
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0f);
		}
	}

	/// <summary>
	/// A rotation. Euler angles are in degrees and follow Unity's order: Z first, then X, then Y
	/// (q = qY * qX * qZ).
	/// </summary>
	[Serializable]
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * Math.PI / 360.0;
			double hy = y * Math.PI / 360.0;
			double hz = z * Math.PI / 360.0;
			double sx = Math.Sin(hx), cx = Math.Cos(hx);
			double sy = Math.Sin(hy), cy = Math.Cos(hy);
			double sz = Math.Sin(hz), cz = Math.Cos(hz);

			// qY * qX, with qX = (sx, 0, 0, cx) and qY = (0, sy, 0, cy).
			double ax = cy * sx;
			double ay = sy * cx;
			double az = -sy * sx;
			double aw = cy * cx;

			// (qY * qX) * qZ, with qZ = (0, 0, sz, cz).
			return new Quaternion(
				(float)(ax * cz + ay * sz),
				(float)(ay * cz - ax * sz),
				(float)(aw * sz + az * cz),
				(float)(aw * cz - az * sz));
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		/// <summary>
		/// Euler angles in degrees, each in [0, 360). Components within 1e-3 of a whole degree are
		/// snapped to it, so whole-degree rotations read back exactly.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				double qx = x, qy = y, qz = z, qw = w;
				double n = qx * qx + qy * qy + qz * qz + qw * qw;
				if (n < 1e-30)
				{
					return Vector3.zero;
				}
				double s = 2.0 / n;

				// Rotation matrix elements needed for R = Ry * Rx * Rz.
				double m00 = 1.0 - s * (qy * qy + qz * qz);
				double m02 = s * (qx * qz + qw * qy);
				double m10 = s * (qx * qy + qw * qz);
				double m11 = 1.0 - s * (qx * qx + qz * qz);
				double m12 = s * (qy * qz - qw * qx);
				double m20 = s * (qx * qz - qw * qy);
				double m22 = 1.0 - s * (qx * qx + qy * qy);

				double cosX = Math.Sqrt(m10 * m10 + m11 * m11);
				double ex = Math.Atan2(-m12, cosX);
				double ey;
				double ez;
				if (cosX > 1e-6)
				{
					ey = Math.Atan2(m02, m22);
					ez = Math.Atan2(m10, m11);
				}
				else
				{
					// Gimbal lock (x = +-90): only y + z or y - z is defined; put it all in y.
					ey = Math.Atan2(-m20, m00);
					ez = 0.0;
				}

				const double toDeg = 180.0 / Math.PI;
				return new Vector3(
					CleanAngle(ex * toDeg),
					CleanAngle(ey * toDeg),
					CleanAngle(ez * toDeg));
			}
			set
			{
				this = Euler(value);
			}
		}

		private static float CleanAngle(double degrees)
		{
			double rounded = Math.Round(degrees);
			if (Math.Abs(degrees - rounded) < 1e-3)
			{
				degrees = rounded;
			}
			degrees = degrees % 360.0;
			if (degrees < 0.0)
			{
				degrees += 360.0;
			}
			if (degrees >= 360.0)
			{
				degrees -= 360.0;
			}
			if (degrees == 0.0)
			{
				// Turns -0 into 0.
				degrees = 0.0;
			}
			return (float)degrees;
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			double n = (double)rotation.x * rotation.x + (double)rotation.y * rotation.y
				+ (double)rotation.z * rotation.z + (double)rotation.w * rotation.w;
			if (n < 1e-30)
			{
				return identity;
			}
			return new Quaternion(
				(float)(-rotation.x / n),
				(float)(-rotation.y / n),
				(float)(-rotation.z / n),
				(float)(rotation.w / n));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		/// <summary>
		/// Rotates the point by the rotation.
		/// </summary>
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			double qx = rotation.x, qy = rotation.y, qz = rotation.z, qw = rotation.w;
			double px = point.x, py = point.y, pz = point.z;
			double xx = qx * qx * 2.0, yy = qy * qy * 2.0, zz = qz * qz * 2.0;
			double xy = qx * qy * 2.0, xz = qx * qz * 2.0, yz = qy * qz * 2.0;
			double wx = qw * qx * 2.0, wy = qw * qy * 2.0, wz = qw * qz * 2.0;
			return new Vector3(
				(float)((1.0 - (yy + zz)) * px + (xy - wz) * py + (xz + wy) * pz),
				(float)((xy + wz) * px + (1.0 - (xx + zz)) * py + (yz - wx) * pz),
				(float)((xz - wy) * px + (yz + wx) * py + (1.0 - (xx + yy)) * pz));
		}
	}

	/// <summary>
	/// Float math helpers.
	/// </summary>
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI * 2f / 360f;
		public const float Rad2Deg = 1f / Deg2Rad;
		public static readonly float Epsilon = float.Epsilon;

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static int Abs(int value)
		{
			return Math.Abs(value);
		}

		/// <summary>
		/// 1 for zero or positive, -1 for negative.
		/// </summary>
		public static float Sign(float f)
		{
			return f >= 0f ? 1f : -1f;
		}

		/// <summary>
		/// The shortest turn from current to target in degrees, in -180..180.
		/// </summary>
		public static float DeltaAngle(float current, float target)
		{
			float delta = (float)((target - current) % 360.0);
			if (delta > 180f)
			{
				delta -= 360f;
			}
			else if (delta < -180f)
			{
				delta += 360f;
			}
			return delta;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
			{
				value = min;
			}
			else if (value > max)
			{
				value = max;
			}
			return value;
		}

		public static float Clamp01(float value)
		{
			if (value < 0f)
			{
				return 0f;
			}
			if (value > 1f)
			{
				return 1f;
			}
			return value;
		}

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static int Max(int a, int b)
		{
			return a > b ? a : b;
		}

		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}

		public static float Tan(float f)
		{
			return (float)Math.Tan(f);
		}

		public static float Atan2(float y, float x)
		{
			return (float)Math.Atan2(y, x);
		}

		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}

		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
		}
	}

	/// <summary>
	/// An RGBA colour with components in 0..1.
	/// </summary>
	[Serializable]
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = 1f;
		}

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
	}

	/// <summary>
	/// A 2D rectangle given by its corner (x, y) and its width and height. == and != are exact.
	/// </summary>
	[Serializable]
	public struct Rect
	{
		private float m_X;
		private float m_Y;
		private float m_Width;
		private float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			m_X = x;
			m_Y = y;
			m_Width = width;
			m_Height = height;
		}

		public float x { get { return m_X; } set { m_X = value; } }
		public float y { get { return m_Y; } set { m_Y = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }

		public static bool operator ==(Rect lhs, Rect rhs)
		{
			return lhs.m_X == rhs.m_X && lhs.m_Y == rhs.m_Y && lhs.m_Width == rhs.m_Width && lhs.m_Height == rhs.m_Height;
		}

		public static bool operator !=(Rect lhs, Rect rhs)
		{
			return !(lhs == rhs);
		}
	}

	/// <summary>
	/// An axis-aligned box.
	/// </summary>
	[Serializable]
	public struct Bounds
	{
	}

	/// <summary>
	/// A half-line from origin along direction; direction is kept at unit length.
	/// </summary>
	[Serializable]
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

		public Vector3 GetPoint(float distance)
		{
			return m_Origin + m_Direction * distance;
		}
	}

	/// <summary>
	/// A plane: the points p with Dot(normal, p) + distance == 0. normal is unit length.
	/// </summary>
	[Serializable]
	public struct Plane
	{
		private Vector3 m_Normal;
		private float m_Distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			m_Normal = inNormal.normalized;
			m_Distance = -Vector3.Dot(m_Normal, inPoint);
		}

		/// <summary>
		/// Sets enter to the distance along the ray at which it meets the plane. Returns true only
		/// when that point is in front of the origin (enter > 0). A ray parallel to the plane gives
		/// false with enter 0; a hit behind the origin gives false with the negative enter.
		/// </summary>
		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, m_Normal);
			float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
			if (Mathf.Approximately(vdot, 0f))
			{
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}
	}
}
