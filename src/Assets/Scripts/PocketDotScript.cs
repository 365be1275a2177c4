/*
 * A collectible worth pocketdotvalue dots: touching the player adds them once and destroys the
 * pickup. From half a second after spawning, the player's flashlight beam pulls it toward the
 * object named "Player".
 */
using UnityEngine;

public class PocketDotScript : MonoBehaviour {

	private bool alreadytaken;
	public AudioClip pocketdotclip;

	private float POCKETDOT_ATTRACT_SPEED = 200f;
	/// <summary>
	/// Starts locked; the toggle that Start invokes clears it after 0.5 s.
	/// </summary>
	private bool locked = true;

	public int pocketdotvalue;

	// Use this for initialization
	public void Start () {
		alreadytaken = false;
		Invoke ("toggleLocked", 0.5f);
	}

	private void toggleLocked ()
	{
		locked = !locked;
	}

	public void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag.Equals ("Player") && !alreadytaken) {
			// Set before the deferred Destroy, so a second trigger in the same frame cannot pay
			// out twice.
			alreadytaken = true;
			((PlayerStatsScript)other.GetComponent(typeof(PlayerStatsScript))).addPocketDots ((uint)(pocketdotvalue));
			AudioSource.PlayClipAtPoint (pocketdotclip, transform.position);
			Destroy (gameObject);
		}
	}

	public void OnTriggerStay (Collider other)
	{
		if (other.gameObject.tag.Equals ("PlayerFlashLight") && !locked)
		{
			Vector3 vectora;
			vectora = new Vector3 ();
			vectora = GameObject.Find ("Player").transform.position - transform.position;
			vectora = Vector3.Normalize (vectora);
			// The velocity magnitude is 200 × deltaTime, about 3.3 units per second at 60 fps.
			vectora *= POCKETDOT_ATTRACT_SPEED * Time.deltaTime;

			((Rigidbody)GetComponent (typeof(Rigidbody))).velocity = vectora;
		}
	}
}
