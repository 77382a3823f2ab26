/*
 * Steers a computer-controlled player through its Rigidbody2D and PlayerStats. Each physics step
 * CUpdate refills the shot cooldown. Then it either keeps its distance from, aims at and fires on
 * the target tObj, or, with no target, drifts and calls FindTarget. A bullet hit sets tObj to the
 * shooter and agress to 2. CUpdate drops the target when it is the bot itself, when the bot did
 * not move since the last step, or, while agress is 2, when it is more than 30 units away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BotInput : MonoBehaviour {
	
	PlayerStats myPlayer;
	Rigidbody2D rb2;
	public GameObject Bullet;
	public Transform towerObj;
	public Transform towerPistol;
	public float MoveSpeed;
	public GameObject tObj;
	Vector3 tPos;
	public int agress;
	/// <summary>
	/// Picked from 9, 10 or 11, as the integer Random.Range excludes its top; the bot chases beyond
	/// range + 2 and backs off inside range - 2.
	/// </summary>
	int range;
	
	void Start () {
		range = Random.Range (9, 12);
		myPlayer = gameObject.GetComponent<PlayerStats>();
		myPlayer.ShootCurrentSpeed = myPlayer.ShootSpeed;
		rb2 = GetComponent<Rigidbody2D>();
		tPos = new Vector3(Random.Range(-50, 50), Random.Range(-50, 50), 1f);
	}
	
	void FixedUpdate () {
		StartCoroutine (CUpdate ());
	}
	
	Vector3 lastPos;
	
	IEnumerator CUpdate(){
		if (gameObject.GetComponent<PlayerStats> ().ShootCurrentSpeed < gameObject.GetComponent<PlayerStats> ().ShootSpeed) {
			gameObject.GetComponent<PlayerStats> ().ShootCurrentSpeed += Time.deltaTime * 100f;
		}
		if (tObj != null) {
			//towerRotate
			Vector3 norTar = -(tObj.transform.position - transform.position).normalized;
			float angle = Mathf.Atan2 (norTar.y, norTar.x) * Mathf.Rad2Deg;
			towerObj.rotation = Quaternion.Slerp (towerObj.rotation, Quaternion.Euler (new Vector3 (0, 0, angle + 90)), Time.deltaTime * 20f);

			Vector3 np;
			if (Vector3.Distance (transform.position, tObj.transform.position) > (range + 2)) {
				// Scaled by d / (d + 10), plus a fifteenth of the same kind of pull toward tPos;
				// e.g. a target 30 units away along x gives np.x = 0.75 plus that small part.
				np = (tObj.transform.position - gameObject.transform.position) / (Vector3.Distance (gameObject.transform.position, tObj.transform.position) + 10);
				Vector3 npp = (tPos - gameObject.transform.position) / (Vector3.Distance (gameObject.transform.position, tPos) + 10);
				np.x += npp.x / 15;
				np.y += npp.y / 15;
			} else if (Vector3.Distance (transform.position, tObj.transform.position) < (range - 2)) {
				np = (tPos - gameObject.transform.position) / (Vector3.Distance (gameObject.transform.position, tPos) + 2);
			} else {
				np = (tPos - gameObject.transform.position) / (Vector3.Distance (gameObject.transform.position, tPos) + 20);
			}
			// The factor is 13, cut to 1 within 14 units unless agress is 2; with range 10, a
			// target 20 away moves the bot at about 20 / 30 × 13 ≈ 8.7, leaving out the tPos part.
			rb2.velocity = np * (Vector3.Distance (transform.position, tObj.transform.position) < 14 && agress != 2 ? 1 : 13);

			if (Vector3.Distance (tObj.transform.position, transform.position) < 20 
			    && myPlayer.ShootCurrentSpeed >= myPlayer.ShootSpeed) {
				myPlayer.ShootCurrentSpeed = 0;
				StartCoroutine (myPlayer.Shoot (towerPistol, towerObj));
			}
		
			if (agress == 2 && Vector3.Distance (tObj.transform.position, transform.position) > 30) {
				agress = 0;
				tObj = null;
			}
			// An exact zero move since the previous step also drops the target; lastPos starts at
			// the origin.
			if (Vector3.Distance (lastPos, transform.position) == 0 || tObj == gameObject) {
				tObj = null;
			}
		} else {
			// MoveGround
			if (agress == 2){
				agress = 0;
			}
			Vector3 np = new Vector3 (0, 0, 0);
			// Points away from tPos and is added to a pull toward the world origin, so a bot
			// without a target stays near the centre.
			Vector3 npp = -((tPos - gameObject.transform.position) / (Vector3.Distance (gameObject.transform.position, tPos) + 10));
			np.x += ((-transform.position.x / (Vector3.Distance (new Vector3 (0,0,0), transform.position) + 10)) + npp.x);
			np.y += ((-transform.position.y / (Vector3.Distance (new Vector3 (0,0,0), transform.position) + 10)) + npp.y);
			rb2.velocity = np * 7;
			FindTarget();
		}
		lastPos = transform.position;
		yield return null;
	}
	
	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag.Equals ("Bullet") && agress != 2) {
			tObj = coll.gameObject.GetComponent<Bullet>().ownedMine;
			agress = 2;
		}
	}
	
	void FindTarget(){
		RaycastHit2D[] hits;
		hits = Physics2D.CircleCastAll (transform.position, 100.0f, transform.up, 30.0f);
		// Random picks may repeat, so not every hit is necessarily tried; an empty cast leaves
		// tObj null until the next step.
		for (int tries = 0; tries < hits.Length && tObj == null; tries++){
			int i = Random.Range(0, hits.Length);
			SetTarget(hits[i].transform.gameObject);
		}
	}
	void SetTarget(GameObject target){
		if (target != gameObject) {
			if (myPlayer.lvl < 28){
				if (target.tag.Equals ("Player") || target.tag.Equals ("ExpPoint")) {
					tObj = target;
				}
			} else {
				if (target.tag.Equals ("Player")) {
					tObj = target;
				}
			}
		}
	}
	
}
