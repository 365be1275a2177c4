/*
 * Short-lived damage trigger spawned by grenades and barrels, which set its damage and optionally
 * its radius right after Instantiate. It destroys itself one second after Start. Each collider
 * entering it is checked against turrets, non-trigger enemies, the player and explosive barrels.
 * Each match receives a doDamage message, or an Explode message for barrels.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class ExplosionScript : MonoBehaviour
{
	private bool activated;

	private int damage;

	public bool candamageplayer;

	public virtual void setDamage(int d)
	{
		damage = d;
	}

	public virtual void setExplosionRadius(float r)
	{
		((SphereCollider)GetComponent(typeof(SphereCollider))).radius = r;
	}

	public virtual void setCanDamagePlayer(bool b)
	{
		candamageplayer = b;
	}

	public virtual void Start()
	{
		UnityEngine.Object.Destroy(gameObject, 1);
	}

	public virtual void OnTriggerEnter(Collider obj)
	{
		// Unlike the Enemy case, any EnemyTurret collider counts, trigger or not.
		if (obj.tag == "EnemyTurret")
		{
			obj.gameObject.SendMessage("doDamage", damage, SendMessageOptions.DontRequireReceiver);
			activated = true;
		}
		if (obj.tag == "Enemy" && !obj.isTrigger)
		{
			obj.gameObject.SendMessage("doDamage", damage, SendMessageOptions.DontRequireReceiver);
			activated = true;
		}
		if (candamageplayer && obj.tag == "Player")
		{
			// Integer division gives the player a quarter of the damage rounded down, e.g. 200
			// becomes 50 and 5 becomes 1.
			obj.gameObject.SendMessage("doDamage", (damage / 4), SendMessageOptions.DontRequireReceiver);
			activated = true;
		}
		if (obj.name.Contains("ExplosiveBarrel"))
		{
			// Without DontRequireReceiver, SendMessage makes Unity log an error if the named
			// object has no Explode method.
			obj.gameObject.SendMessage("Explode");
			activated = true;
		}
	}

	public virtual void Main()
	{
	}
}
