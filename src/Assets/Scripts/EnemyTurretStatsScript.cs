/*
 * Tracks a turret's health like the regular enemy stats, but with fewer effects. Start fills
 * health and creates a health bar under the SpawnManager. doDamage subtracts the hit, tells
 * AIScript_EnemyTurret to chase, and locks out damage until Update counts past DAMAGE_TIME. When
 * health reaches zero, Update runs once: it may drop an energy sphere, plays the destruction
 * particles, switches off and detaches lightcore, and destroys the object. OnDestroy then removes
 * the bar and plays the destruction sound.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyTurretStatsScript : MonoBehaviour
{
	public float maxhealth;
	public float health;
	public ParticleSystem destructionPS;
	public Light lightcore;
	public AudioClip destructionclip;
	public Transform energySphere;
	private Transform hbar;
	public Transform healthbar;
	private bool dead;
	private bool playdestructionsound;
	private bool canBeDamaged;
	private float canBeDamagedTime;
	private float DAMAGE_TIME;

	public EnemyTurretStatsScript()
	{
		DAMAGE_TIME = 0.05f;
	}

	public virtual void OnDestroy()
	{
		if (hbar)
		{
			((GameHealthBarScript)hbar.GetComponent(typeof(GameHealthBarScript))).callDestroy();
		}
		if (playdestructionsound)
		{
			AudioSource.PlayClipAtPoint(destructionclip, transform.position);
		}
	}

	public virtual void Start()
	{
		dead = false;
		playdestructionsound = true;
		canBeDamaged = true;
		canBeDamagedTime = 0f;
		health = maxhealth;
		// The bar is rotated -90 degrees about x, the opposite of the regular enemy's bar.
		hbar = Instantiate(healthbar, transform.position, Quaternion.Euler(-90f, 0f, 0f)) as Transform;
		((GameHealthBarScript)hbar.GetComponent(typeof(GameHealthBarScript))).setTarget(transform);
		hbar.SetParent(GameObject.Find("SpawnManager").transform);
	}

	private void generateEnergySphere(float p)
	{
		// Energy drops when the 0 to 100 roll is at most 60, about a 60 percent chance.
		if (p <= 60f)
		{
			Transform sphere = Instantiate(energySphere, transform.position + new Vector3(0f, 0.2f, 0f), Quaternion.Euler(90f, 0f, 0f)) as Transform;
			Rigidbody rigidbody = (Rigidbody)sphere.GetComponent(typeof(Rigidbody));
			rigidbody.velocity = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0f, UnityEngine.Random.Range(-0.5f, 0.5f));
		}
	}

	public virtual void doDamage(float h)
	{
		if (canBeDamaged)
		{
			canBeDamaged = false;
			// Health may go below zero, and Update treats any value at or below zero as death.
			health -= h;
			((AIScript_EnemyTurret)GetComponent(typeof(AIScript_EnemyTurret))).setChase(true);
		}
	}

	public virtual float getHealth()
	{
		return health;
	}

	public virtual float getMaxHealth()
	{
		return maxhealth;
	}

	public virtual void Update()
	{
		if (health <= 0f && !dead)
		{
			generateEnergySphere(UnityEngine.Random.Range(0f, 100f));
			dead = true;
			ParticleSystem particleSystem = Instantiate(destructionPS, transform.position, Quaternion.identity) as ParticleSystem;
			particleSystem.Play();
			((LightOffScript)lightcore.GetComponent(typeof(LightOffScript))).offLight();
			lightcore.transform.parent = null;
			Destroy(particleSystem.gameObject, 5f);
			Destroy(gameObject);
		}
		if (!canBeDamaged)
		{
			canBeDamagedTime += Time.deltaTime;
			if (canBeDamagedTime > DAMAGE_TIME)
			{
				canBeDamaged = true;
				canBeDamagedTime = 0f;
			}
		}
	}

	public virtual void Main()
	{
	}
}
