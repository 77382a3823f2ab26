/*
 * Carries a shooter's damage to whatever it hits, and destroys itself after one second or on
 * hitting a player, an orb or a defender.
 */
using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour {

	public GameObject ownedMine;
	int damage;

	public void setBullet(GameObject ownedMine, int damage) {
		this.ownedMine = ownedMine;
		this.damage = damage;
		// Keeps the bullet from colliding with the shooter's own circle collider.
		Physics2D.IgnoreCollision (GetComponent<CircleCollider2D> (), ownedMine.GetComponent<CircleCollider2D> ());
		StartCoroutine (timerBullet ());
	}

	void OnCollisionEnter2D(Collision2D coll) {
		StartCoroutine (COnCollisionEnter2D (coll));
	}
	IEnumerator COnCollisionEnter2D(Collision2D coll){
		if (coll.transform.tag == "Player") {
			PlayerStats ps = coll.transform.gameObject.GetComponent<PlayerStats>();
			// A hit that brings health to 0 or below gives the owner half the victim's exp and a
			// kill; e.g. health 10 and damage 10 counts, health 11 does not.
			if (ps.health - damage <= 0 && ownedMine != null && coll != null){
				ownedMine.GetComponent<PlayerStats>().exp += ps.exp / 2;
				ownedMine.GetComponent<PlayerStats>().kils++;
			}
			ps.colorchange();
			ps.health -= damage;
			if (gameObject){
				Destroy(gameObject);
			}

		} else if (coll.transform.gameObject.tag == "ExpPoint") {
			ExpPoint ep = coll.transform.gameObject.GetComponent<ExpPoint>();
			if (ep.health - damage <= 0 && ownedMine){
				ownedMine.GetComponent<PlayerStats>().exp += ep.AddExp;
			}
			ep.health -= damage;
			ep.colorchange();
			if (gameObject){
				Destroy(gameObject);
			}

		} else if (coll.transform.gameObject.tag == "Defender") 
		{
			if (coll.transform.gameObject) {
				// One bullet removes a defender, whatever the damage.
				Destroy (coll.transform.gameObject);
			}
			if (gameObject) {
				Destroy (gameObject);
			}

		}
		yield return null;
	}
	
	IEnumerator timerBullet(){

			yield return new WaitForSeconds (1f);
		if (gameObject != null) {
			Destroy (gameObject);
		}
		yield return null;
	}
}
