/*
 * Keeps all child objects inactive until a Player or PlayerAlly tagged collider is inside the
 * trigger, and deactivates them again when the last one leaves. An entry is added on each enter
 * and removed on each exit, so the children stay active until every registered object has left.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class AIObstacleEnablerScript : MonoBehaviour {
	public ArrayList _registeredPlayers;
	private int i;

	void disableChildren () {
		for (i = 0; i < transform.GetChildCount(); i++)
			transform.GetChild(i).gameObject.active = false;
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.tag.Equals("Player") || other.tag.Equals("PlayerAlly")) {
			_registeredPlayers.Add(other.gameObject);
			for (i = 0; i < transform.GetChildCount(); i++)
				transform.GetChild(i).gameObject.active = true;
		}
	}
	
	void OnTriggerExit (Collider other) {
		if (other.tag.Equals("Player") || other.tag.Equals("PlayerAlly")) {
			_registeredPlayers.Remove(other.gameObject);
			if (_registeredPlayers.Count == 0)
				disableChildren();
		}
	}
	
	void Start () {
		_registeredPlayers = new ArrayList();
		for (i = 0; i < transform.GetChildCount(); i++)
			transform.GetChild(i).gameObject.active = false;
	}
}
