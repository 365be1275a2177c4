/*
 * Barrel that explodes exactly once, either when it is hit by something named like a bullet or
 * explosion or when Explode is called directly. ExplosionScript sends that call to barrels it
 * touches, which lets barrels chain. Explode spawns an explosion prefab set to 200 damage and
 * radius 1.5. It also detaches and plays the barrel's particle system, plays a sound, scatters 5
 * to 9 fire objects and destroys the barrel.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public partial class ExplosionBarrelScript : MonoBehaviour
{
	public ParticleSystem explosionPS;

	public AudioClip explosionclip;

	public Transform fire;

	public Transform explosion;

	private int MAX_FIRE_EMISSION;

	private int MIN_FIRE_EMISSION;

	private int EXPLOSION_DAMAGE;

	private float EXPLOSION_RADIUS;

	public ExplosionBarrelScript()
	{
		MAX_FIRE_EMISSION = 10;
		MIN_FIRE_EMISSION = 5;
		EXPLOSION_DAMAGE = 200;
		EXPLOSION_RADIUS = 1.5f;
	}

	public virtual void OnCollisionEnter(Collision other)
	{
		// Substring matching means instantiated names such as a Bullet clone still count.
		if (other.transform.name.Contains("Bullet") || other.transform.name.Contains("Explosion"))
		{
			Explode();
		}
	}

	private bool exploded;

	public virtual void Explode()
	{
		// Destroy only takes effect at the end of the frame, so without this flag a second
		// collision or Explode message in the same frame would spawn a second explosion and more
		// fire.
		if (exploded)
		{
			return;
		}
		exploded = true;
		var t = (Transform)UnityEngine.Object.Instantiate(explosion, transform.position, Quaternion.identity);
		((ExplosionScript)t.GetComponent(typeof(ExplosionScript))).setDamage(EXPLOSION_DAMAGE);
		((ExplosionScript)t.GetComponent(typeof(ExplosionScript))).setExplosionRadius(EXPLOSION_RADIUS);
		// Unparenting lets the particles outlive the barrel's Destroy; they are removed after one
		// full duration instead.
		explosionPS.transform.parent = null;
		explosionPS.Play();
		UnityEngine.Object.Destroy(explosionPS.gameObject, explosionPS.duration);
		AudioSource.PlayClipAtPoint(explosionclip, transform.position);
		// The integer overload of Random.Range excludes the maximum, so n is 5 to 9.
		int n = UnityEngine.Random.Range(MIN_FIRE_EMISSION, MAX_FIRE_EMISSION);
		for (int i = 0; i < n; i++)
		{
			// Fires land within ±1.2 on x and z at the barrel's own height.
			UnityEngine.Object.Instantiate(fire, transform.position + new Vector3(UnityEngine.Random.Range(-1.2f, 1.2f), 0, UnityEngine.Random.Range(-1.2f, 1.2f)), Quaternion.identity);
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
