/*
 * Runs the main menu: it reads the player's name and enables Play for 1 to 19 characters. On Play
 * it saves the name, shows an ad unless one failed to load, and loads scene 1. The ad callbacks
 * also load scene 1 when a video closes or finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class MainMenu : MonoBehaviour, INonSkippableVideoAdListener, IRewardedVideoAdListener, ISkippableVideoAdListener {

	public Button buttonPlay;
	public Text NameInput;
	public string Name = string.Empty;
	bool adShow = true;
	void Start () {
		// The ad callbacks below reach this menu only once it is registered as their listener.
		Appodeal.setSkippableVideoCallbacks (this);
		Appodeal.setNonSkippableVideoCallbacks (this);
		Appodeal.setRewardedVideoCallbacks (this);
	}
	public void LoadLevel () {
		if (!Name.Equals (string.Empty)) {
			PlayerPrefs.SetString ("Name", Name);
			if (adShow){
				Appodeal.show(130);
			}
			Application.LoadLevel (1);
		}
			
	}
	/// <summary>
	/// Opens a fixed external page; the next two methods do the same for other pages.
	/// </summary>
	public void Facebook () {
		Application.OpenURL("https://www.facebook.com/sample.studio/");
	}
	
	public void Twitter () {
		Application.OpenURL("https://twitter.com/samplestudio");
	}
	
	public void Vk () {
		Application.OpenURL("https://vk.com/sample.studio");
	}

	void Update () {
		// Runs every frame, so Name mirrors the text field and the button state follows it.
		Name = NameInput.text;
		if (Name.Length > 0 && Name.Length < 20) {
			buttonPlay.interactable = true;
		} else {
			buttonPlay.interactable = false;
		}

	}

	public void onSkippableVideoLoaded () {}
	public void onSkippableVideoFailedToLoad() {
		// A failed load of any of the three video kinds turns off the ad for later Play presses.
		adShow = false;
	}
	public void onSkippableVideoShown () {}
	public void onSkippableVideoFinished () {
		Application.LoadLevel (1);
	}
	public void onSkippableVideoClosed () {
		Application.LoadLevel (1);
	}

	public void onNonSkippableVideoLoaded () {}
	public void onNonSkippableVideoFailedToLoad() {
		adShow = false;
	}
	public void onNonSkippableVideoShown () {}
	public void onNonSkippableVideoClosed (){
		Application.LoadLevel (1);
	}
	public void onNonSkippableVideoFinished () {
		Application.LoadLevel (1);
	}

	public void onRewardedVideoLoaded ()  {}
	public void onRewardedVideoFailedToLoad () {
		adShow = false;
	}
	public void onRewardedVideoShown  ()  {}
	public void onRewardedVideoClosed (){
		Application.LoadLevel (1);
	}
	public void onRewardedVideoFinished(int amount, string name) {
		Application.LoadLevel (1);
	}
}
