/*
 * Spawns the local player, keeps a kill leaderboard, picks which upgrade panel the HUD shows and
 * keeps up to ten NPCs in the scene. Start stores this instance in ps, creates the player, then
 * starts the leaderboard loop. Each physics step CUpdate reads the static PlayerInput.myPlayer, so
 * panels and NPC spawning wait until the spawned player's PlayerInput.Start has run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;

public class PlayerSpawner : MonoBehaviour {
	public static PlayerSpawner ps;
	public int NPCCount;
	public GameObject UpdateUI;
	public GameObject[] UpdateSkinUI;

	public Text HRText;
	public Text MHText;
	public Text DGText;
	public Text SGText;
	public Text BDText;


	public GameObject myPlayer;
	public GameObject NPC;

	public Text[] Stats;
	public GameObject convas;

	void Start(){
		ps = this;
		CreatePlayerObject();
		StartCoroutine (StatsUpdate ());
	}
	void FixedUpdate(){
		StartCoroutine(CUpdate());
	}
	IEnumerator StatsUpdate(){
		while (true) {
			// Sorted by kills ascending, so the loop reads from the end: Stats[0] gets the top
			// player, and slots beyond the player count are blanked.
			GameObject[] pls = GameObject.FindGameObjectsWithTag("Player").OrderBy(go=>go.GetComponent<PlayerStats>().kils).ToArray(); 
			for (int i=0;i<Stats.Length;i++){
				if(pls.Length-1-i>=0){
					PlayerStats stats = pls[pls.Length-1-i].GetComponent<PlayerStats>();
					Stats[i].text = stats.Name + " ("+stats.kils+")";
				}
				else Stats[i].text =string.Empty;
			}
			yield return new WaitForSeconds(2);
		}
	}
	IEnumerator CUpdate(){
		if (PlayerInput.myPlayer != null) {
			// Every skin panel is hidden first, and a branch below re-shows at most one, so a
			// panel vanishes once its condition stops holding.
			for (int i=0;i<UpdateSkinUI.Length;i++){
				UpdateSkinUI[i].SetActive(false);
			}
			// Unspent stat upgrades take priority over any skin choice, then skin tiers at levels
			// 5, 20 and 30 are tried, otherwise the leaderboard returns.
			if (PlayerInput.myPlayer.updates < PlayerInput.myPlayer.lvl) {
				if (UpdateUI.activeSelf == false){
					UpdateUI.SetActive(true);
				}
				foreach(Text t in Stats){
					if(t.gameObject.activeSelf){
						t.gameObject.SetActive(false);
					}
				}
				HRText.text = "Regen health: " + (PlayerInput.myPlayer.healthReg - 1) + "/10";
				// Each line maps a stat back to a 0-10 count, e.g. maxHealth 200 gives
				// (200-100)/50 = 2, and ShootSpeed 45 gives Reload 10-(45-30)/3 = 5.
				MHText.text = "Max health: " + (PlayerInput.myPlayer.maxHealth - 100) / 50 + "/10";
				DGText.text = "Gun damage: " + (PlayerInput.myPlayer.ShootDMG - 10) / 4 + "/10";
				SGText.text = "Reload: " + (10 - (PlayerInput.myPlayer.ShootSpeed - 30) / 3) + "/10";
				BDText.text = "Body damage: " + (PlayerInput.myPlayer.BodyDamage - 2) + "/10";
			}else if (PlayerInput.myPlayer.lvl >= 5 && PlayerInput.myPlayer.Skin == 0) {
				if(UpdateUI.activeSelf == true){
					UpdateUI.SetActive(false);
				}
				foreach(Text t in Stats){
					if(t.gameObject.activeSelf){
						t.gameObject.SetActive(false);
					}
				}
				if(UpdateSkinUI[0].activeSelf == false){
					UpdateSkinUI[0].SetActive(true);
				}
			}else if(PlayerInput.myPlayer.lvl >= 20 && PlayerInput.myPlayer.Skin > 0 && PlayerInput.myPlayer.Skin < 5) {
				if(UpdateUI.activeSelf == true){
					UpdateUI.SetActive(false);
				}
				foreach(Text t in Stats){
					if(t.gameObject.activeSelf){
						t.gameObject.SetActive(false);
					}
				}
				if (PlayerInput.myPlayer.Skin == 1){
					if(UpdateSkinUI[1].activeSelf == false){
						UpdateSkinUI[1].SetActive(true);
					}
				}else if (PlayerInput.myPlayer.Skin == 2){
					if(UpdateSkinUI[2].activeSelf == false){
						UpdateSkinUI[2].SetActive(true);
					}
				}else if (PlayerInput.myPlayer.Skin == 3){
					if(UpdateSkinUI[3].activeSelf == false){
						UpdateSkinUI[3].SetActive(true);
					}
				}else if (PlayerInput.myPlayer.Skin == 4){
					if(UpdateSkinUI[4].activeSelf == false){
						UpdateSkinUI[4].SetActive(true);
					}
				}
			}else if(PlayerInput.myPlayer.lvl >= 30 && PlayerInput.myPlayer.Skin > 4 && PlayerInput.myPlayer.Skin < 14 && (PlayerInput.myPlayer.Skin < 10 || PlayerInput.myPlayer.Skin > 11)) {
				if(UpdateUI.activeSelf == true){
					UpdateUI.SetActive(false);
				}
				foreach(Text t in Stats){
					if(t.gameObject.activeSelf){
						t.gameObject.SetActive(false);
					}
				}
				// Skins 5-6 use panel 5, 7-9 panel 6 and 12-13 panel 7.
				if (PlayerInput.myPlayer.Skin > 4 && PlayerInput.myPlayer.Skin < 7){
					if(UpdateSkinUI[5].activeSelf == false){
						UpdateSkinUI[5].SetActive(true);
					}
				}else if (PlayerInput.myPlayer.Skin > 6 && PlayerInput.myPlayer.Skin < 10){
					if(UpdateSkinUI[6].activeSelf == false){
						UpdateSkinUI[6].SetActive(true);
					}
					// The Skin2 option appears only when BodyDamage is 12, which the body damage
					// line shows as 10/10.
					if(UpdateSkinUI[6].transform.FindChild("Skin2").gameObject.activeSelf == false){
						if(PlayerInput.myPlayer.BodyDamage - 2 == 10){
							UpdateSkinUI[6].transform.FindChild("Skin2").gameObject.SetActive(true);
						}
					}
				}else if (PlayerInput.myPlayer.Skin > 11 && PlayerInput.myPlayer.Skin <= 13){
					if(UpdateSkinUI[7].activeSelf == false){
						UpdateSkinUI[7].SetActive(true);
					}
				}
			} else {
				foreach(Text t in Stats){
					if(t.gameObject.activeSelf == false){
						t.gameObject.SetActive(true);
					}
				}
				if(UpdateUI.activeSelf == true){
					UpdateUI.SetActive(false);
				}
			}
		}
		// At most one NPC spawns per step; a random point within 60 units of the player is dropped
		// and retried next step.
		if (NPCCount < 10 && PlayerInput.myPlayer != null) {
			Vector3 pos = new Vector3 (Random.Range (-50, 50), Random.Range (-50, 50), 0.1f);
			if (Vector3.Distance (pos, PlayerInput.thisObj.transform.position) > 60) {
				Instantiate (NPC, pos, Quaternion.identity);
				NPCCount++;
			}
		}
		yield return null;
	}
	/// <summary>
	/// PlayerInput.myPlayer must already be set, or these forwarding calls throw.
	/// </summary>
	public void UpdateStats(int i){
		PlayerInput.myPlayer.UpdateStats(i);
	}
	public void UpdateSkin(int i){
		PlayerInput.myPlayer.UpdateSkin(i);
	}
	/// <summary>
	/// The new instance's PlayerInput.Start fills the statics the rest of this class reads.
	/// </summary>
	public void CreatePlayerObject(){
		convas.SetActive(true);
		Vector3 pos = new Vector3 (Random.Range(-50, 50), Random.Range(-50, 50), 0.1f);
		Instantiate(myPlayer, pos, Quaternion.identity);
	}
}
