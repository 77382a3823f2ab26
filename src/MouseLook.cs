/*
 * Does nothing: both Start and Update are empty.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour {
	void Start () {
	}
	void Update () {
	}
}
