/*
 * Faces target at start, then orbits it about the vertical axis at rotateSpeed degrees per second.
 */
using UnityEngine;

public class Moving : MonoBehaviour {
	public GameObject target;
	public float rotateSpeed = 3.0f;
	
	void Start () {
		
		transform.LookAt (target.transform);
		
		
	}
	
	void Update () {

        transform.RotateAround(target.transform.position, -Vector3.up, Time.deltaTime * rotateSpeed);
	}
}
