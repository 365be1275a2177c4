/*
 * Thrown grenade that explodes after a five-second fuse or on first touching a non-trigger Enemy
 * or EnemyTurret collider. spawnExplosion creates the explosion prefab and hands it the stored
 * damage, then calls Destruction. Destruction hides the mesh, detaches the first child, strips
 * child lights, plays the sound and particles, and destroys the grenade 0.1 s later. The thrower
 * sets the launch velocity with setDirection. Start assigns damage 100, replacing any value set
 * through setDamage before Start ran.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class EnergyGrenadeScript : MonoBehaviour
{
	private float damage;

	public AudioClip destructionsound;

	public AudioClip spawnsound;

	public ParticleSystem destructionPS;

	public Transform explosion;

	public virtual void Destruction()
	{
		UnityEngine.Object.Destroy(transform.gameObject, 0.1f);
		// Unparenting the first child keeps it alive after the grenade itself is destroyed.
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
	}

	public virtual void spawnExplosion()
	{
		var explosionTransform = (Transform)UnityEngine.Object.Instantiate(explosion, this.transform.position, Quaternion.identity);
		((ExplosionScript)explosionTransform.GetComponent(typeof(ExplosionScript))).setDamage((int)damage);
		Destruction();
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Requiring a non-trigger collider keeps enemies' trigger volumes from setting the grenade
		// off early.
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
		// The horizontal direction is scaled by 6 and the vertical speed is forced to 6, so (1, 0,
		// 0) launches at (6, 6, 0).
		v *= 6;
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
		Invoke("spawnExplosion", 5f);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
