/*
 * Burning patch that damages overlapping enemies and the player on every physics step. Awake
 * schedules the NavMesh obstacle to switch on after 2 s and the fire to go out after FIRE_TIME,
 * and starts its audio after a random delay. The fire also goes out early when a collider whose
 * tag contains nitrogen overlaps it, unless canBeExtinguished is false. extinguishFire disables
 * the obstacle and collider, stops the particles and destroys the object 5 s later.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public partial class FireScript : MonoBehaviour
{
	public int FIRE_DAMAGE;

	public float FIRE_TIME;

	public bool canBeExtinguished;

	private AudioSource audios;

	public FireScript()
	{
		FIRE_DAMAGE = 5;
		// A FIRE_TIME of zero or less skips the timer in Awake, so the fire burns until something
		// extinguishes it.
		FIRE_TIME = 30;
		canBeExtinguished = true;
	}

	public virtual void extinguishFire()
	{
		disableNavMeshObstacle();
		((SphereCollider)GetComponent(typeof(SphereCollider))).enabled = false;
		((ParticleSystem)GetComponentInChildren(typeof(ParticleSystem))).Stop();
		UnityEngine.Object.Destroy(gameObject, 5f);
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (other.tag.Contains("nitrogen") && canBeExtinguished)
		{
			extinguishFire();
		}
		// Contains also matches EnemyTurret tags; only non-trigger colliders are hurt, while the
		// Player case below has no such check.
		if (other.tag.Contains("Enemy") && !other.isTrigger)
		{
			// Damage is per physics step, so at Unity's default 0.02 s step it comes to 250 per
			// second.
			other.gameObject.SendMessage("doDamage", FIRE_DAMAGE, SendMessageOptions.DontRequireReceiver);
		}
		if (other.tag.Equals("Player"))
		{
			other.gameObject.SendMessage("doDamage", FIRE_DAMAGE, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void disableNavMeshObstacle()
	{
		((NavMeshObstacle)GetComponent(typeof(NavMeshObstacle))).enabled = false;
	}

	public virtual void enableNavMeshObstacle()
	{
		((NavMeshObstacle)GetComponent(typeof(NavMeshObstacle))).enabled = true;
	}

	public virtual void invokeExtinguishFire(float t)
	{
		// CancelInvoke clears every pending Invoke on this component, including Awake's timers, so
		// the new time fully replaces the old one.
		CancelInvoke();
		disableNavMeshObstacle();
		Invoke("extinguishFire", t);
	}

	public virtual void Awake()
	{
		Invoke("enableNavMeshObstacle", 2);
		if (!(FIRE_TIME <= 0))
		{
			Invoke("extinguishFire", FIRE_TIME);
		}
		audios = (AudioSource)GetComponent(typeof(AudioSource));
		// The float Random.Range includes both ends, so playback starts 0 to 2 s in, staggering
		// the sound of fires spawned together.
		audios.PlayDelayed(UnityEngine.Random.Range(0, 2f));
	}

	public virtual void Main()
	{
	}
}
