/*
 * Each test starts a fresh game with Play.Game, tunes the spawners' public counters or the
 * player's fields, then advances whole frames and checks what the game's scripts leave in the
 * scene. Orbs and tanks are found by tag, and a rare orb is told apart by its AddExp of 1000.
 * Engine.Frame(2) runs two fixed steps in one frame, to check that a kill is counted only once.
 * PlayerStats.Names is static and shared, so a test that narrows it puts it back afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using ControlFreak2;
using UnityEngine;
using Xunit;

public class FieldTests {
	[Fact]
	public void TheSpawnerKeepsTenOrdinaryOrbsOverFiveUnitsAwayAndOneRareOrbOverSeventy () {
		// The first orb is drawn at random, so the field is started a number of times.
		for (int start = 0; start < 20; start++) {
			PlayerStats player = Play.Game ();
			// Ten ordinary orb slots, and a rare count of 0, so the spawner has to place one rare
			// orb as well.
			ExpPointsSpawner.ps.MaxObject = 10;
			ExpPointsSpawner.ps.ObjectsNumberHr = 0;
			HashSet<ExpPoint> seen = new HashSet<ExpPoint> ();
			// Only the first start runs long enough to fill the field; the other starts only check
			// where the first orbs land.
			for (int frame = 0; frame < (start == 0 ? 150 : 3); frame++) {
				Play.Frames (1);
				ExpPoint[] orbs = GameObject.FindGameObjectsWithTag ("ExpPoint").Select (g => g.GetComponent<ExpPoint> ()).ToArray ();
				// seen.Add is true only the first time an orb appears, so each orb's distance is
				// checked once, where it was placed.
				foreach (ExpPoint orb in orbs.Where (seen.Add)) {
					Assert.True (Vector3.Distance (orb.transform.position, player.transform.position) > (orb.AddExp == 1000 ? 70 : 5));
				}
				Assert.True (orbs.Count (o => o.AddExp == 1000) <= 1);
				// ObjectsNumber counts only the ordinary orbs, so the rare one is left out of the
				// match.
				Assert.Equal (ExpPointsSpawner.ps.ObjectsNumber, orbs.Count (o => o.AddExp != 1000));
			}
			if (start == 0) {
				Assert.Equal (10, ExpPointsSpawner.ps.ObjectsNumber);
				Assert.Equal (1, ExpPointsSpawner.ps.ObjectsNumberHr);
			}
		}
	}

	[Fact]
	public void RammingHurtsTankAndOrbAndAKilledOrbGivesItsExpAndFreesItsSlot () {
		PlayerStats player = Play.Game ();
		ExpPointsSpawner.ps.MaxObject = 10;
		Play.Frames (20);
		// An unguarded orb, away from other orbs and from the triggers and defenders of guarded ones.
		ExpPoint[] orbs = GameObject.FindGameObjectsWithTag ("ExpPoint").Select (g => g.GetComponent<ExpPoint> ()).ToArray ();
		// Small and middle orbs give under 120. Other ordinary orbs must be over 6 units away, and
		// guarded ones over 15, which clears their 8-unit trigger plus the tank.
		ExpPoint orb = orbs.First (o => o.AddExp < 120 && orbs.All (g => g == o || Vector3.Distance (g.transform.position, o.transform.position) > (g.AddExp < 120 ? 6 : 15)));
		orb.health = 1;
		player.health = 100;
		// The gap of 2.4 is below the 1 + 1.5 collider radii, so a new overlap begins in the next
		// physics step.
		player.transform.position = orb.transform.position + new Vector3 (2.4f, 0, 0);

		Play.Frames (1);
		Assert.Equal (98, player.health);
		Assert.Equal (0, orb.health);
		Assert.Equal (orb.AddExp, player.exp);
		Play.Frames (1);
		Assert.True (orb == null);
		Assert.Equal (9, ExpPointsSpawner.ps.ObjectsNumber);
		Play.Frames (10);
		Assert.Equal (10, ExpPointsSpawner.ps.ObjectsNumber);

		// A frame of two physics steps frees the slot once.
		GameObject.FindGameObjectsWithTag ("ExpPoint") [0].GetComponent<ExpPoint> ().health = 0;
		// Two FixedUpdate and physics steps run before the scene is cleaned up, so a slot freed
		// twice would show as a count below the number of orbs.
		Engine.Frame (2);
		Play.Frames (1);
		Assert.Equal (GameObject.FindGameObjectsWithTag ("ExpPoint").Length, ExpPointsSpawner.ps.ObjectsNumber);
	}

	/// <summary>A guarded orb, with the tank just driven into its trigger.</summary>
	static ExpPoint GuardedOrbAround (PlayerStats player) {
		// Index 2 is the guarded BigOrb, placed 30 units off so that it cannot touch the tank yet.
		ExpPoint orb = Play.Orb (2, player.transform.position + new Vector3 (30, 0, 0));
		Play.Frames (1);
		// At 9 units the tank overlaps the trigger, since 8 + 1.5 = 9.5.
		player.transform.position = orb.transform.position + new Vector3 (-9, 0, 0);
		Play.Frames (1);
		return orb;
	}

	[Fact]
	public void DefendersChaseTheTankInTheirOrbsTriggerAndTouchingCostsItFive () {
		PlayerStats player = Play.Game ();
		ExpPoint orb = GuardedOrbAround (player);

		Assert.Same (player.gameObject, orb.tObj);
		Play.Seconds (1);
		Assert.All (GameObject.FindGameObjectsWithTag ("Defender"), d => Assert.True (Vector3.Distance (d.transform.position, player.transform.position) < 2));
		// Both defenders touched it; regeneration gives back up to 2 a second.
		Assert.InRange (player.health, 90, 92);
	}

	[Fact]
	public void DefendersGiveUpPastTwentyUnitsFromTheirOrbAndGoHome () {
		PlayerStats player = Play.Game ();
		ExpPoint orb = GuardedOrbAround (player);
		// 60 units from the orb is past the 20-unit limit that the test checks for.
		player.transform.position = orb.transform.position + new Vector3 (-60, 0, 0);

		Play.Seconds (1);
		Assert.Null (orb.tObj);
		Play.Seconds (3);
		Assert.All (GameObject.FindGameObjectsWithTag ("Defender"), d => Assert.True (Vector3.Distance (d.transform.position, orb.transform.position) < 1));
	}

	[Fact]
	public void TenBotsSpawnFarAwayWithUniqueNamesAndLevelsNearThePlayersAndSpendTheirPoints () {
		PlayerStats player = Play.Game (quiet: false);
		// No ordinary orb slots and a rare count already at 1, so orbs do not crowd the bots.
		ExpPointsSpawner.ps.MaxObject = 0;
		ExpPointsSpawner.ps.ObjectsNumberHr = 1;
		player.lvl = 10;
		player.updates = 10;
		// As many names as bots: every one of them must be drawn again until it is free.
		string[] names = PlayerStats.Names;
		// Ten names for ten bots; the finally block restores the list even when an assertion
		// fails.
		PlayerStats.Names = names.Take (10).ToArray ();
		HashSet<GameObject> seen = new HashSet<GameObject> ();
		try {
			// The loop stops at 2000 frames or once ten distinct bots have been seen.
			for (int frame = 0; frame < 2000 && seen.Count < 10; frame++) {
				foreach (GameObject bot in Play.Bots ().Where (seen.Add)) {
					Assert.True (Vector3.Distance (bot.transform.position, player.transform.position) > 60);
				}
				Play.Frames (1);
			}
			Play.Seconds (1);
		} finally {
			PlayerStats.Names = names;
		}

		// The first ten, less any that the others have shot down since.
		PlayerStats[] bots = seen.Where (g => g != null).Select (g => g.GetComponent<PlayerStats> ()).ToArray ();
		Assert.Equal (10, seen.Count);
		Assert.Equal (Play.Bots ().Length, PlayerSpawner.ps.NPCCount);
		Assert.Equal (bots.Length, bots.Select (b => b.Name).Distinct ().Count ());
		Assert.All (bots, b => Assert.InRange (b.lvl, 5, 14));
		Assert.All (bots, b => Assert.Equal (b.lvl, b.updates));
		Assert.All (bots, b => Assert.InRange (b.Skin, 1, 3));
		bots [0].health = -1;
		Play.Frames (1);
		Assert.True (bots [0] == null);
		Assert.True (PlayerSpawner.ps.NPCCount < 10);
		Assert.Equal (Play.Bots ().Length, PlayerSpawner.ps.NPCCount);
		// A frame of two physics steps frees the slot once.
		bots [1].health = -1;
		Engine.Frame (2);
		Assert.Equal (Play.Bots ().Length, PlayerSpawner.ps.NPCCount);
	}

	[Fact]
	public void ABotTurnsOnTheTankThatHitsItShootsBackAndDropsItPastThirtyUnits () {
		PlayerStats player = Play.Game ();
		PlayerStats bot = Play.Bot (player.transform.position + new Vector3 (4, 0, 0));
		BotInput input = bot.GetComponent<BotInput> ();

		// Being hit makes the bot target the player and raises agress to 2.
		Play.Shot ();
		Assert.Same (player.gameObject, input.tObj);
		Assert.Equal (2, input.agress);
		Play.Frames (1);
		Assert.NotEmpty (Play.BulletsOf (bot));

		// 40 units is past the 30-unit range at which the bot drops its target.
		player.transform.position = bot.transform.position + new Vector3 (-40, 0, 0);
		Play.Frames (1);
		Assert.Null (input.tObj);
		Assert.Equal (0, input.agress);
	}
}
