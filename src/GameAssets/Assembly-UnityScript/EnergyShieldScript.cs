/*
 * Shield that sticks to the Player at height 0.5 and destroys itself once its age passes TTL,
 * which Start sets to 10 s. Each collision cuts 0.1 s off the remaining life, makes the particles
 * fully opaque, and bursts the CoreEmitter child from 20 to 200 per second for 0.2 s.
 * restartEmission then restores the low rate, and leaving the collision returns the alpha to 0.5.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class EnergyShieldScript : MonoBehaviour
{
	private Transform player;

	private float tparam;

	public float TTL;

	private float emissionrate_min;

	private float emissionrate_max;

	public virtual void setTTL(float t)
	{
		TTL = t;
	}

	public virtual void restartEmission()
	{
		((ParticleSystem)transform.FindChild("CoreEmitter").GetComponent(typeof(ParticleSystem))).emissionRate = emissionrate_min;
	}

	public virtual void OnCollisionEnter(Collision other)
	{
		((ParticleSystem)GetComponent(typeof(ParticleSystem))).startColor = new Color(1f, 1f, 1f, 1f);
		// Hits shorten life cumulatively; twenty collisions remove 2 s.
		TTL -= 0.1f;
		((ParticleSystem)transform.FindChild("CoreEmitter").GetComponent(typeof(ParticleSystem))).emissionRate = emissionrate_max;
		// Each hit schedules its own restore, so with overlapping hits the rate falls back 0.2 s
		// after the earliest one.
		Invoke("restartEmission", 0.2f);
	}

	public virtual void OnCollisionExit(Collision other)
	{
		((ParticleSystem)GetComponent(typeof(ParticleSystem))).startColor = new Color(1f, 1f, 1f, 0.5f);
	}

	public virtual void Start()
	{
		emissionrate_min = 20f;
		emissionrate_max = 200f;
		// Because TTL is reset here, setTTL only sticks if it is called after Start.
		TTL = 10f;
		tparam = 0;
		// A GameObject named Player must exist when Start runs, or .transform is read from a null
		// result.
		player = GameObject.Find("Player").transform;
	}

	public virtual void Update()
	{
		if (!player.Equals(null))
		{
			// The shield follows the player on x and z, while y is pinned to 0.5 every frame.
			transform.position = player.transform.position;
			Vector3 position = transform.position;
			position.y = 0.5f;
			transform.position = position;
		}
		tparam += Time.deltaTime;
		// Destruction happens on the first frame where the accumulated time is strictly greater
		// than TTL.
		if (!(tparam <= TTL))
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
