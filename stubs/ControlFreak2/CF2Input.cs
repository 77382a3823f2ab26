// Stand-in for the ControlFreak2 touch-input asset: the sticks and the fire button are a device,
// so the host sets the state that GetAxis and GetKey read.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2 {
	public static class CF2Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode> ();

		public static float GetAxis (string name) {
			float value;
			return axes.TryGetValue (name, out value) ? value : 0;
		}

		public static bool GetKey (KeyCode key) { return keys.Contains (key); }
	}
}
