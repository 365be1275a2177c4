/*
 * Teleports any non-trigger collider whose tag contains "Player" or "Enemy" to the destination
 * portal's x and z, leaving its height unchanged. A sound and a particle burst play at the
 * destination.
 */
using UnityEngine;

public class PortalScript : MonoBehaviour {

	public Transform destinationportal;
	public ParticleSystem destinationPS;
	public AudioClip teleportclip;

	/// <summary>
	/// Moves the destination portal to the given integer x and z while keeping its height.
	/// </summary>
	public void setDestinationPosition (int posx, int posz)
	{
		Vector3 destination = destinationportal.transform.position;
		destination.x = posx;
		destinationportal.transform.position = destination;
		destination = destinationportal.transform.position;
		destination.z = posz;
		destinationportal.transform.position = destination;
	}

	public void OnTriggerEnter (Collider other)
	{
		if ((other.tag.Contains ("Player") || other.tag.Contains ("Enemy")) && !other.isTrigger) {
			AudioSource.PlayClipAtPoint (teleportclip, destinationportal.position);
			Vector3 target = other.transform.position;
			target.x = destinationportal.position.x;
			other.transform.position = target;
			target = other.transform.position;
			target.z = destinationportal.position.z;
			other.transform.position = target;
			destinationPS.Play ();
		}
	}

	public void Start () {}
	public void Update () {}
}
