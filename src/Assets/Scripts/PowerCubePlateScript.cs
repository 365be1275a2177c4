/*
 * A plate that sends power pulses along a wire. Start collects the plate's own "Node" child, then
 * the "Node" of each wiresystem child in child order, as the pulse path. While a power cube stays
 * on the plate, an on-pulse is spawned every PULSE_TIME after PULSE_DELAY. When the cube leaves,
 * the repeat stops and one off-pulse follows unless a cube returns first.
 */
using UnityEngine;
using System.Collections;

public class PowerCubePlateScript : MonoBehaviour {

	public AudioClip powerOnClip, powerOffClip;

	public Transform wiresystem;
	public Transform[] nodes;
	public Transform pulse;
	public float PULSE_TIME, PULSE_DELAY;
	private bool powered;

	public PowerCubePlateScript ()
	{
		PULSE_TIME = 0.5f;
	}

	private IEnumerator sendPowerOFF ()
	{
		Transform clone;
		clone = null;
		// Cancels every pending Invoke on this script, which stops the repeating on-pulses.
		CancelInvoke ();
		yield return new WaitForSeconds (PULSE_TIME);
		// A cube that arrived during the wait has powered the plate again, so the off-pulse is
		// skipped.
		if (powered) yield break;
		clone = (Transform)Instantiate (pulse, transform.position, pulse.rotation);
		((PulseScript)clone.GetComponent (typeof(PulseScript))).setNodes (nodes);
		((PulseScript)clone.GetComponent (typeof(PulseScript))).setPowerOn (false);
	}

	private void sendPowerON ()
	{
		Transform clone;
		clone = null;
		clone = (Transform)Instantiate (pulse, transform.position, pulse.rotation);
		((PulseScript)clone.GetComponent (typeof(PulseScript))).setNodes (nodes);
		((PulseScript)clone.GetComponent (typeof(PulseScript))).setPowerOn (true);
	}
	
	public void OnTriggerEnter (Collider other)
	{
		if (other.tag.Contains ("Powercube") && !powered)
		{
			powered = true;
			AudioSource.PlayClipAtPoint (powerOnClip, transform.position);
			InvokeRepeating ("sendPowerON", PULSE_DELAY, PULSE_TIME);
		}
	}

	public void OnTriggerExit (Collider other)
	{
		if (other.tag.Contains ("Powercube") && powered)
		{
			powered = false;
			AudioSource.PlayClipAtPoint (powerOffClip, transform.position);
			StartCoroutine(sendPowerOFF());
		}
	}

	public void Start ()
	{
		int i;
		i = new int ();
		int num_nodes;
		num_nodes = new int ();
		// Without a wire system the path holds only the plate's own node.
		if (wiresystem) num_nodes = wiresystem.GetChildCount () + 1; else num_nodes = 1;
		nodes = new Transform[num_nodes];
		nodes[0] = transform.FindChild ("Node");
		i = 1;
		while (i < num_nodes) {
			nodes[i] = wiresystem.GetChild (i - 1).FindChild ("Node");
			i++;
		}
	}
}
