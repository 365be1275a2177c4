/*
 * Electric hazard that deals 3 damage to the Player on every physics step it stays in the trigger.
 * A collision from the Player switches the hazard on or off. Switching is then ignored for one
 * second, and the trigger, effects and light change only when the object's root is not tagged
 * Enemy.
 */
using UnityEngine;
[System.Serializable]
public class ElectricityScript : MonoBehaviour {
	private int ELECTRICITY_DAMAGE = 3;
	private bool powered = true;
	private float LOCKTIME = 1.0f;
	private bool locked = false;
    public BoxCollider trigger;
	public ParticleSystem ps;
	public AudioSource audios;
	public Material greencolor;
	public Material redcolor;
	public Transform button;
	public Light l;
	
	void unlock () {
		locked = false;
	}

	private void powerOn (bool b) {
		// Under an Enemy-tagged root nothing here runs: powered still flips, but the trigger,
		// effects and lock stay as they are.
		if (!transform.root.tag.Equals("Enemy")) {
            locked = true;
            Invoke("unlock",LOCKTIME);
		    trigger.enabled = b;
		    if (b) {
			    ps.Play();
			    ((MeshRenderer)button.GetComponent(typeof(MeshRenderer))).material = greencolor;
			    audios.Play();
			    l.enabled = true;
		    } else {
			    ps.Stop();
			    ((MeshRenderer)button.GetComponent(typeof(MeshRenderer))).material = redcolor;
			    audios.Stop();
			    l.enabled = false;
		    }
	    }
	}
	
	void OnTriggerStay (Collider other) {
		if (other.tag.Equals("Player"))
			other.SendMessage("doDamage", ELECTRICITY_DAMAGE, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnCollisionEnter (Collision other) {
		// locked debounces repeated collisions from a single touch.
		if (other.transform.tag.Equals("Player") && !locked) {
			powered = !powered;
			powerOn(powered);
		}
	}
	
	void Start () {
		if (button)
			((MeshRenderer)button.GetComponent(typeof(MeshRenderer))).material = greencolor;
	}
}
