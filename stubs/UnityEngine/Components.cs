// Stand-in for the Unity engine's built-in components and assets (Rigidbody2D, colliders,
// Physics2D, SpriteRenderer, Camera, ParticleSystem, Animator, audio): the members the scripts in
// src/ call. Physics and rendering are not rebuilt: bodies keep what is set on them and nothing
// moves them by itself; the host in example/ sends the contact messages.
using System;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode2D { Force, Impulse }
	public enum RigidbodyConstraints2D { None, FreezeAll }

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		public float gravityScale = 1;
		public float mass = 1;
		public RigidbodyConstraints2D constraints;

		// An impulse adds force over mass; a force acts for one fixed step.
		public void AddForce (Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
			float k = (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime) / mass;
			velocity = new Vector2 (velocity.x + force.x * k, velocity.y + force.y * k);
		}
		public void AddTorque (float torque) { angularVelocity += torque * Time.fixedDeltaTime / mass; }
	}

	public class Collider2D : Component { }
	public class PolygonCollider2D : Collider2D { }

	public class Collision2D {
		public GameObject gameObject;
		public Collision2D (GameObject other) { gameObject = other; }
	}

	public class Collision {
		public GameObject gameObject;
	}

	public struct RaycastHit2D { }

	public static class Physics2D {
		// Hits every active collider whose box (centred on its position, its scale as its size)
		// the segment from origin, distance long, meets.
		public static RaycastHit2D[] RaycastAll (Vector2 origin, Vector2 direction, float distance) {
			float length = (float)Math.Sqrt (direction.x * direction.x + direction.y * direction.y);
			Vector2 d = new Vector2 (direction.x / length * distance, direction.y / length * distance);
			return Engine.objects.Where (g => g.activeInHierarchy && g.GetComponent<Collider2D> () != null && Meets (origin, d, g.transform))
				.Select (g => new RaycastHit2D ()).ToArray ();
		}

		static bool Meets (Vector2 o, Vector2 d, Transform box) {
			float lo = 0, hi = 1;
			return Slab (o.x, d.x, box.position.x, Math.Abs (box.localScale.x) / 2, ref lo, ref hi) &&
				Slab (o.y, d.y, box.position.y, Math.Abs (box.localScale.y) / 2, ref lo, ref hi);
		}

		static bool Slab (float o, float d, float centre, float half, ref float lo, ref float hi) {
			if (d == 0) return Math.Abs (o - centre) <= half;
			float a = (centre - half - o) / d, b = (centre + half - o) / d;
			lo = Math.Max (lo, Math.Min (a, b));
			hi = Math.Min (hi, Math.Max (a, b));
			return lo <= hi;
		}
	}

	public class SpriteRenderer : Component {
		public Color color = Color.white;
		public int sortingOrder;
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Animator : Component { }

	public class Camera : Component {
		public float orthographicSize = 5;
		public Color backgroundColor;
		// The first active camera tagged MainCamera.
		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag ("MainCamera").Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}
	}

	public class ParticleSystem : Component {
		public Color startColor = Color.white;
		public MainModule main { get { return new MainModule (this); } }

		public struct MainModule {
			ParticleSystem system;
			internal MainModule (ParticleSystem system) { this.system = system; }
			public Color startColor { get { return system.startColor; } set { system.startColor = value; } }
		}
	}

	// Sound is not played here; the game's switch shows in AudioListener.volume.
	public static class AudioSource {
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { }
	}

	public static class AudioListener {
		public static float volume = 1;
	}
}
