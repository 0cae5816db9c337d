// Stand-in for the Unity engine's Transform and its maths types (Vector3, Vector2, Quaternion,
// Matrix4x4, Mathf, Rect). The quaternion and matrix maths are System.Numerics'.
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine {
	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent {
			get { return _parent; }
			// Keeps only world position and rotation; Unity's parent setter also changes
			// localScale to keep the world scale, which this stub leaves as it was.
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				_parent?.children.Remove(this);
				_parent = value;
				_parent?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.localToWorldMatrix.MultiplyPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint(value); }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return _parent == null ? local : _parent.localToWorldMatrix * local;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 InverseTransformPoint(Vector3 point) { return worldToLocalMatrix.MultiplyPoint(point); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		public static readonly Vector3 one = new Vector3(1, 1, 1);
		public static readonly Vector3 up = new Vector3(0, 1, 0);
		public static readonly Vector3 forward = new Vector3(0, 0, 1);

		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		/// <summary>Equal when closer than the engine's tolerance.</summary>
		public static bool operator ==(Vector3 a, Vector3 b) { Vector3 d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		/// <summary>The angle in degrees between two directions.</summary>
		public static float Angle(Vector3 from, Vector3 to) {
			float cos = Mathf.Clamp(Dot(from.normalized, to.normalized), -1, 1);
			return (float)(System.Math.Acos(cos) * 180 / System.Math.PI);
		}
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp(t, 0, 1); return a + (b - a) * t; }

		internal N.Vector3 n { get { return new N.Vector3(x, y, z); } }
		internal static Vector3 from(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static float Distance(Vector2 a, Vector2 b) { return new Vector3(a.x - b.x, a.y - b.y).magnitude; }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

		N.Quaternion n { get { return new N.Quaternion(x, y, z, w); } }
		static Quaternion from(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }
		const float rad = (float)(System.Math.PI / 180);

		/// <summary>Turns z degrees about z, then x about x, then y about y.</summary>
		public static Quaternion Euler(float x, float y, float z) {
			return from(N.Quaternion.CreateFromYawPitchRoll(y * rad, x * rad, z * rad));
		}
		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			return from(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.n), angle * rad));
		}
		public static Quaternion Inverse(Quaternion q) { return from(N.Quaternion.Inverse(q.n)); }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return from(N.Quaternion.Concatenate(b.n, a.n)); }
		public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.from(N.Vector3.Transform(v.n, q.n)); }
	}

	/// <summary>Column-vector convention, as the engine's: a * b applies b first.</summary>
	public struct Matrix4x4 {
		N.Matrix4x4 m; // row-vector convention inside
		Matrix4x4(N.Matrix4x4 m) { this.m = m; }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
			return new Matrix4x4(N.Matrix4x4.CreateScale(s.n) * N.Matrix4x4.CreateFromQuaternion(new N.Quaternion(q.x, q.y, q.z, q.w)) * N.Matrix4x4.CreateTranslation(pos.n));
		}
		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) { return new Matrix4x4(b.m * a.m); }
		public Matrix4x4 inverse { get { N.Matrix4x4.Invert(m, out N.Matrix4x4 inv); return new Matrix4x4(inv); } }
		/// <summary>
		/// No divide by w here, unlike Unity's MultiplyPoint, which divides by the projected w;
		/// both agree for the position, rotation and scale matrices that TRS builds.
		/// </summary>
		public Vector3 MultiplyPoint(Vector3 p) { return Vector3.from(N.Vector3.Transform(p.n, m)); }
	}

	public static class Mathf {
		public static float Abs(float f) { return System.Math.Abs(f); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
		/// <summary>
		/// Unity clamps this result to the range 0 to length; this stub returns the remainder
		/// without that clamp.
		/// </summary>
		public static float Repeat(float t, float length) { return t - (float)System.Math.Floor(t / length) * length; }
		public static float Round(float f) { return (float)System.Math.Round(f, System.MidpointRounding.ToEven); }
		public static bool Approximately(float a, float b) { return Abs(b - a) < System.Math.Max(1e-6f * System.Math.Max(Abs(a), Abs(b)), 1.2e-44f); }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}
}
