// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, transforms and
// the small renderers that the game's scripts use. A destroyed object compares equal to null, as
// in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Game objects here are plain lists of components under a transform tree, and an object is
	/// alive until the engine sets its destroyed flag; unlike Unity, no component ever receives
	/// OnEnable, OnDisable or OnDestroy.
	/// </summary>
	public class Object {
		static int lastId;
		readonly int id = ++lastId;
		internal bool destroyed;
		public string name;

		internal virtual bool Alive { get { return !destroyed; } }

		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && o.Alive; }
		public static bool operator == (Object a, Object b) {
			bool la = a, lb = b;
			return la ? lb && ReferenceEquals (a, b) : !lb;
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return ReferenceEquals (this, o); }
		public override int GetHashCode () { return id; }

		/// <summary>Takes effect at the end of the frame, children included.</summary>
		public static void Destroy (Object obj) { Engine.destroyed.Add ((GameObject)obj); }

		/// <summary>
		/// Deep-copies a GameObject hierarchy into the scene: new components with their public
		/// fields copied, and references into the original pointed at the copy's counterparts.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object> ();
			GameObject copy = Clone ((GameObject)original, copies);
			foreach (KeyValuePair<Object, Object> pair in copies) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					foreach (FieldInfo field in pair.Key.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
						object value = field.GetValue (pair.Key);
						Object counterpart;
						// Lists and arrays in public fields are shared with the original here,
						// where Unity gives the copy its own.
						field.SetValue (pair.Value, value is Object && copies.TryGetValue ((Object)value, out counterpart) ? counterpart : value);
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Clone (GameObject original, Dictionary<Object, Object> copies) {
			// A copy keeps the original's name, where Unity appends (Clone).
			GameObject copy = new GameObject (original.name);
			copy.tag = original.tag;
			copy.SetActive (original.activeSelf);
			copies [original] = copy;
			copies [original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components.Skip (1)) {
				copies [component] = copy.Attach ((Component)Activator.CreateInstance (component.GetType ()));
			}
			foreach (Transform child in original.transform.children) {
				Clone (child.gameObject, copies).transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal List<Component> components = new List<Component> ();
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }

		/// <summary>A new object is active and belongs to the scene.</summary>
		public GameObject (string name) {
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		internal bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) { activeSelf = value; }

		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }

		public T AddComponent<T> () where T : Component, new () { return (T)Attach (new T ()); }

		internal Component Attach (Component component) {
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		/// <summary>
		/// Only the plain name matches here, where Unity also takes a path with slashes.
		/// </summary>
		public static GameObject Find (string name) { return Engine.Active ().FirstOrDefault (g => g.name == name); }

		/// <summary>
		/// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.Active ().Where (g => g.tag == tag).ToArray (); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		internal override bool Alive { get { return gameObject.Alive; } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
	}

	public class MonoBehaviour : Component {
		internal bool started;

		/// <summary>Runs the coroutine at once up to its first yield.</summary>
		public void StartCoroutine (IEnumerator routine) { Engine.StartCoroutine (this, routine); }
	}

	/// <summary>
	/// position and rotation are world values through the parent chain; setting parent keeps the
	/// local values.
	/// </summary>
	public class Transform : Component {
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				// A null parent throws here, where Unity unparents the object.
				value.children.Add (this);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation.Rotate (localPosition); }
			set { localPosition = parent == null ? value : parent.rotation.Inverse.Rotate (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation.Used : Quaternion.Multiply (parent.rotation, localRotation); }
			set { localRotation = parent == null ? value.Used : Quaternion.Multiply (parent.rotation.Inverse, value); }
		}

		public Vector3 up { get { return rotation.Rotate (Vector3.up); } }
		public Vector3 right { get { return rotation.Rotate (new Vector3 (1, 0, 0)); } }

		public Vector3 TransformDirection (Vector3 direction) { return rotation.Rotate (direction); }

		public Transform GetChild (int index) { return children [index]; }

		/// <summary>A direct child by name, active or not.</summary>
		public Transform FindChild (string name) { return children.FirstOrDefault (c => c.gameObject.name == name); }
	}

	public class Camera : Component {
		/// <summary>The active scene object tagged MainCamera.</summary>
		public static Camera main {
			get {
				GameObject camera = GameObject.FindGameObjectsWithTag ("MainCamera").FirstOrDefault ();
				return camera == null ? null : camera.GetComponent<Camera> ();
			}
		}
	}

	public class SpriteRenderer : Component {
		public Color color = new Color (1, 1, 1);
		public Sprite sprite;
	}

	/// <summary>A blank sprite: the art is missing here.</summary>
	public class Sprite : Object {
	}

	public class TextMesh : Component {
		public string text;
	}
}
