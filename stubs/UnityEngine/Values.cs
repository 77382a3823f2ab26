// Stand-in for the Unity engine (UnityEngine): the value types, random numbers, time and yield
// instructions that the game's scripts use, written from their calls.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : new Vector3 (0, 0, 0); } }

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

		/// <summary>
		/// Turns the direction of a toward b along the arc between them and moves the length in a
		/// straight line; t is clamped to 0..1.
		/// </summary>
		public static Vector3 Slerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			float ma = a.magnitude, mb = b.magnitude;
			if (ma < 1e-5f || mb < 1e-5f) {
				return a + (b - a) * t;
			}
			Vector3 na = a / ma, nb = b / mb;
			float dot = Math.Clamp (na.x * nb.x + na.y * nb.y + na.z * nb.z, -1f, 1f);
			Vector3 side = (nb - na * dot).normalized;
			double angle = Math.Acos (dot) * t;
			return (na * (float)Math.Cos (angle) + side * (float)Math.Sin (angle)) * (ma + (mb - ma) * t);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x; this.y = y; this.z = z; this.w = w;
		}
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		/// <summary>Rotates z degrees about z, then x about x, then y about y.</summary>
		public static Quaternion Euler (Vector3 euler) {
			return Multiply (Multiply (Axis (0, 1, 0, euler.y), Axis (1, 0, 0, euler.x)), Axis (0, 0, 1, euler.z));
		}

		/// <summary>Shortest-arc interpolation; t is clamped to 0..1.</summary>
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			a = a.Used; b = b.Used;
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) {
				b = new Quaternion (-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			float sa = 1 - t, sb = t;
			if (dot < 0.9995f) {
				double angle = Math.Acos (dot);
				sa = (float)(Math.Sin (sa * angle) / Math.Sin (angle));
				sb = (float)(Math.Sin (sb * angle) / Math.Sin (angle));
			}
			Quaternion q = new Quaternion (a.x * sa + b.x * sb, a.y * sa + b.y * sb, a.z * sa + b.z * sb, a.w * sa + b.w * sb);
			float n = (float)Math.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion (q.x / n, q.y / n, q.z / n, q.w / n);
		}

		/// <summary>A zero quaternion, as new Quaternion(0, 0, 0, 0) gives, counts as identity.</summary>
		internal Quaternion Used { get { return x == 0 && y == 0 && z == 0 && w == 0 ? identity : this; } }
		internal Quaternion Inverse { get { return new Quaternion (-Used.x, -Used.y, -Used.z, Used.w); } }

		static Quaternion Axis (float ax, float ay, float az, float degrees) {
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin (half);
			return new Quaternion (ax * s, ay * s, az * s, (float)Math.Cos (half));
		}

		internal static Quaternion Multiply (Quaternion a, Quaternion b) {
			a = a.Used; b = b.Used;
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		internal Vector3 Rotate (Vector3 v) {
			Quaternion q = Multiply (Multiply (Used, new Quaternion (v.x, v.y, v.z, 0)), Inverse);
			return new Vector3 (q.x, q.y, q.z);
		}
	}

	public static class Mathf {
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
	}

	public struct Color {
		public float r, g, b;

		public Color (float r, float g, float b) {
			this.r = r; this.g = g; this.b = b;
		}
	}

	public static class Random {
		static System.Random generator = new System.Random ();

		/// <summary>An int from min up to max, max excluded; min when the range is empty.</summary>
		public static int Range (int min, int max) { return min < max ? generator.Next (min, max) : min; }
	}

	public static class Time {
		/// <summary>The fixed step; a frame runs one unless it falls behind.</summary>
		public static float deltaTime { get { return 0.02f; } }
	}

	public enum KeyCode { Space }

	public enum ForceMode2D { Impulse }

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}
