/*
 * Exercises levelling, stat points, skins, the leaderboard, death and regeneration on the quiet
 * field that Play.Game starts, so only what a test places is present. Tests write PlayerStats
 * fields directly, then advance frames or seconds so the game's own updates react.
 * PlayerSpawner.ps holds the panels and the UpdateStats and UpdateSkin handlers that the tests
 * call as buttons would. The stats panel shows while lvl is above updates, and each accepted point
 * raises updates by one.
 */
using System.Linq;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests {
	[Fact]
	public void ExpPastMaxExpRaisesTheLevelCarriesTheRestAndRefillsHealth () {
		PlayerStats player = Play.Game ();
		// 340 exp at level 0 moves to level 1 with 40 carried over, which puts level 0's MaxExp at
		// 300. MaxExp then becomes 450.
		player.exp = 340;
		player.health = 50;

		// Play.Seconds turns 0.6 s into a whole number of frames at the engine's deltaTime.
		Play.Seconds (0.6f);

		Assert.Equal (1, player.lvl);
		Assert.Equal (40, player.exp);
		Assert.Equal (450, player.MaxExp);
		Assert.Equal (100, player.health, 0);
	}

	[Fact]
	public void AtTheTopLevelExpStaysFull () {
		PlayerStats player = Play.Game ();
		// updates is raised with lvl so no points are owed. At MaxLvl, asserted as 45, the 5000
		// exp is clamped to MaxExp instead of adding a level.
		player.lvl = player.MaxLvl;
		player.updates = player.MaxLvl;
		player.exp = 5000;

		Play.Seconds (0.6f);

		Assert.Equal (45, player.lvl);
		Assert.Equal (player.MaxExp, player.exp);
	}

	[Fact]
	public void ThePanelShowsEachStatsStepWhilePointsAreUnspentAndAButtonSpendsOne () {
		PlayerStats player = Play.Game ();
		PlayerSpawner spawner = PlayerSpawner.ps;
		player.lvl = 2;
		Play.Frames (1);
		Assert.True (spawner.UpdateUI.activeSelf);
		// At lvl 2 with nothing spent, the panel shows, damage reads step 0 of 10 and every
		// leaderboard text is hidden.
		Assert.Equal ("Gun damage: 0/10", spawner.DGText.text);
		Assert.All (spawner.Stats, t => Assert.False (t.gameObject.activeSelf));

		// Button 2 raises ShootDMG to 14 and moves the damage text to 1/10.
		spawner.UpdateStats (2);
		Play.Frames (1);
		Assert.Equal (14, player.ShootDMG);
		Assert.Equal ("Gun damage: 1/10", spawner.DGText.text);

		// Button 0 raises healthReg to 2. Two points are now spent, so updates equals lvl, the
		// panel closes and the leaderboard shows again.
		spawner.UpdateStats (0);
		Play.Frames (1);
		Assert.Equal (2, player.healthReg);
		Assert.Equal (2, player.updates);
		Assert.False (spawner.UpdateUI.activeSelf);
		Assert.All (spawner.Stats, t => Assert.True (t.gameObject.activeSelf));
	}

	[Fact]
	public void EachStatStopsAtItsCapAndACappedButtonSpendsNothing () {
		PlayerStats player = Play.Game ();
		player.lvl = 100;
		// Fifteen presses on each of the five buttons exceed every cap, and the caps are read off
		// the asserts below.
		for (int button = 0; button < 5; button++) {
			for (int press = 0; press < 15; press++) {
				PlayerSpawner.ps.UpdateStats (button);
			}
		}

		Assert.Equal (11, player.healthReg);
		Assert.Equal (600, player.maxHealth);
		Assert.Equal (50, player.ShootDMG);
		Assert.Equal (28, player.ShootSpeed);
		Assert.Equal (12, player.BodyDamage);
		// Only accepted presses count, 49 in all, so a press past a cap spends no point.
		Assert.Equal (49, player.updates);
	}

	[Fact]
	public void SkinPanelsShowAtLevelsFiveAndTwentyAndAChoiceSetsTheSpriteAndTheFiringPattern () {
		PlayerStats player = Play.Game ();
		PlayerSpawner spawner = PlayerSpawner.ps;
		player.lvl = player.updates = 5;
		Play.Frames (1);
		// At level 5, only panel 0 of the eight skin panels is active.
		Assert.Equal (new[] { 0 }, Enumerable.Range (0, 8).Where (i => spawner.UpdateSkinUI [i].activeSelf));

		// Choice 2 sets Skins[1] on the tank's first child and closes panel 0.
		spawner.UpdateSkin (2);
		Play.Frames (1);
		Assert.Same (player.Skins [1], player.transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite);
		Assert.False (spawner.UpdateSkinUI [0].activeSelf);
		// Skin 2 fires one shot forward, then one backward.
		CF2Input.keys.Add (KeyCode.Space);
		// Space stays held across six frames, after which exactly two of the player's bullets
		// exist.
		Play.Frames (6);
		Bullet[] shots = Play.BulletsOf (player);
		Assert.Equal (2, shots.Length);
		Assert.True (shots [0].GetComponent<Rigidbody2D> ().velocity.x > 0);
		Assert.True (shots [1].GetComponent<Rigidbody2D> ().velocity.x < 0);

		player.lvl = player.updates = 20;
		Play.Frames (1);
		// At level 20, only panel 2 is active.
		Assert.Equal (new[] { 2 }, Enumerable.Range (0, 8).Where (i => spawner.UpdateSkinUI [i].activeSelf));
	}

	[Fact]
	public void TheSecondChoiceOfTheLevelThirtyPanelShowsOnlyAtBodyDamageTwelve () {
		PlayerStats player = Play.Game ();
		GameObject panel = PlayerSpawner.ps.UpdateSkinUI [6];
		player.lvl = player.updates = 30;
		// After UpdateSkin(8), BodyDamage at 11 against 12 decides whether panel 6's Skin2 child
		// is active.
		PlayerSpawner.ps.UpdateSkin (8);
		player.BodyDamage = 11;
		Play.Frames (1);
		Assert.True (panel.activeSelf);
		Assert.False (panel.transform.FindChild ("Skin2").gameObject.activeSelf);

		player.BodyDamage = 12;
		Play.Frames (1);
		Assert.True (panel.transform.FindChild ("Skin2").gameObject.activeSelf);
	}

	[Fact]
	public void EveryTwoSecondsTheLeaderboardListsTanksByKillsAndHidesWhileAPanelShows () {
		PlayerStats player = Play.Game ();
		// Two bots are placed 60 units to either side. Kills are set only after they have had a
		// frame, so the expected order is first, the player, then last.
		PlayerStats first = Play.Bot (player.transform.position + new Vector3 (60, 0, 0));
		PlayerStats last = Play.Bot (player.transform.position + new Vector3 (-60, 0, 0));
		Play.Frames (1);
		first.kils = 3;
		player.kils = 1;

		// 2.1 s covers one two-second refresh. The five texts list name and kills in descending
		// order, and unused slots are empty strings.
		Play.Seconds (2.1f);

		Assert.Equal (new[] { first.Name + " (3)", "Ann (1)", last.Name + " (0)", "", "" }, PlayerSpawner.ps.Stats.Select (t => t.text));
		// Raising lvl above updates opens the stats panel, which hides every leaderboard text.
		player.lvl = 1;
		Play.Frames (1);
		Assert.All (PlayerSpawner.ps.Stats, t => Assert.False (t.gameObject.activeSelf));
	}

	[Fact]
	public void ADeadTankIsRemovedAndANewOneIsMade () {
		PlayerStats player = Play.Game ();
		player.health = -1;

		Play.Frames (2);

		// Unity's overloaded equality makes a destroyed object compare equal to null.
		Assert.True (player == null);
		Assert.True (PlayerInput.myPlayer != null);
		Assert.Equal ("Ann", PlayerInput.myPlayer.Name);

		// A frame of two physics steps, with the destroy still pending in the second, makes one.
		PlayerInput.myPlayer.health = -1;
		// Engine.Frame(2) runs a frame with two physics steps. After one more frame, a single
		// Player-tagged object remains, since the quiet field has no bots.
		Engine.Frame (2);
		Play.Frames (1);
		Assert.Single (GameObject.FindGameObjectsWithTag ("Player"));
	}

	[Fact]
	public void HealthRegeneratesAndRammingTanksLoseTheOthersBodyDamage () {
		PlayerStats player = Play.Game ();
		player.health = 50;
		// Regeneration over 1.5 s must bring 50 health to between 51.5 and 52.5.
		Play.Seconds (1.5f);
		Assert.InRange (player.health, 51.5f, 52.5f);

		player.health = 100;
		player.BodyDamage = 7;
		// A bot 2 units away touches the tank on the next frame. The player drops to 98, the bot
		// loses about the player's 7, and the bot then targets the player with agress 2.
		PlayerStats bot = Play.Bot (player.transform.position + new Vector3 (2, 0, 0));
		Play.Frames (1);
		Assert.Equal (98, player.health, 0);
		Assert.InRange (bot.maxHealth - bot.health, 6.5f, 7.5f);
		Assert.Same (player.gameObject, bot.GetComponent<BotInput> ().tObj);
		Assert.Equal (2, bot.GetComponent<BotInput> ().agress);
	}
}
