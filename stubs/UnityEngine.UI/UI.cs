// Stand-in for Unity's UI package (UnityEngine.UI): the three controls that the game's scripts
// read and write, as plain components. The host presses buttons and reads the texts.
namespace UnityEngine.UI {
	public class Button : Component {
		public bool interactable = true;
	}

	public class Text : Component {
		public string text = "";
	}

	public class Slider : Component {
		public float value;
	}
}
