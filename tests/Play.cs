using System;
using System.IO;
using System.Linq;
using ControlFreak2;
using UnityEngine;
using Xunit;

// The engine's state is one per process, as in Unity: the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the host does: scenes from host's Scenes, frames through the engine, input
/// through CF2Input, the menu's buttons and PlayerSpawner's handlers.
/// </summary>
static class Play {
	public static void Frames (int count) {
		for (int i = 0; i < count; i++) {
			Engine.Frame ();
		}
	}

	public static void Seconds (float seconds) { Frames ((int)Math.Round (seconds / Time.deltaTime)); }

	public static MainMenu Menu () {
		Load (0);
		return GameObject.Find ("MainMenu").GetComponent<MainMenu> ();
	}

	/// <summary>
	/// The game scene with Ann's tank started. A quiet field spawns no bots and no orbs, so that a
	/// test places what it needs.
	/// </summary>
	public static PlayerStats Game (bool quiet = true) {
		PlayerPrefs.SetString ("Name", "Ann");
		Load (1);
		if (quiet) {
			PlayerSpawner.ps.NPCCount = 10;
			ExpPointsSpawner.ps.MaxObject = 0;
			ExpPointsSpawner.ps.ObjectsNumberHr = 1;
		}
		Frames (1);
		return PlayerInput.myPlayer;
	}

	static void Load (int scene) {
		Scenes.Register ();
		CF2Input.axes.Clear ();
		CF2Input.keys.Clear ();
		Application.LoadLevel (scene);
		Engine.Frame ();
	}

	/// <summary>A bot from the NPC prefab, as PlayerSpawner makes them; it starts on the next frame.</summary>
	public static PlayerStats Bot (Vector3 at) {
		return ((GameObject)UnityEngine.Object.Instantiate (PlayerSpawner.ps.NPC, at, Quaternion.identity)).GetComponent<PlayerStats> ();
	}

	/// <summary>An orb from ExpPointsSpawner's prefabs: 0 to 2 ordinary, 2 guarded, 3 rare.</summary>
	public static ExpPoint Orb (int kind, Vector3 at) {
		return ((GameObject)UnityEngine.Object.Instantiate (ExpPointsSpawner.ps.Objectman [kind], at, Quaternion.identity)).GetComponent<ExpPoint> ();
	}

	public static GameObject[] Bots () { return GameObject.FindGameObjectsWithTag ("Player").Where (g => g.GetComponent<BotInput> () != null).ToArray (); }

	public static Bullet[] BulletsOf (PlayerStats owner) {
		return GameObject.FindGameObjectsWithTag ("Bullet").Select (g => g.GetComponent<Bullet> ()).Where (b => b.ownedMine == owner.gameObject).ToArray ();
	}

	/// <summary>Holds fire for one frame.</summary>
	public static void Shot () {
		CF2Input.keys.Add (KeyCode.Space);
		Frames (1);
		CF2Input.keys.Remove (KeyCode.Space);
	}

	public static string Output (Action action) {
		TextWriter screen = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			action ();
		} finally {
			Console.SetOut (screen);
		}
		return output.ToString ();
	}
}
