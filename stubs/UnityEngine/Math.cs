// Stand-in for the Unity engine (not Unity): vectors, rotations and numbers, with Unity's conventions
// (left-handed: rotating forward by +90 degrees about up gives right; angles in degrees).
using System;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator *(float f, Vector3 a) => a * f;
		public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Angle(Vector3 a, Vector3 b) => MathF.Atan2(Cross(a, b).magnitude, Dot(a, b)) * 180 / MathF.PI;
		public static Vector3 Project(Vector3 v, Vector3 onto) => Dot(onto, onto) < 1e-10f ? zero : onto * (Dot(v, onto) / Dot(onto, onto));
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(MathF.Min(a.x, b.x), MathF.Min(a.y, b.y), MathF.Min(a.z, b.z));
		public static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(MathF.Max(a.x, b.x), MathF.Max(a.y, b.y), MathF.Max(a.z, b.z));

		//turns current toward target by at most maxRadians, and its length toward target's by at most maxMagnitude
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadians, float maxMagnitude) {
			float angle = Angle(current, target) * MathF.PI / 180;
			float length = current.magnitude + Math.Clamp(target.magnitude - current.magnitude, -maxMagnitude, maxMagnitude);
			if (angle <= maxRadians) return target.normalized * length;
			N.Quaternion turn = N.Quaternion.Slerp(N.Quaternion.Identity, Quaternion.FromToRotation(current, target).q, maxRadians / angle);
			return new Quaternion(turn) * current.normalized * length;
		}

		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion {
		internal N.Quaternion q;

		internal Quaternion(N.Quaternion q) { this.q = q; }

		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

		public static Quaternion AngleAxis(float degrees, Vector3 axis) =>
			new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(new N.Vector3(axis.x, axis.y, axis.z)), degrees * MathF.PI / 180));

		//the shortest turn from one direction onto another
		public static Quaternion FromToRotation(Vector3 from, Vector3 to) {
			Vector3 axis = Vector3.Cross(from, to);
			if (axis.magnitude < 1e-6f) axis = Vector3.Cross(from, Mathf.Abs(from.x) < 0.9f ? Vector3.right : Vector3.up);
			return AngleAxis(Vector3.Angle(from, to), axis);
		}

		//the rotation whose forward is forward and whose up is as near to up as it can be
		public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
			Vector3 z = forward.normalized, x = Vector3.Cross(up, z).normalized;
			if (x.magnitude == 0) return FromToRotation(Vector3.forward, z);
			Vector3 y = Vector3.Cross(z, x);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.x, x.y, x.z, 0, y.x, y.y, y.z, 0, z.x, z.y, z.z, 0, 0, 0, 0, 1)));
		}

		public static Quaternion Inverse(Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));
		/// <summary>
		/// Normalizes the product, unlike Unity, which multiplies quaternions without normalizing.
		/// </summary>
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(N.Quaternion.Normalize(a.q * b.q));
		public static Vector3 operator *(Quaternion r, Vector3 v) {
			N.Vector3 turned = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), r.q);
			return new Vector3(turned.X, turned.Y, turned.Z);
		}
	}

	public static class Mathf {
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
		public static float Sign(float f) => f >= 0 ? 1 : -1;
		public static float Abs(float f) => MathF.Abs(f);
		public static float Min(float a, float b) => MathF.Min(a, b);
		public static float Max(float a, float b) => MathF.Max(a, b);
		public static float Acos(float f) => MathF.Acos(f);
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static void InitState(int seed) => random = new System.Random(seed);

		/// <summary>
		/// Gives values from 0 up to but not including 1, unlike Unity, whose Random.value can also
		/// return 1.
		/// </summary>
		public static float value => (float)random.NextDouble();
		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do v = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1); while (v.magnitude > 1);
				return v;
			}
		}
	}

	/// <summary>
	/// Has no alpha channel, unlike Unity's Color, whose red and green also carry an alpha of 1.
	/// </summary>
	public struct Color {
		public float r, g, b;

		public static Color red => new Color { r = 1 };
		public static Color green => new Color { g = 1 };
	}

	public struct Bounds {
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}
}
