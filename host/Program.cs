// The start: plays the engine's part. It loads the menu, then reads one command a line from
// standard input, runs a frame after each, and prints the screen as text, read from the UI, the
// objects and the values that the game's scripts wrote.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;

static class Program {
	static void Main () {
		// Invariant culture makes "0.5" parse and "0.0" print with a dot, whatever the machine's
		// locale is.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Scenes must be registered first, because LoadLevel only records index 0 and the
		// following Frame calls the builder for that index.
		Scenes.Register ();
		Application.LoadLevel (0);
		Engine.Frame ();
		Console.Write (Screen ());
		string line;
		// The loop ends at end of input or on a line that trims to quit.
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			string refusal = Command (line.Trim ());
			if (refusal != null) {
				Console.WriteLine (refusal);
			}
		}
	}

	/// <summary>Runs one typed command and the frames after it; a refused command returns why and changes nothing.</summary>
	static string Command (string line) {
		// The line splits into at most two parts, so rest keeps its inner spaces: "name Big Tank"
		// sets the name to "Big Tank".
		string[] words = line.Split (' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words [0] : "";
		string rest = words.Length > 1 ? words [1] : "";
		// A word that does not parse becomes NaN, which clears numbersGiven; "move 1 x" gives [1,
		// NaN] and is refused.
		float[] numbers = rest.Split (' ', StringSplitOptions.RemoveEmptyEntries).Select (w => float.TryParse (w, out float n) ? n : float.NaN).ToArray ();
		bool numbersGiven = numbers.Length > 0 && !numbers.Any (float.IsNaN);
		GameObject menuObject = GameObject.Find ("MainMenu");
		MainMenu menu = menuObject == null ? null : menuObject.GetComponent<MainMenu> ();
		PlayerSpawner spawner = PlayerSpawner.ps;
		bool inGame = spawner != null && PlayerInput.myPlayer != null;
		switch (verb) {
		case "name":
		case "play":
		case "facebook":
		case "twitter":
		case "vk":
			if (menu == null) {
				return "Refused: the menu is not shown.";
			}
			if (verb == "name") {
				menu.NameInput.text = rest;
			} else if (verb == "play") {
				if (!menu.buttonPlay.interactable) {
					return "Refused: Play is disabled; the name needs 1 to 19 characters.";
				}
				menu.LoadLevel ();
			} else if (verb == "facebook") {
				menu.Facebook ();
			} else if (verb == "twitter") {
				menu.Twitter ();
			} else {
				menu.Vk ();
			}
			break;
		case "move":
		case "aim":
			if (!numbersGiven || numbers.Length != 2) {
				return "Refused: " + verb + " takes two numbers.";
			}
			// Axis values stay set across frames until the next move or aim, so "move 0 0" is what
			// stops the tank.
			CF2Input.axes [verb == "move" ? "Horizontal" : "Mouse X"] = numbers [0];
			CF2Input.axes [verb == "move" ? "Vertical" : "Mouse Y"] = numbers [1];
			break;
		case "fire":
			if (rest != "on" && rest != "off") {
				return "Refused: fire takes on or off.";
			}
			if (rest == "on") {
				// Space stays held until "fire off", and a second "fire on" changes nothing
				// because keys is a set.
				CF2Input.keys.Add (KeyCode.Space);
			} else {
				CF2Input.keys.Remove (KeyCode.Space);
			}
			break;
		case "upgrade":
			if (!inGame || !spawner.UpdateUI.activeSelf) {
				return "Refused: no upgrade panel is shown.";
			}
			// The cast truncates, so "upgrade 3.9" presses button 3, while 4.5 is refused by the
			// range check.
			if (!numbersGiven || numbers.Length != 1 || numbers [0] < 0 || numbers [0] > 4) {
				return "Refused: upgrade takes a button from 0 to 4.";
			}
			spawner.UpdateStats ((int)numbers [0]);
			break;
		case "skin":
			// Only the first number is used, truncated like the upgrade button.
			if (!inGame || !numbersGiven || !OfferedSkins (spawner).Contains ((int)numbers [0])) {
				return "Refused: no shown panel offers skin " + rest + ".";
			}
			spawner.UpdateSkin ((int)numbers [0]);
			break;
		case "wait":
			if (!numbersGiven || numbers.Length != 1 || numbers [0] < 0) {
				return "Refused: wait takes a number of seconds.";
			}
			// Each frame is one 0.02-second step, so "wait 1" runs 50 frames. The screen is
			// printed only here, and wait skips the single frame that the other commands run.
			for (int frame = 0; frame < Math.Round (numbers [0] / Time.deltaTime); frame++) {
				Engine.Frame ();
			}
			Console.Write (Screen ());
			return null;
		case "look":
			if (!inGame) {
				return "Refused: there is no tank to look around.";
			}
			Console.Write (Look ());
			break;
		default:
			return "Refused: unknown command '" + verb + "'.";
		}
		// Every accepted command except wait advances exactly one frame; a refused command returns
		// before this, so it runs no frame.
		Engine.Frame ();
		return null;
	}

	static int[] OfferedSkins (PlayerSpawner spawner) {
		// Each active panel adds its offers. When Skin2 on panel 6 is active, 17 is added: panels
		// 0 and 6 give 1 2 3 4 15 17.
		return Enumerable.Range (0, spawner.UpdateSkinUI.Length).Where (i => spawner.UpdateSkinUI [i].activeSelf)
			.SelectMany (i => i == 6 && spawner.UpdateSkinUI [6].transform.FindChild ("Skin2").gameObject.activeSelf ? Scenes.SkinOffers [6].Append (17) : Scenes.SkinOffers [i]).ToArray ();
	}

	static string Screen () {
		GameObject menuObject = GameObject.Find ("MainMenu");
		if (menuObject != null) {
			MainMenu menu = menuObject.GetComponent<MainMenu> ();
			return "MENU  name: \"" + menu.NameInput.text + "\"  Play: " + (menu.buttonPlay.interactable ? "enabled" : "disabled") + "\n";
		}
		PlayerSpawner spawner = PlayerSpawner.ps;
		if (spawner == null) {
			return "(loading)\n";
		}
		StringBuilder screen = new StringBuilder ();
		Transform canvas = spawner.convas.transform;
		// The canvas children are found by the names that the game scene gives them.
		screen.AppendLine ("GAME  " + canvas.FindChild ("TextLevel").GetComponent<Text> ().text + "  exp bar: " + canvas.FindChild ("Slider").GetComponent<Slider> ().value.ToString ("0.00"));
		PlayerStats player = PlayerInput.myPlayer;
		if (player != null) {
			screen.AppendLine ("  tank " + player.Name + "  health " + player.health.ToString ("0.0") + "/" + player.maxHealth + "  at " + Where (player.transform)
				+ "  skin " + player.Skin + "  kills " + player.kils);
		} else {
			screen.AppendLine ("  no tank");
		}
		// Only rows whose object is active and whose text is not empty reach the leaderboard line.
		string[] rows = spawner.Stats.Where (t => t.gameObject.activeSelf && t.text != "").Select (t => t.text).ToArray ();
		if (rows.Length > 0) {
			screen.AppendLine ("  leaderboard: " + string.Join (" | ", rows));
		}
		if (spawner.UpdateUI.activeSelf) {
			screen.AppendLine ("  upgrades: 0 " + spawner.HRText.text + " | 1 " + spawner.MHText.text + " | 2 " + spawner.DGText.text
				+ " | 3 " + spawner.SGText.text + " | 4 " + spawner.BDText.text);
		}
		int[] skins = OfferedSkins (spawner);
		if (skins.Length > 0) {
			screen.AppendLine ("  skins offered: " + string.Join (" ", skins));
		}
		// Bots are Player-tagged objects that carry BotInput, so the player's own tank is left out
		// of the count.
		screen.AppendLine ("  bots " + GameObject.FindGameObjectsWithTag ("Player").Count (g => g.GetComponent<BotInput> () != null)
			+ "  orbs " + GameObject.FindGameObjectsWithTag ("ExpPoint").Length + "  bullets " + GameObject.FindGameObjectsWithTag ("Bullet").Length);
		return screen.ToString ();
	}

	/// <summary>Each tagged object within 30 units of the player's tank.</summary>
	static string Look () {
		StringBuilder list = new StringBuilder ();
		Vector3 here = PlayerInput.myPlayer.transform.position;
		foreach (string tag in new[] { "Player", "ExpPoint", "Defender", "Bullet" }) {
			foreach (GameObject near in GameObject.FindGameObjectsWithTag (tag).Where (g => Vector3.Distance (here, g.transform.position) <= 30)) {
				PlayerStats tank = near.GetComponent<PlayerStats> ();
				ExpPoint orb = near.GetComponent<ExpPoint> ();
				// Tanks and orbs report their health; defenders and bullets show a dash.
				string health = tank != null ? tank.health.ToString ("0.0") : orb != null ? orb.health.ToString ("0.0") : "-";
				list.AppendLine ("  " + tag + "  " + (tank != null ? tank.Name : near.name) + "  at " + Where (near.transform) + "  health " + health);
			}
		}
		return list.ToString ();
	}

	static string Where (Transform transform) {
		// Only x and y are printed, to one decimal, since the world lies on the x/y plane.
		return "(" + transform.position.x.ToString ("0.0") + ", " + transform.position.y.ToString ("0.0") + ")";
	}
}
