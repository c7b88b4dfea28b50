// Plain stand-in for the Unity engine's math: x right, y up, z forward, angles in degrees. The
// quaternion math is System.Numerics'.
using System;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0){ this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0);
		public static Vector3 up => new Vector3(0, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
		public void Normalize(){ this = normalized; }

		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static bool operator ==(Vector3 a, Vector3 b){ return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b){ return !(a == b); }
		public static implicit operator Vector3(Vector2 v){ return new Vector3(v.x, v.y); }
		public static implicit operator Vector2(Vector3 v){ return new Vector2(v.x, v.y); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t){ return a + (b - a) * Mathf.Clamp01(t); }
		public static float Distance(Vector3 a, Vector3 b){ return (a - b).magnitude; }
		/// <summary>
		/// A zero vector gives 90 here, because its normalized form is zero and the arc cosine of 0
		/// is 90 degrees, where Unity gives 0.
		/// </summary>
		public static float Angle(Vector3 from, Vector3 to){
			var a = from.normalized;
			var b = to.normalized;
			return MathF.Acos(Mathf.Clamp(a.x * b.x + a.y * b.y + a.z * b.z, -1, 1)) * 180 / MathF.PI;
		}
		internal N.Vector3 ToNumerics(){ return new N.Vector3(x, y, z); }
		public override string ToString(){ return $"({x:F1}, {y:F1}, {z:F1})"; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y){ this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
	}

	public struct Quaternion {
		N.Quaternion q;
		Quaternion(N.Quaternion q){ this.q = q; }

		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		/// Turns about z, then x, then y.
		public static Quaternion Euler(Vector3 e){
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * MathF.PI / 180, e.x * MathF.PI / 180, e.z * MathF.PI / 180));
		}
		public static Quaternion Euler(float x, float y, float z){ return Euler(new Vector3(x, y, z)); }
		public static Quaternion LookRotation(Vector3 forward){
			var f = forward.normalized;
			return Euler(new Vector3(-MathF.Asin(f.y), MathF.Atan2(f.x, f.z)) * (180 / MathF.PI));
		}
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t){ return new Quaternion(N.Quaternion.Lerp(a.q, b.q, Mathf.Clamp01(t))); }
		public static Quaternion Inverse(Quaternion rotation){ return new Quaternion(N.Quaternion.Inverse(rotation.q)); }
		public static Quaternion operator *(Quaternion a, Quaternion b){ return new Quaternion(a.q * b.q); }
		public static Vector3 operator *(Quaternion rotation, Vector3 v){
			var r = N.Vector3.Transform(v.ToNumerics(), rotation.q);
			return new Vector3(r.X, r.Y, r.Z);
		}

		/// <summary>
		/// Each angle comes from Asin or Atan2, so the values run from -180 to 180 (x from -90 to
		/// 90), where Unity gives 0 to 360; a turn of -10 about y reads -10 here, not 350.
		/// </summary>
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, r = this * new Vector3(1, 0), u = this * Vector3.up;
				return new Vector3(MathF.Asin(-f.y), MathF.Atan2(f.x, f.z), MathF.Atan2(r.y, u.y)) * (180 / MathF.PI);
			}
		}
	}

	public static class Mathf {
		public static float Abs(float f){ return Math.Abs(f); }
		public static float Min(float a, float b){ return Math.Min(a, b); }
		public static float Clamp(float value, float min, float max){ return Math.Max(min, Math.Min(max, value)); }
		public static float Clamp01(float value){ return Clamp(value, 0, 1); }
		public static float Lerp(float a, float b, float t){ return a + (b - a) * Clamp01(t); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a){ this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static float value => (float)random.NextDouble();
		/// The upper bound is exclusive.
		public static int Range(int min, int max){ return random.Next(min, max); }
	}
}
