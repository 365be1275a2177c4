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
		if (other.transform.name.Contains("Bullet") || other.transform.name.Contains("Explosion"))
		{
			Explode();
		}
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
