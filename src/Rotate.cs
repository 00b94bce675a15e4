/*
 * Spins this object in place about the vertical axis, 30 degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    float rotateSpeed = 30.0f;

	void Start () {
	
	}
	
	void Update () {
        transform.RotateAround(transform.position, -Vector3.up, Time.deltaTime * rotateSpeed);
	}
}
