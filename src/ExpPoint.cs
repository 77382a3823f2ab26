/*
 * Represents a destructible experience orb: touching players and bullets lower its health, and a
 * health bar shows the damage. On death it lowers the matching spawner counter and destroys
 * itself. A player entering its trigger becomes tObj, the target its DefendControl guards read and
 * clear.
 */
using UnityEngine;
using System.Collections;

public class ExpPoint : MonoBehaviour {
	
	public float health;
	float maxHealth;
	public Transform HealthBar;
	public int AddExp;
	public int AddHealth;
	SpriteRenderer sr;
	Color baseColor;
	public GameObject tObj;
	// Destroy takes effect only at the end of the frame, after every physics step of that frame,
	// so this makes sure a death is counted once.
	bool dead;
	
	// Use this for initialization
	void Start () {
		sr = GetComponent<SpriteRenderer> ();
		baseColor = sr.color;
		maxHealth = health;
	}
	
	void FixedUpdate () {
		StartCoroutine (CUpdate ());
	}
	
	IEnumerator CUpdate(){
		// Equals health / maxHealth; e.g. 30 of 120 gives 30 / 1.2 / 100 = 0.25.
		float scale = health / (maxHealth / 100) / 100;
		if (maxHealth <= health) {
			if (HealthBar.parent.gameObject.activeSelf){
				HealthBar.parent.gameObject.SetActive(false);
			}
		
		} else {
			if (!HealthBar.parent.gameObject.activeSelf){
				HealthBar.parent.gameObject.SetActive(true);
			}
			HealthBar.localScale = new Vector3 (scale, 1f, 1f);
		
		}

		if (gameObject && health <= 0f && !dead) {
			dead = true;
			// An AddExp of exactly 1000 counts as the rare orb in ObjectsNumberHr; any other value
			// counts as a normal orb.
			if (AddExp == 1000){
				ExpPointsSpawner.ps.ObjectsNumberHr --;
			} else {
				ExpPointsSpawner.ps.ObjectsNumber --;
			}

			Destroy (gameObject);
		}
		yield return null;
	}
	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag.Equals ("Player")) {
			colorchange();
			coll.gameObject.GetComponent<PlayerStats>().colorchange();
			coll.gameObject.GetComponent<PlayerStats>().health -= 2;
			// Contact costs the player 2 health and the orb half the player's BodyDamage.
			health -= coll.gameObject.GetComponent<PlayerStats>().BodyDamage / 2;
		}
	}

	void OnTriggerEnter2D(Collider2D coll){
		GameObject bobj = coll.transform.gameObject;
		if (bobj.tag.Equals ("Player")) {
			tObj = bobj;
		}
	}

	public void colorchange(){
		StartCoroutine (colorOnDamage ());
	}
	
	IEnumerator colorOnDamage(){
		if (sr != null) {
			sr.color = new Color(baseColor.r * 0.8f, baseColor.g * 0.8f, baseColor.b * 0.8f);
		}
		yield return new WaitForSeconds(0.12f);
		if (sr != null) {
			sr.color = baseColor;
		}
	}
}
