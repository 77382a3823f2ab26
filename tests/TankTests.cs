/*
 * Checks the tank in the game scene: HUD, driving and aiming from CF2Input axes, firing and
 * reload, kill rewards, and bullets against orbs and defenders. Each test starts from Play.Game's
 * quiet field and drives input by writing CF2Input.axes and keys, which Play clears on every load.
 * Bots and orbs are placed with Play's helpers at fixed offsets from the tank.
 */
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TankTests {
	[Fact]
	public void TheGameShowsTheCanvasAndTheNamedTankWhoseLevelAndExpTheHudFollows () {
		PlayerStats player = Play.Game ();

		Assert.True (PlayerSpawner.ps.convas.activeSelf);
		Assert.Equal ("Ann", player.nameText.text);
		player.exp = 150;
		player.lvl = 3;
		// updates is raised with lvl so no stats panel is owed while the slider and level text are
		// read.
		player.updates = 3;
		Play.Frames (1);
		Assert.Equal (0.5f, GameObject.Find ("Slider").GetComponent<Slider> ().value, 3);
		Assert.Equal ("level: 3", GameObject.Find ("TextLevel").GetComponent<Text> ().text);
	}

	[Fact]
	public void TheSticksDriveTheTankAndTurnTheTurretAndTheCameraFollows () {
		PlayerStats player = Play.Game ();
		Vector3 start = player.transform.position;
		// One second of full forward drive with the aim stick at (1, 1).
		CF2Input.axes ["Vertical"] = 1;
		CF2Input.axes ["Mouse X"] = 1;
		CF2Input.axes ["Mouse Y"] = 1;

		Play.Seconds (1);

		// A y velocity of 10 gives about 10 units of travel in that second, with no drift in x.
		Assert.Equal (10, player.GetComponent<Rigidbody2D> ().velocity.y, 3);
		Assert.Equal (start.y + 10, player.transform.position.y, 0);
		Assert.Equal (start.x, player.transform.position.x, 3);
		// The turret follows the stick's x and the opposite of its y.
		Vector3 turret = player.GetComponent<PlayerInput> ().towerObj.up;
		Assert.Equal (0.707f, turret.x, 3);
		Assert.Equal (-0.707f, turret.y, 3);
		Vector3 camera = Camera.main.transform.position;
		// The camera's x and y must lie within 2 units of where the tank ended.
		Assert.True (Vector3.Distance (new Vector3 (camera.x, camera.y, 0), new Vector3 (start.x, start.y + 10, 0)) < 2);
	}

	[Fact]
	public void SpaceFiresOnceTheReloadHasRefilledAndTheBulletHurtsTheTankItHits () {
		PlayerStats player = Play.Game ();
		// With the aim stick at rest the turret faces +x.
		PlayerStats bot = Play.Bot (player.transform.position + new Vector3 (4, 0, 0));
		CF2Input.keys.Add (KeyCode.Space);

		Play.Frames (1);

		// The shot leaves on the first frame and hits the bot 4 units away, taking about 10
		// health.
		Assert.InRange (bot.health, bot.maxHealth - 10.5f, bot.maxHealth - 9.5f);
		UnityEngine.Object.Destroy (bot.gameObject);
		// With Space still held, no bullet of the player's exists for 27 frames, and one appears
		// on the 28th, so the reload refills within that span.
		Play.Frames (27);
		Assert.Empty (Play.BulletsOf (player));
		Play.Frames (1);
		Assert.Single (Play.BulletsOf (player));
	}

	[Fact]
	public void AKillGivesHalfTheVictimsExpAndAKillOnlyOnTheKillingHit () {
		PlayerStats player = Play.Game ();
		PlayerStats bot = Play.Bot (player.transform.position + new Vector3 (4, 0, 0));
		// After ten frames the bot has started, and it is put back at 4 units before the shot.
		Play.Frames (10);
		bot.transform.position = player.transform.position + new Vector3 (4, 0, 0);
		bot.health = 15;
		bot.exp = 100;

		Play.Shot ();
		Play.Frames (2);
		// A hit of about 10 leaves the bot near 5 health and gives neither exp nor a kill.
		Assert.InRange (bot.health, 4, 6);
		Assert.Equal (0, player.exp);
		Assert.Equal (0, player.kils);

		// 25 frames let the reload refill. At 5 health the hit kills, giving half of the bot's 100
		// exp and one kill, and the bot is destroyed a frame later.
		Play.Frames (25);
		bot.transform.position = player.transform.position + new Vector3 (4, 0, 0);
		bot.health = 5;
		Play.Shot ();
		Play.Frames (2);
		Assert.Equal (50, player.exp);
		Assert.Equal (1, player.kils);
		Play.Frames (1);
		Assert.True (bot == null);
	}

	[Fact]
	public void BulletsHurtOrbsRemoveADefenderInOneHitAndVanishAfterASecond () {
		PlayerStats player = Play.Game ();
		ExpPoint orb = Play.Orb (1, player.transform.position + new Vector3 (6, 0, 0));
		Play.Shot ();
		Play.Frames (10);
		// Health 20 with the bar at two thirds is consistent with a full health of 30.
		Assert.Equal (20, orb.health);
		Assert.True (orb.HealthBar.parent.gameObject.activeSelf);
		Assert.Equal (2f / 3, orb.HealthBar.localScale.x, 3);

		// Aimed along +y, where nothing stands.
		CF2Input.axes ["Mouse Y"] = -1;
		// Twenty frames turn the turret and refill the reload. The bullet is still present after
		// 48 frames and gone two frames later.
		Play.Frames (20);
		Play.Shot ();
		Play.Frames (48);
		Assert.Single (Play.BulletsOf (player));
		Play.Frames (2);
		Assert.Empty (Play.BulletsOf (player));

		// Aimed along -x at a guarded orb whose trigger the tank is in: the defender that comes
		// first is hit.
		CF2Input.axes ["Mouse Y"] = 0;
		CF2Input.axes ["Mouse X"] = -1;
		ExpPoint guarded = Play.Orb (2, player.transform.position + new Vector3 (-9, 0, 0));
		Play.Shot ();
		Play.Frames (10);
		Assert.Single (GameObject.FindGameObjectsWithTag ("Defender"));
		// The orb keeps its 80 health and one Defender-tagged object remains.
		Assert.Equal (80, guarded.health);
	}
}
