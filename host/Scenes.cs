// The two scenes and the prefabs that the Unity editor would hold, built in code in the plainest
// layout that the game's scripts look up. The art is missing, so every sprite is blank.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>The skins that the buttons of each UpdateSkinUI panel offer; Skin2 on panel 6 offers 17.</summary>
	public static readonly int[][] SkinOffers = {
		new[] { 1, 2, 3, 4 }, new[] { 5, 6 }, new[] { 7, 8, 9 }, new[] { 10, 11 },
		new[] { 12, 13 }, new[] { 14 }, new[] { 15 }, new[] { 16 } };

	/// <summary>Scene 0 is the menu, scene 1 the game.</summary>
	public static void Register () { Engine.Scenes = new Action[] { Menu, Game }; }

	static void Menu () {
		MainCamera ();
		// The object must be named MainMenu, because the host decides between menu and game by
		// finding it by that name.
		MainMenu menu = Make ("MainMenu", null).AddComponent<MainMenu> ();
		menu.buttonPlay = Make ("buttonPlay", menu.transform).AddComponent<Button> ();
		menu.NameInput = Make ("NameInput", menu.transform).AddComponent<Text> ();
	}

	static void Game () {
		MainCamera ().AddComponent<MouseLook> ();

		GameObject bullet = Make ("Bullet", null, "Bullet");
		bullet.AddComponent<Bullet> ();
		// The mass of 0.1 makes AddRelativeForce give ten times the force as velocity: a force of
		// 1 gives a speed of 10.
		bullet.AddComponent<Rigidbody2D> ().mass = 0.1f;
		bullet.AddComponent<CircleCollider2D> ().radius = 0.3f;
		// The bullet is taken out of the scene, so it serves only as a template for the bullets
		// fired.
		Engine.Prefab (bullet);

		ExpPointsSpawner orbs = Make ("ExpPointerSpawner", null).AddComponent<ExpPointsSpawner> ();
		orbs.transform.localScale = new Vector3 (160, 160, 1);
		// The four orbs run from small to rare; the rare one's 1000 exp is what the tests use to
		// tell it apart.
		orbs.Objectman = new[] { Orb ("SmallOrb", 10, 20, false), Orb ("Orb", 30, 50, false), Orb ("BigOrb", 80, 120, true), Orb ("RareOrb", 300, 1000, true) };

		PlayerSpawner players = Make ("PlayerSpawner", null).AddComponent<PlayerSpawner> ();
		players.myPlayer = Tank ("Player", bullet);
		PlayerInput input = players.myPlayer.AddComponent<PlayerInput> ();
		// Tower is child 1 of the tank and Pistol its child 0, following the order in which Tank
		// builds them.
		input.towerObj = players.myPlayer.transform.GetChild (1);
		input.towerPistol = input.towerObj.GetChild (0);
		input.MoveSpeed = 10;
		players.NPC = Tank ("NPC", bullet);
		BotInput bot = players.NPC.AddComponent<BotInput> ();
		bot.Bullet = bullet;
		// The bot uses the same child layout as the player's tank and also gets the bullet prefab
		// directly.
		bot.towerObj = players.NPC.transform.GetChild (1);
		bot.towerPistol = bot.towerObj.GetChild (0);
		// Both tanks are turned into prefabs only after their input components are added, so the
		// copies carry them.
		Engine.Prefab (players.myPlayer);
		Engine.Prefab (players.NPC);

		players.convas = Make ("Canvas", null);
		// The canvas, UpdateUI and every skin panel start inactive, and the host's upgrade and
		// skin lines read activeSelf.
		players.convas.SetActive (false);
		Transform canvas = players.convas.transform;
		Make ("Slider", canvas).AddComponent<Slider> ();
		Make ("TextLevel", canvas).AddComponent<Text> ();
		players.UpdateUI = Make ("UpdateUI", canvas);
		players.UpdateUI.SetActive (false);
		// The name order fixes the upgrade buttons 0 to 4 that the host prints and presses.
		Text[] upgrades = new[] { "HRText", "MHText", "DGText", "SGText", "BDText" }.Select (n => Make (n, players.UpdateUI.transform).AddComponent<Text> ()).ToArray ();
		players.HRText = upgrades [0];
		players.MHText = upgrades [1];
		players.DGText = upgrades [2];
		players.SGText = upgrades [3];
		players.BDText = upgrades [4];
		players.UpdateSkinUI = Enumerable.Range (0, 8).Select (i => Make ("UpdateSkinUI" + i, canvas)).ToArray ();
		// Skin2 is created and hidden before its panel is, so panel 6 offers 17 only once the game
		// activates it.
		Make ("Skin2", players.UpdateSkinUI [6].transform).SetActive (false);
		foreach (GameObject panel in players.UpdateSkinUI) {
			panel.SetActive (false);
		}
		// The five Stats texts are the leaderboard rows.
		players.Stats = Enumerable.Range (0, 5).Select (i => Make ("Stats" + i, canvas).AddComponent<Text> ()).ToArray ();
	}

	static GameObject MainCamera () {
		GameObject camera = Make ("Main Camera", null, "MainCamera");
		camera.AddComponent<Camera> ();
		camera.transform.position = new Vector3 (0, 0, 25);
		return camera;
	}

	/// <summary>An orb prefab; guarded orbs carry a wide trigger and two defenders.</summary>
	static GameObject Orb (string name, float health, int addExp, bool guarded) {
		GameObject orb = Make (name, null, "ExpPoint");
		orb.AddComponent<SpriteRenderer> ();
		ExpPoint point = orb.AddComponent<ExpPoint> ();
		point.health = health;
		point.AddExp = addExp;
		// This solid radius-1 collider is what a tank rams; with the tank's 1.5, contact starts
		// below 2.5 units apart.
		orb.AddComponent<CircleCollider2D> ().radius = 1;
		point.HealthBar = Make ("HealthBar", Make ("BarHolder", orb.transform).transform).transform;
		if (guarded) {
			// A second collider on the same object never pairs with the first, because physics
			// skips pairs on one object. It sends trigger messages from 8 units out, so a tank is
			// detected at up to 9.5.
			CircleCollider2D trigger = orb.AddComponent<CircleCollider2D> ();
			trigger.radius = 8;
			trigger.isTrigger = true;
			for (int i = -1; i <= 1; i += 2) {
				GameObject defender = Make ("Defender", orb.transform, "Defender");
				// The two defenders sit 3 units either side of the orb, each with the default 0.5
				// collider.
				defender.transform.position = new Vector3 (3 * i, 0, 0);
				defender.AddComponent<DefendControl> ();
				defender.AddComponent<Rigidbody2D> ();
				defender.AddComponent<CircleCollider2D> ();
			}
		}
		Engine.Prefab (orb);
		return orb;
	}

	/// <summary>Children: [0] body, [1] tower with its pistol 2 units up, [2] bar holder, [3] name.</summary>
	static GameObject Tank (string name, GameObject bullet) {
		GameObject tank = Make (name, null, "Player");
		PlayerStats stats = tank.AddComponent<PlayerStats> ();
		stats.Bullet = bullet;
		stats.MaxExp = 300;
		stats.MaxLvl = 45;
		stats.health = 100;
		stats.Skins = Enumerable.Range (0, 17).Select (i => new Sprite ()).ToArray ();
		tank.AddComponent<Rigidbody2D> ();
		// A radius of 1.5 sets the tank's reach for ramming, for triggers and for being hit.
		tank.AddComponent<CircleCollider2D> ().radius = 1.5f;
		Make ("Body", tank.transform).AddComponent<SpriteRenderer> ();
		Make ("Pistol", Make ("Tower", tank.transform).transform).transform.position = new Vector3 (0, 2, 0);
		stats.Health = Make ("Bar", Make ("BarHolder", tank.transform).transform).transform;
		stats.nameText = Make ("Name", tank.transform).AddComponent<TextMesh> ();
		return tank;
	}

	static GameObject Make (string name, Transform parent, string tag = "Untagged") {
		GameObject gameObject = new GameObject (name);
		gameObject.tag = tag;
		if (parent != null) {
			// Objects without a parent stay at the scene root.
			gameObject.transform.parent = parent;
		}
		return gameObject;
	}
}
