/*
 * Checks what the main menu's buttons do. Play.Menu loads scene 0 and returns its MainMenu. A
 * frame lets the menu react to the name field. Play.Output captures whatever LoadLevel or the
 * social buttons write to the console while they run.
 */
using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void PlaySavesTheNameAsksForAnAdAndLoadsTheGame () {
		MainMenu menu = Play.Menu ();
		menu.NameInput.text = "Ann";
		// The asserts on the Play button come after this frame, which lets the menu react to the
		// new name.
		Play.Frames (1);
		Assert.True (menu.buttonPlay.interactable);

		// Both LoadLevel and the next frame run inside the capture, so the ad message is recorded
		// and the scene switch has happened before the asserts.
		string output = Play.Output (() => { menu.LoadLevel (); Play.Frames (1); });

		Assert.Contains ("no ad could be shown for types 130", output);
		Assert.Equal ("Ann", PlayerPrefs.GetString ("Name"));
		Assert.Null (GameObject.Find ("MainMenu"));
		Assert.NotNull (GameObject.Find ("PlayerSpawner"));
	}

	[Fact]
	public void PlayIsEnabledOnlyForANameOfOneToNineteenCharacters () {
		MainMenu menu = Play.Menu ();
		// Lengths 0, 1, 19 and 20 pin both ends of the accepted range.
		foreach ((string name, bool enabled) in new[] { ("", false), ("A", true), (new string ('a', 19), true), (new string ('a', 20), false) }) {
			menu.NameInput.text = name;
			Play.Frames (1);
			Assert.Equal (enabled, menu.buttonPlay.interactable);
		}

		menu.NameInput.text = "";
		Play.Frames (1);
		string output = Play.Output (() => { menu.LoadLevel (); Play.Frames (1); });

		// With Play disabled, LoadLevel writes nothing and the menu scene stays loaded.
		Assert.Equal ("", output);
		Assert.NotNull (GameObject.Find ("MainMenu"));
	}

	[Fact]
	public void AnAdThatFailedIsNotAskedForAgainAndAClosedAdLoadsTheGame () {
		MainMenu menu = Play.Menu ();
		menu.NameInput.text = "Ann";
		Play.Frames (1);

		string output = Play.Output (() => { menu.LoadLevel (); menu.LoadLevel (); });

		// Two LoadLevel calls with no frame between them log a single line, so the failed ad is
		// not requested twice.
		Assert.Single (output.Split ('\n', System.StringSplitOptions.RemoveEmptyEntries));
		menu = Play.Menu ();
		// A fresh menu has the closed-ad handler called directly, and one frame later the game
		// scene is present.
		menu.onRewardedVideoClosed ();
		Play.Frames (1);
		Assert.NotNull (GameObject.Find ("PlayerSpawner"));
	}

	[Fact]
	public void TheSocialButtonsOpenTheStudioPages () {
		MainMenu menu = Play.Menu ();

		// All three buttons run in one capture, and each page address must appear in it.
		string output = Play.Output (() => { menu.Facebook (); menu.Twitter (); menu.Vk (); });

		Assert.Contains ("https://www.facebook.com/sample.studio/", output);
		Assert.Contains ("https://twitter.com/samplestudio", output);
		Assert.Contains ("https://vk.com/sample.studio", output);
	}
}
