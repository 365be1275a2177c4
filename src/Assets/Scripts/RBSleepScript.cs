/*
 * Puts this object's Rigidbody to sleep at start so it stays still until disturbed.
 */
using UnityEngine;

public class RBSleepScript : MonoBehaviour {
	public void Start () {
		((Rigidbody)GetComponent (typeof(Rigidbody))).Sleep ();
	}
}
