/*
 * Plays the door's open or close animation and sound in response to powerOn messages from pulses.
 */
using UnityEngine;

public class PoweredDoorScript : MonoBehaviour {

	private bool opened;
	private Animator anim;

	public AudioClip powereddoorclip;

	public void openPoweredDoor ()
	{
		opened = true;
		anim.Play ("openpowereddoor");
		AudioSource.PlayClipAtPoint (powereddoorclip, transform.position);
	}

	public void closePoweredDoor ()
	{
		opened = false;
		anim.Play ("closepowereddoor");
		AudioSource.PlayClipAtPoint (powereddoorclip, transform.position);
	}

	public void powerOn (bool b)
	{
		// An on signal is ignored while the door is open, but an off signal always replays the
		// close animation and sound.
		if (b && !opened) openPoweredDoor(); else if (!b) closePoweredDoor();
	}

	// Use this for initialization
	public void Start () {
		anim = (Animator)GetComponent (typeof(Animator));
		opened = false;
	}
}
