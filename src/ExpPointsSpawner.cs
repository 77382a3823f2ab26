/*
 * Keeps experience orbs spawning inside the spawner's rectangle while a local player exists. Each
 * physics step it tops normal orbs up toward MaxObject and spawns a rare orb whenever none is
 * counted. Counters rise here and fall in ExpPoint when an orb dies, and ExpPoint reaches them
 * through the static ps set in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExpPointsSpawner : MonoBehaviour {

	public static ExpPointsSpawner ps;
	public GameObject[] Objectman;
	public List<GameObject> objs;
	int indexSpawn;

	public int ObjectsNumber; public int MaxObject = 10;
	public int ObjectsNumberHr;
	public float TimeSpawn = 3f;
	public string PlayerTag = "Player";

	public bool PlayerEnter = true;
	
	void Start () {
		ps = this;
		// The last prefab is the rare orb, which has its own counter, so it is left out here as in
		// every later pick.
		indexSpawn = Random.Range (0, Objectman.Length - 1);
		objs = new List<GameObject> ();
	}
	
	void FixedUpdate () {
		StartCoroutine (CUpdate ());
	}

	IEnumerator CUpdate () {
		if (PlayerInput.myPlayer != null) {
			if (ObjectsNumber < MaxObject) {
				// Picks a random point inside the spawner's scale around its position; half
				// extents are truncated to integers and the top is excluded, e.g. a scale of 20
				// gives offsets -10 to 9.
				Vector3 spawnPoint = DetectGround (transform.position + new Vector3 (
					Random.Range (-(int)(transform.localScale.x / 2), (int)(transform.localScale.x / 2)), 
					Random.Range ((int)(-transform.localScale.y / 2), (int)(transform.localScale.y / 2)),
					0));
				// A point within 5 units of the player is skipped, and a new one is tried on the
				// next step.
				if (Vector3.Distance(spawnPoint, PlayerInput.thisObj.transform.position) > 5 ){
					spawnPoint.z = spawnPoint.z + 1;
					GameObject g = Instantiate (ps.Objectman [indexSpawn], spawnPoint, Quaternion.identity) as GameObject;
					objs.Add(g);
					ObjectsNumber ++;			
					indexSpawn = Random.Range(0, Objectman.Length - 1);
				}
			}

			if (ObjectsNumberHr == 0) {
				Vector3 spawnPoint = DetectGround (transform.position + new Vector3 (
					Random.Range (-(int)(transform.localScale.x / 2), (int)(transform.localScale.x / 2)), 
					Random.Range ((int)(-transform.localScale.y / 2), (int)(transform.localScale.y / 2)),
					0));
				// The rare orb appears only more than 70 units from the player.
				if (Vector3.Distance(spawnPoint, PlayerInput.thisObj.transform.position) > 70 ){
					spawnPoint.z = spawnPoint.z + 1;
					GameObject g = Instantiate (ps.Objectman [3], spawnPoint, Quaternion.identity) as GameObject;
					objs.Add(g);
					ObjectsNumberHr ++;
				}
			}
		}
		yield return null;
	}

	void OnDrawGizmos() {
	}
	
	Vector3 DetectGround(Vector3 position){
		RaycastHit hit;
		// Casts a 3D ray along negative z for up to 1000 units, and falls back to the input point
		// when nothing is hit.
		if (Physics.Raycast (position, -Vector3.forward, out hit, 1000)) {
			return hit.point;
		}
		return position;
	}	
}
