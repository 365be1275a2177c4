/*
 * A moving power signal that follows the node path given by setNodes and destroys itself after the
 * last node. It passes its powered flag to anything it touches through a powerOn message.
 */
using UnityEngine;

public class PulseScript : MonoBehaviour {

	public bool powered;
	public float PULSE_SPEED, CHANGE_NODE_DISTANCE;
	private Transform[] nodes;
	private int currentNode;

	public PulseScript ()
	{
		PULSE_SPEED = 5;
		CHANGE_NODE_DISTANCE = 0.05f;
	}

	public void OnTriggerEnter (Collider other)
	{
		// DontRequireReceiver lets the pulse pass objects that have no powerOn method.
		other.SendMessage("powerOn", powered, SendMessageOptions.DontRequireReceiver);
	}

	public void setNodes (Transform[] n)
	{
		nodes = n;
	}

	public void setPowerOn (bool b)
	{
		powered = b;
	}
	
	public void Update () {
		if ((nodes.Length) > 0)
		{
			if (currentNode < nodes.Length)
			{
				transform.position = Vector3.Slerp (transform.position, nodes[currentNode].position, Time.deltaTime * PULSE_SPEED);
				if ((nodes[currentNode].position - transform.position).magnitude <= CHANGE_NODE_DISTANCE) currentNode += 1;
			} else Destroy (gameObject);
		}
	}
}
