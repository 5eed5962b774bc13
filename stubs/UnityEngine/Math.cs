// Stand-in for the Unity engine's value types and maths (Vector2, Vector3, Quaternion, Color,
// ColorUtility, Mathf, Random): the members the scripts in src/ call. Vector and colour equality
// are approximate, as the engine's.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static bool operator == (Vector2 a, Vector2 b) { return (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) < 1e-10f; }
		public static bool operator != (Vector2 a, Vector2 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector2 v && this == v; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode (); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
		public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "({0:0.0},{1:0.0})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static bool operator == (Vector3 a, Vector3 b) { Vector3 d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode (); }
	}

	// The game is flat: only the angle about z is kept.
	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		/// <summary>
		/// x and y are ignored here, while Unity's Quaternion.Euler rotates about all three axes.
		/// </summary>
		public static Quaternion Euler (float x, float y, float z) {
			double half = z * Math.PI / 360;
			return new Quaternion (0, 0, (float)Math.Sin (half), (float)Math.Cos (half));
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color (1, 1, 1, 1); } }

		public static bool operator == (Color p, Color q) {
			float dr = p.r - q.r, dg = p.g - q.g, db = p.b - q.b, da = p.a - q.a;
			return dr * dr + dg * dg + db * db + da * da < 1e-10f;
		}
		public static bool operator != (Color p, Color q) { return !(p == q); }
		public override bool Equals (object o) { return o is Color c && this == c; }
		public override int GetHashCode () { return r.GetHashCode () ^ g.GetHashCode () ^ b.GetHashCode () ^ a.GetHashCode (); }
		/// <summary>
		/// Gives a hex string, such as #FFFFFFFF for white (each channel 1 × 255 = 255). Unity's
		/// Color.ToString gives the channels as decimals in an RGBA(...) form instead.
		/// </summary>
		public override string ToString () {
			Func<float, int> c = v => (int)Math.Round (Math.Clamp (v, 0, 1) * 255);
			return string.Format ("#{0:X2}{1:X2}{2:X2}{3:X2}", c (r), c (g), c (b), c (a));
		}
	}

	public static class ColorUtility {
		// Reads #RRGGBB and #RRGGBBAA; on failure the colour is left at its default.
		public static bool TryParseHtmlString (string htmlString, out Color color) {
			color = default (Color);
			// Only #RRGGBB and #RRGGBBAA pass in this stub. Unity also accepts the short #RGB and
			// #RGBA forms and named colours such as red.
			if (htmlString == null || (htmlString.Length != 7 && htmlString.Length != 9) || htmlString [0] != '#' ||
			    !uint.TryParse (htmlString.Substring (1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint v)) {
				return false;
			}
			if (htmlString.Length == 7) v = v << 8 | 0xFF;
			color = new Color ((v >> 24) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp (t, 0, 1); }
		public static float Clamp (float value, float min, float max) { return Math.Min (Math.Max (value, min), max); }
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Floor (float f) { return (float)Math.Floor (f); }
		// Halves go to the even neighbour, as in the engine.
		public static float Round (float f) { return (float)Math.Round (f); }
	}

	public static class Random {
		static System.Random generator = new System.Random ();
		// The int form leaves out max; the float form includes it.
		public static int Range (int min, int max) { return max <= min ? min : generator.Next (min, max); }
		public static float Range (float min, float max) { return min + (float)generator.NextDouble () * (max - min); }
	}
}
