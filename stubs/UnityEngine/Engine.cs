// Stand-in for the Unity engine (UnityEngine): the player loop, scene loading, coroutines,
// messages and saved preferences. The host registers a builder for each scene and calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Application {
		/// <summary>Scene index loads at the start of the next frame.</summary>
		public static void LoadLevel (int index) { Engine.levelToLoad = index; }

		/// <summary>No browser is opened here: the address is printed.</summary>
		public static void OpenURL (string url) { Console.WriteLine ("Open URL: " + url); }
	}

	/// <summary>Values kept for the run.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string> ();

		public static void SetString (string key, string value) { values [key] = value; }

		public static string GetString (string key) {
			string value;
			return values.TryGetValue (key, out value) ? value : "";
		}
	}

	/// <summary>
	/// One frame is one fixed step: Start for each new active behaviour, FixedUpdate, physics,
	/// Update, coroutines resumed, destroyed objects removed. A frame that falls behind runs
	/// FixedUpdate and physics several times, as Unity does: Frame takes how many.
	/// </summary>
	public static class Engine {
		/// <summary>The host's builder for each scene index.</summary>
		public static Action[] Scenes;

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<GameObject> destroyed = new List<GameObject> ();
		internal static int levelToLoad = -1;
		static List<(MonoBehaviour owner, IEnumerator body, int wakeFrame)> routines = new List<(MonoBehaviour, IEnumerator, int)> ();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();
		static int frame;

		/// <summary>Takes a hierarchy out of the scene: a prefab is never updated, found or counted.</summary>
		public static void Prefab (GameObject root) {
			objects.Remove (root);
			foreach (Transform child in root.transform.children) {
				Prefab (child.gameObject);
			}
		}

		public static void Frame (int fixedSteps = 1) {
			frame++;
			if (levelToLoad >= 0) {
				objects.ToList ().ForEach (Remove);
				routines.Clear ();
				int level = levelToLoad;
				levelToLoad = -1;
				Scenes [level] ();
			}
			foreach (MonoBehaviour behaviour in Behaviours ()) {
				if (!behaviour.started && behaviour.gameObject.activeInHierarchy) {
					behaviour.started = true;
					Send (behaviour, "Start");
				}
			}
			for (int step = 0; step < fixedSteps; step++) {
				Call ("FixedUpdate");
				Physics2D.Step ();
			}
			Call ("Update");
			foreach (var routine in routines.ToList ()) {
				routines.Remove (routine);
				if (routine.owner && routine.owner.gameObject.activeInHierarchy) {
					if (frame < routine.wakeFrame) {
						routines.Add (routine);
					} else {
						Resume (routine.owner, routine.body);
					}
				}
			}
			destroyed.ToList ().ForEach (Remove);
			destroyed.Clear ();
		}

		internal static IEnumerable<GameObject> Active () { return objects.Where (g => g.activeInHierarchy); }

		static List<MonoBehaviour> Behaviours () { return Active ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList (); }

		static void Call (string message) {
			foreach (MonoBehaviour behaviour in Behaviours ()) {
				if (behaviour.started && behaviour.gameObject.activeInHierarchy) {
					Send (behaviour, message);
				}
			}
		}

		static void Remove (GameObject gameObject) {
			gameObject.destroyed = true;
			objects.Remove (gameObject);
			if (gameObject.transform.parent != null) {
				gameObject.transform.parent.children.Remove (gameObject.transform);
			}
			gameObject.transform.children.ToList ().ForEach (child => Remove (child.gameObject));
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator body) { Resume (owner, body); }

		/// <summary>
		/// Runs to the next yield: null waits for the next frame, WaitForSeconds for that much game
		/// time.
		/// </summary>
		static void Resume (MonoBehaviour owner, IEnumerator body) {
			if (body.MoveNext ()) {
				WaitForSeconds wait = body.Current as WaitForSeconds;
				int frames = wait == null ? 1 : Math.Max (1, (int)Math.Ceiling (wait.seconds / Time.deltaTime - 1e-3));
				routines.Add ((owner, body, frame + frames));
			}
		}

		/// <summary>Messages are found by name, private ones too.</summary>
		internal static void Send (MonoBehaviour behaviour, string message, params object[] arguments) {
			MethodInfo method;
			if (!messages.TryGetValue ((behaviour.GetType (), message), out method)) {
				method = behaviour.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages [(behaviour.GetType (), message)] = method;
			}
			if (method != null) {
				method.Invoke (behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			}
		}

		internal static void SendToAll (GameObject gameObject, string message, object argument) {
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour> ().ToList ()) {
				Send (behaviour, message, argument);
			}
		}
	}
}
