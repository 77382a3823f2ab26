/*
 * Drives the local player each physics step: refills the shot cooldown, aims the turret from the
 * look axes, sets velocity from the move axes, fires on Space when the cooldown is full, and eases
 * the main camera toward the player. Start publishes this object and its PlayerStats through
 * static fields that PlayerSpawner reads.
 */
using UnityEngine;
using System.Collections;
using ControlFreak2;

public class PlayerInput : MonoBehaviour {
	public static GameObject thisObj;

	public bool control;
	ExpPointsSpawner expSpawner;

	public Transform towerObj;
	public Transform towerPistol;

	public float MoveSpeed;
	public static PlayerStats myPlayer;
	Rigidbody2D rb2;

	void Start(){
		expSpawner = GameObject.Find("ExpPointerSpawner").GetComponent<ExpPointsSpawner>();
		thisObj = gameObject;
		myPlayer = gameObject.GetComponent<PlayerStats>();
		// Starting at the full value lets the first shot fire at once.
		myPlayer.ShootCurrentSpeed = myPlayer.ShootSpeed;
		control = true;
		rb2 = GetComponent<Rigidbody2D>();
	}
	void FixedUpdate () {
		StartCoroutine(CUpdate());
	}
	IEnumerator CUpdate(){

		if(gameObject.GetComponent<PlayerStats>().ShootCurrentSpeed < gameObject.GetComponent<PlayerStats>().ShootSpeed){
			// With a 0.02 s step this gains 2 per step, so a ShootSpeed of 30 is refilled 15 steps
			// after a shot.
			gameObject.GetComponent<PlayerStats>().ShootCurrentSpeed += Time.deltaTime*100;
		}

		if(control){
			Vector3 mousePos = new Vector3(-CF2Input.GetAxis("Mouse X"), -CF2Input.GetAxis("Mouse Y"), 0);
			float angle = Mathf.Atan2(mousePos.y, mousePos.x) * Mathf.Rad2Deg;
			towerObj.rotation = Quaternion.Euler (new Vector3 (0f, 0f, -angle + 90));

			// Horizontal is scaled by Vector3.left, so a positive axis moves left.
			Vector3 np = (Vector3.left*CF2Input.GetAxis ("Horizontal") + Vector3.up* CF2Input.GetAxis ("Vertical"))*MoveSpeed*Time.deltaTime;
			rb2.velocity = np*50;

			if (CF2Input.GetKey(KeyCode.Space) && myPlayer.ShootCurrentSpeed >= myPlayer.ShootSpeed) {
				myPlayer.ShootCurrentSpeed = 0;
				StartCoroutine(myPlayer.Shoot(towerPistol, towerObj));
			}
			
			StartCoroutine(cameraControl());
		}
		yield return null;
	}
	IEnumerator cameraControl(){
		Camera.main.transform.position = Vector3.Slerp(Camera.main.transform.position, new Vector3(transform.position.x,  transform.position.y,  transform.position.z + 25), Time.deltaTime*10);
		yield return null;
	}
}
