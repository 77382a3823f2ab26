/*
 * Moves a guard that is a child of an experience orb: it rushes the orb's tObj, returns to the orb
 * when there is no target, and costs any player it touches 5 health.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DefendControl : MonoBehaviour {

	Transform ParentTr;
	ExpPoint ep;
	Rigidbody2D rb2;

	void Start () {
		rb2 = GetComponent<Rigidbody2D> ();
		ParentTr = transform.parent;
		ep = ParentTr.GetComponent<ExpPoint>();
	}
	
	void FixedUpdate () {
		StartCoroutine (CUpdate ());
	}
	Vector3 lastPos;	
	IEnumerator CUpdate(){
		if (ep.tObj != null) {
			Vector3 np = ((ep.tObj.transform.position - transform.position) / (Vector3.Distance (transform.position, ep.tObj.transform.position) + 2));
			rb2.velocity = np * 21;
			// Clearing the orb's shared tObj past 20 units from the orb sends this guard, and any
			// other guard reading it, back home.
			if (Vector3.Distance (ParentTr.position, transform.position) > 20) {
				ep.tObj = null;
			} 
		} else {
			Vector3 np = ((ParentTr.position - transform.position) / (Vector3.Distance (transform.position, ParentTr.position) + 5));
			rb2.velocity = np * 25;
		}
				lastPos = transform.position;
			yield return null;
	}
	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag.Equals ("Player")) {
			coll.gameObject.GetComponent<PlayerStats>().colorchange();
			coll.gameObject.GetComponent<PlayerStats>().health -= 5;
		}
	}
}
