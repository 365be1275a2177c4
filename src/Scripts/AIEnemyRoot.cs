/*
 * Melee enemy behaviour driven by trigger contacts with the Player-tagged object. Entering sets
 * the attack animation flag, staying turns the enemy toward the player, and leaving clears the
 * flag. setCanDamagePlayer switches which collider is live, so doDamage is sent only while the
 * damage collider is armed.
 */
using UnityEngine;
[System.Serializable]
public class AIEnemyRoot : MonoBehaviour {
	public Animator anim;
	public SphereCollider radar;		
	public BoxCollider damagedealer;
	public int damage;
	private bool candamageplayer;
	
	public void setCanDamagePlayer (int b) {
		// Any value other than 1 disarms. The radar and the damage collider are always toggled
		// opposite to each other.
		if (b == 1)	
			candamageplayer = true;
		else 
			candamageplayer = false;
		if (candamageplayer) {
			radar.enabled = false;
			damagedealer.enabled = true;		
		} else {
			radar.enabled = true;
			damagedealer.enabled = false;
		}
    }
	
	void OnTriggerEnter (Collider other) {
		if (other.tag.Equals("Player")) {
			anim.SetBool("isAttacking",true);
			if (candamageplayer)
				other.SendMessage("doDamage", damage, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnTriggerStay (Collider other) {
		if (other.tag.Equals("Player"))
			transform.LookAt(other.transform);
	}
	
	void OnTriggerExit (Collider other) {
		if (other.tag.Equals("Player"))
			anim.SetBool("isAttacking",false);
	}
	
	void Start () {
		candamageplayer = false;
	}
}
