/*
 * Grows a damaging sphere from nothing to scale 15 over one second and drives a light up and back
 * down along the way. While it grows, it damages every non-trigger Enemy collider inside it on
 * each physics step. At full size it drops its collider and stops emitting particles, and Start
 * has already scheduled the object's destruction two seconds after spawn.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class EnergyAreaExplosionScript : MonoBehaviour
{
	private float tparam;

	public virtual void Start()
	{
		tparam = 0;
		UnityEngine.Object.Destroy(gameObject, 2);
	}

	public virtual void OnTriggerStay(Collider other)
	{
		// An enemy that stays inside takes 15 damage per physics step, so total damage grows with
		// how long it overlaps the sphere.
		if (other.gameObject.tag == "Enemy" && !other.isTrigger)
		{
			((EnemyStatsScript)other.gameObject.GetComponent(typeof(EnemyStatsScript))).doDamage(15);
		}
	}

	public virtual void Update()
	{
		tparam += Time.deltaTime;
		Vector3 localScale = transform.localScale;
		// Mathf.Lerp clamps tparam to 1, so each axis reaches 15 after one second; at tparam 0.5
		// the scale is 7.5.
		localScale.x = Mathf.Lerp(0, 15, tparam);
		transform.localScale = localScale;
		localScale = transform.localScale;
		localScale.y = Mathf.Lerp(0, 15, tparam);
		transform.localScale = localScale;
		localScale = transform.localScale;
		localScale.z = Mathf.Lerp(0, 15, tparam);
		transform.localScale = localScale;
		((Light)GetComponent(typeof(Light))).intensity = Mathf.Lerp(0, 8, tparam);
		// Once the scale passes 7 (tparam above about 0.47), intensity is overwritten with a fade
		// from 8, e.g. 4 at tparam 0.5 and 0 at 1.
		if (!(transform.localScale.x <= 7))
		{
			((Light)GetComponent(typeof(Light))).intensity = Mathf.Lerp(8, 0, tparam);
		}
		// From tparam 1 onward, removing the trigger collider ends the OnTriggerStay damage, and
		// stopped particles finish before the two-second Destroy.
		if (!(transform.localScale.x < 15))
		{
			UnityEngine.Object.Destroy((SphereCollider)GetComponent(typeof(SphereCollider)));
			((ParticleSystem)GetComponent(typeof(ParticleSystem))).Stop();
		}
	}

	public virtual void Main()
	{
	}
}
