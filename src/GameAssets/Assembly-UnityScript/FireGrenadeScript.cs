/*
 * Thrown fire grenade that goes off after a 1.6 s fuse or on first contact with a non-trigger
 * Enemy or EnemyTurret collider. spawnExplosion creates the explosion prefab with the stored
 * damage. It then scatters 4 to 9 flames, each set to go out after 7 s, and finally calls
 * Destruction. Destruction cancels pending invokes, disables the collider, hides the mesh and
 * removes lights. It plays the sound and particles, then destroys the grenade and the particle
 * object after the particle duration. Start sets damage to 100, replacing any earlier setDamage
 * value.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class FireGrenadeScript : MonoBehaviour
{
	private float damage;

	public AudioClip destructionsound;

	public AudioClip spawnsound;

	public ParticleSystem destructionPS;

	public Transform explosion;

	public Transform fire;

	private int MAX_FIRE_EMISSION;

	private int MIN_FIRE_EMISSION;

	private float EXTINGUISH_FIRE_TIME;

	public FireGrenadeScript()
	{
		MAX_FIRE_EMISSION = 10;
		MIN_FIRE_EMISSION = 4;
		EXTINGUISH_FIRE_TIME = 7f;
	}

	public virtual void Destruction()
	{
		// Cancelling the fuse stops a grenade that already exploded on contact from calling
		// spawnExplosion a second time.
		CancelInvoke();
		((Collider)GetComponent(typeof(Collider))).enabled = false;
		// Disabling the collider first matters because the grenade now lingers for the whole
		// particle duration and could otherwise trigger again.
		UnityEngine.Object.Destroy(transform.gameObject, destructionPS.duration);
		if (transform.childCount != 0)
		{
			transform.GetChild(0).transform.parent = null;
		}
		((MeshRenderer)GetComponent(typeof(MeshRenderer))).enabled = false;
		var components = GetComponentsInChildren(typeof(Light));
		foreach (Component component in components)
		{
			UnityEngine.Object.Destroy(component);
		}
		AudioSource.PlayClipAtPoint(destructionsound, transform.position);
		destructionPS.Play();
		UnityEngine.Object.Destroy(destructionPS.gameObject, destructionPS.duration);
	}

	private void makeFlames()
	{
		// The integer Random.Range excludes its maximum, giving 4 to 9 flames.
		int n = UnityEngine.Random.Range(MIN_FIRE_EMISSION, MAX_FIRE_EMISSION);
		for (int i = 0; i < n; i++)
		{
			var flame = (Transform)UnityEngine.Object.Instantiate(fire, transform.position + new Vector3(UnityEngine.Random.Range(-1.2f, 1.2f), 0, UnityEngine.Random.Range(-1.2f, 1.2f)), Quaternion.identity);
			((FireScript)flame.GetComponent(typeof(FireScript))).invokeExtinguishFire(EXTINGUISH_FIRE_TIME);
		}
	}

	public virtual void spawnExplosion()
	{
		// The local variable shadows the component's transform property, which is why
		// this.transform is needed for the position.
		var transform = (Transform)UnityEngine.Object.Instantiate(explosion, this.transform.position, Quaternion.identity);
		((ExplosionScript)transform.GetComponent(typeof(ExplosionScript))).setDamage((int)damage);
		makeFlames();
		Destruction();
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Enemy" && !other.isTrigger)
		{
			spawnExplosion();
		}
		else if (other.gameObject.tag == "EnemyTurret" && !other.isTrigger)
		{
			spawnExplosion();
		}
	}

	public virtual void setDirection(Vector3 v)
	{
		// Launch speed is half the energy grenade's: (1, 0, 0) becomes (3, 6, 0).
		v *= 3;
		v.y = 6;
		((Rigidbody)GetComponent(typeof(Rigidbody))).velocity = v;
	}

	public virtual void setDamage(float d)
	{
		damage = d;
	}

	public virtual void Start()
	{
		destructionPS.Stop();
		AudioSource.PlayClipAtPoint(spawnsound, transform.position);
		damage = 100;
		Invoke("spawnExplosion", 1.6f);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
