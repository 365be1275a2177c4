/*
 * Tracks an enemy's health and handles hits and death. Start fills health from maxhealth, creates
 * a health bar that follows this enemy under the SpawnManager, plays spawn effects and finds the
 * statistics object. doDamage subtracts the hit, records statistics, redirects any
 * AIEnhancedScript and leaves blood decals, then blocks further damage until Update counts past
 * DAMAGE_TIME. Update reacts once to health at or below zero: it rolls the drops, plays
 * destruction effects, scatters limbs and destroys the object. OnDestroy then removes the bar,
 * plays the destruction sound unless suppressed, and counts the kill.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyStatsScript : MonoBehaviour
{
	public float maxhealth;
	public float health;
	public ParticleSystem spawnPS;
	public ParticleSystem destructionPS;
	public Light lightcore;
	public AudioClip enemyspawnclip;
	public AudioClip destructionclip;
	public Transform energySphere;
	public Transform healthSphere;
	public Transform[] limbs;
	public Transform blooddecal;
	public Transform blooddecal2;
	private Transform hbar;
	public Transform healthbar;
	private bool dead;
	private bool playdestructionsound;
	public bool enemycanflee;
	public float fleehealth;
	private bool canBeDamaged;
	private float canBeDamagedTime;
	private float DAMAGE_TIME;
	private float DECAL_PROBABILITY;
	private float HEALTH_PROBABILITY;
	private float ENERGY_PROBABILITY;
	private Transform statistics;

	public EnemyStatsScript()
	{
		// At 0.05 seconds, hits that land closer together than this are ignored. The three
		// probabilities are percentages compared against rolls of 0 to 100.
		DAMAGE_TIME = 0.05f;
		DECAL_PROBABILITY = 20;
		HEALTH_PROBABILITY = 15;
		ENERGY_PROBABILITY = 40;
	}

	public virtual void OnDestroy()
	{
		// Unity's bool conversion skips the call when the bar was never created or is already
		// destroyed.
		if (hbar)
		{
			((GameHealthBarScript)hbar.GetComponent(typeof(GameHealthBarScript))).callDestroy();
		}
		if (playdestructionsound)
		{
			AudioSource.PlayClipAtPoint(destructionclip, transform.position);
		}
		((StatisticsScript)statistics.GetComponent(typeof(StatisticsScript))).increaseStatisticByIndex(0, 1);
	}

	public virtual void makeLimbDecal()
	{
		// Each limb prefab is spawned twice, cycling through the array with the modulo. Three
		// limbs give six pieces at indices 0,1,2,0,1,2, each removed after 7 seconds, and an empty
		// array spawns none.
		for (int i = 0; i < limbs.Length * 2; i++)
		{
			Transform limb = Instantiate(limbs[i % limbs.Length], transform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity) as Transform;
			Destroy(limb.gameObject, 7f);
			((ScaleLerpScript)limb.GetComponent(typeof(ScaleLerpScript))).scaleLerp(5f);
		}
	}

	public virtual void Start()
	{
		dead = false;
		playdestructionsound = true;
		canBeDamaged = true;
		canBeDamagedTime = 0f;
		health = maxhealth;
		// The bar is parented to SpawnManager rather than to this enemy, so it is not destroyed
		// with the enemy and OnDestroy removes it explicitly.
		hbar = Instantiate(healthbar, transform.position, Quaternion.Euler(90f, 0f, 0f)) as Transform;
		((GameHealthBarScript)hbar.GetComponent(typeof(GameHealthBarScript))).setTarget(transform);
		hbar.SetParent(GameObject.Find("SpawnManager").transform);
		spawnPS.Play();
		Destroy(spawnPS.gameObject, 1.5f);
		AudioSource.PlayClipAtPoint(enemyspawnclip, transform.position);
		statistics = GameObject.Find("StatisticsSystem").transform;
	}

	private void generateHealthSphere(float p)
	{
		// The sphere drops when the roll p, drawn from 0 to 100, is at most 15, roughly a 15
		// percent chance.
		if (p <= HEALTH_PROBABILITY)
		{
			Transform sphere = Instantiate(healthSphere, transform.position + new Vector3(0f, 0.2f, 0f), Quaternion.identity) as Transform;
			sphere.localRotation = Quaternion.Euler(90f, 0f, 0f);
			Rigidbody rigidbody = (Rigidbody)sphere.GetComponent(typeof(Rigidbody));
			rigidbody.velocity = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0f, UnityEngine.Random.Range(-0.5f, 0.5f));
		}
	}

	private void generateEnergySphere(float p)
	{
		if (p <= ENERGY_PROBABILITY)
		{
			Transform sphere = Instantiate(energySphere, transform.position + new Vector3(0f, 0.2f, 0f), Quaternion.identity) as Transform;
			sphere.localRotation = Quaternion.Euler(90f, 0f, 0f);
			Rigidbody rigidbody = (Rigidbody)sphere.GetComponent(typeof(Rigidbody));
			rigidbody.velocity = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0f, UnityEngine.Random.Range(-0.5f, 0.5f));
		}
	}

	private void makeDecal(int i)
	{
		Vector3 position = transform.position;
		// Decals sit just above ground level regardless of the enemy's height.
		position.y = 0.02f;
		// An integer roll of 0 to 99 below 20 places the first decal 20 percent of the time. The
		// second decal is always placed when i is 2, which doDamage passes on a killing hit.
		if (UnityEngine.Random.Range(0, 100) < DECAL_PROBABILITY)
		{
			Transform decal = Instantiate(blooddecal, position, Quaternion.identity) as Transform;
			decal.Rotate(90f, 0f, 0f);
			Destroy(decal.gameObject, 30f);
		}
		if (i == 2)
		{
			Transform decal2 = Instantiate(blooddecal2, position, Quaternion.identity) as Transform;
			decal2.Rotate(90f, 0f, 0f);
			Destroy(decal2.gameObject, 30f);
		}
	}

	public virtual void doDamage(float h)
	{
		if (canBeDamaged)
		{
			((StatisticsScript)statistics.GetComponent(typeof(StatisticsScript))).increaseStatisticByIndex(2, 1);
			((StatisticsScript)statistics.GetComponent(typeof(StatisticsScript))).increaseStatisticByIndex(6, Mathf.RoundToInt(h));
			canBeDamaged = false;
			// A single hit of 100 or more that also kills silences the destruction sound in
			// OnDestroy.
			if (100f <= h && health - h <= 0f)
			{
				playdestructionsound = false;
			}
			health -= h;
			((Rigidbody)GetComponent(typeof(Rigidbody))).velocity = Vector3.zero;
			if (((AIEnhancedScript)GetComponent(typeof(AIEnhancedScript))) != null)
			{
				// Below fleehealth an enemy that can flee gets state 4, otherwise state 2. In both
				// cases it targets the player and then brakes.
				if (enemycanflee && health < fleehealth)
				{
					((AIEnhancedScript)GetComponent(typeof(AIEnhancedScript))).setGoalPlayer();
					((AIEnhancedScript)GetComponent(typeof(AIEnhancedScript))).setState(4);
				}
				else
				{
					((AIEnhancedScript)GetComponent(typeof(AIEnhancedScript))).setGoalPlayer();
					((AIEnhancedScript)GetComponent(typeof(AIEnhancedScript))).setState(2);
				}
				((AIEnhancedScript)GetComponent(typeof(AIEnhancedScript))).doBrake();
			}
			makeDecal(1);
			if (!(health > 0f))
			{
				// Any hit that leaves health at or below zero also lays the guaranteed second
				// decal.
				makeDecal(2);
			}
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
		// The dead flag keeps this block to one run, because Destroy only takes effect at the end
		// of the frame.
		if (health <= 0f && !dead)
		{
			generateEnergySphere(UnityEngine.Random.Range(0f, 100f));
			generateHealthSphere(UnityEngine.Random.Range(0f, 100f));
			dead = true;
			ParticleSystem particleSystem = Instantiate(destructionPS, transform.position, Quaternion.identity) as ParticleSystem;
			particleSystem.Play();
			makeLimbDecal();
			// lightcore is optional. When present, it is switched off through LightOffScript and
			// detached so it is not destroyed with the enemy.
			if (lightcore != null)
			{
				((LightOffScript)lightcore.GetComponent(typeof(LightOffScript))).offLight();
				lightcore.transform.parent = null;
			}
			Destroy(particleSystem.gameObject, 5f);
			Destroy(gameObject);
		}
		if (!canBeDamaged)
		{
			canBeDamagedTime += Time.deltaTime;
			// Damage is re-enabled once the accumulated time exceeds DAMAGE_TIME, and the counter
			// restarts from zero.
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
