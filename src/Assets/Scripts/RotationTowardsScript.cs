/*
 * Orbits around center's position about the world up axis at speed degrees per second, and
 * destroys itself once center is gone.
 */
using UnityEngine;

public class RotationTowardsScript : MonoBehaviour {

	public Transform center;
	public float speed;

	public void setCenter (Transform t)
	{
		center = t;
	}
	
	public void Update () {
		if (center)
		transform.RotateAround (center.position, Vector3.up, speed * Time.deltaTime);
		else Destroy (gameObject);
	}
}
