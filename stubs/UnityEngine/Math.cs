// Stand-in for the Unity engine, not the engine itself: vector and rotation maths.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

		public static Vector3 zero => new Vector3(0f, 0f, 0f);

		public float this[int i]
		{
			// Any index other than 0 and 1 reads and writes z here, where Unity's Vector3 throws
			// for an index outside 0 to 2.
			get => i == 0 ? x : i == 1 ? y : z;
			set
			{
				if (i == 0) x = value;
				else if (i == 1) y = value;
				else z = value;
			}
		}

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

		public void Normalize()
		{
			float m = magnitude;
			this = m > 1e-5f ? this * (1f / m) : zero;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		internal Quaternion Inverse => new Quaternion(-x, -y, -z, w);

		// Degrees, turned about z first, then x, then y, as the engine does.
		public static Quaternion Euler(float x, float y, float z) => Turn(0f, 1f, 0f, y) * Turn(1f, 0f, 0f, x) * Turn(0f, 0f, 1f, z);

		static Quaternion Turn(float ax, float ay, float az, float degrees)
		{
			float half = degrees * MathF.PI / 360f, s = MathF.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
		}

		// Looks along forward with up (0, 1, 0); a zero forward gives identity.
		public static Quaternion LookRotation(Vector3 forward) => Euler(
			MathF.Atan2(-forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) * 180f / MathF.PI,
			MathF.Atan2(forward.x, forward.z) * 180f / MathF.PI, 0f);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z), t = Cross(u, v) * 2f;
			return v + t * q.w + Cross(u, t);
		}

		static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}
}
