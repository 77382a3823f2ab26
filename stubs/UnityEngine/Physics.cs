// Stand-in for the Unity engine (UnityEngine): 2D physics on the x/y plane as the game's scripts
// use it. Bodies move by their velocity and do not turn; there is no gravity, drag or collision
// response. Colliders that begin to overlap send OnCollisionEnter2D, or OnTriggerEnter2D where
// either is a trigger.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector3 velocity;
		public float mass = 1;

		public void AddRelativeForce (Vector3 force, ForceMode2D mode) {
			velocity = velocity + transform.rotation.Rotate (force) / mass;
		}
	}

	public class Collider2D : Component {
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
		public bool isTrigger;

		internal float scaledRadius { get { return radius * transform.localScale.x; } }
	}

	public class Collision2D {
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }

		internal Collision2D (GameObject other) {
			gameObject = other;
		}
	}

	public struct RaycastHit2D {
		public Transform transform;
	}

	public static class Physics2D {
		static HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)> ();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();

		public static void IgnoreCollision (Collider2D a, Collider2D b) {
			ignored.Add ((a, b));
			ignored.Add ((b, a));
		}

		/// <summary>Every active collider that a circle swept from origin along direction touches.</summary>
		public static RaycastHit2D[] CircleCastAll (Vector3 origin, float radius, Vector3 direction, float distance) {
			Vector3 end = origin + direction.normalized * distance;
			return Colliders ().Where (c => DistanceToSegment (c.transform.position, origin, end) <= radius + c.scaledRadius)
				.Select (c => new RaycastHit2D { transform = c.transform }).ToArray ();
		}

		static List<CircleCollider2D> Colliders () {
			return Engine.Active ().SelectMany (g => g.components.OfType<CircleCollider2D> ()).ToList ();
		}

		static float DistanceToSegment (Vector3 p, Vector3 a, Vector3 b) {
			Vector3 ab = Flat (b - a), ap = Flat (p - a);
			float length = ab.x * ab.x + ab.y * ab.y;
			float t = length == 0 ? 0 : System.Math.Clamp ((ap.x * ab.x + ap.y * ab.y) / length, 0f, 1f);
			return Vector3.Distance (ap, ab * t);
		}

		static Vector3 Flat (Vector3 v) { return new Vector3 (v.x, v.y, 0); }

		/// <summary>One physics step: bodies move, then new overlaps send their messages.</summary>
		internal static void Step () {
			foreach (Rigidbody2D body in Engine.Active ().SelectMany (g => g.components.OfType<Rigidbody2D> ()).ToList ()) {
				body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			}
			List<CircleCollider2D> colliders = Colliders ();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)> ();
			List<(CircleCollider2D, CircleCollider2D)> begun = new List<(CircleCollider2D, CircleCollider2D)> ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					CircleCollider2D a = colliders [i], b = colliders [j];
					if (ReferenceEquals (a.gameObject, b.gameObject) || ignored.Contains ((a, b))
					    || Vector3.Distance (Flat (a.transform.position), Flat (b.transform.position)) >= a.scaledRadius + b.scaledRadius) {
						continue;
					}
					now.Add ((a, b));
					if (!touching.Contains ((a, b))) {
						begun.Add ((a, b));
					}
				}
			}
			touching = now;
			foreach ((CircleCollider2D a, CircleCollider2D b) in begun) {
				if (a.isTrigger || b.isTrigger) {
					Engine.SendToAll (a.gameObject, "OnTriggerEnter2D", b);
					Engine.SendToAll (b.gameObject, "OnTriggerEnter2D", a);
				} else {
					Engine.SendToAll (a.gameObject, "OnCollisionEnter2D", new Collision2D (b.gameObject));
					Engine.SendToAll (b.gameObject, "OnCollisionEnter2D", new Collision2D (a.gameObject));
				}
			}
		}
	}

	/// <summary>This 2D world holds no 3D colliders, so a 3D ray finds nothing.</summary>
	public static class Physics {
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit ();
			return false;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
	}
}
