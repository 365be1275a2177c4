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
		DAMAGE_TIME = 0.05f;
		DECAL_PROBABILITY = 20;
		HEALTH_PROBABILITY = 15;
		ENERGY_PROBABILITY = 40;
	}

	public virtual void OnDestroy()
	{
		if (hbar)
		{
			((GameHealthBarScript)((Component)hbar).GetComponent(typeof(GameHealthBarScript))).callDestroy();
		}
		if (playdestructionsound)
		{
			AudioSource.PlayClipAtPoint(destructionclip, ((Component)this).transform.position);
		}
		((StatisticsScript)((Component)statistics).GetComponent(typeof(StatisticsScript))).increaseStatisticByIndex(0, 1);
	}

	public virtual void makeLimbDecal()
	{
		for (int i = 0; i < limbs.Length * 2; i++)
		{
			Transform transform = Instantiate(limbs[i % limbs.Length], ((Component)this).transform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity) as Transform;
			Destroy(((Component)transform).gameObject, 7f);
			((ScaleLerpScript)((Component)transform).GetComponent(typeof(ScaleLerpScript))).scaleLerp(5f);
		}
	}

	public virtual void Start()
	{
		dead = false;
		playdestructionsound = true;
		canBeDamaged = true;
		canBeDamagedTime = 0f;
		health = maxhealth;
		hbar = Instantiate(healthbar, ((Component)this).transform.position, Quaternion.Euler(90f, 0f, 0f)) as Transform;
		((GameHealthBarScript)((Component)hbar).GetComponent(typeof(GameHealthBarScript))).setTarget(((Component)this).transform);
		hbar.SetParent(GameObject.Find("SpawnManager").transform);
		spawnPS.Play();
		Destroy(((Component)spawnPS).gameObject, 1.5f);
		AudioSource.PlayClipAtPoint(enemyspawnclip, ((Component)this).transform.position);
		statistics = GameObject.Find("StatisticsSystem").transform;
	}

	private void generateHealthSphere(float p)
	{
		if (p <= HEALTH_PROBABILITY)
		{
			Transform transform = Instantiate(healthSphere, ((Component)this).transform.position + new Vector3(0f, 0.2f, 0f), Quaternion.identity) as Transform;
			transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
			Rigidbody rigidbody = ((Component)transform).GetComponent(typeof(Rigidbody)) as Rigidbody;
			rigidbody.velocity = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0f, UnityEngine.Random.Range(-0.5f, 0.5f));
		}
	}

	private void generateEnergySphere(float p)
	{
		if (p <= ENERGY_PROBABILITY)
		{
			Transform transform = Instantiate(energySphere, ((Component)this).transform.position + new Vector3(0f, 0.2f, 0f), Quaternion.identity) as Transform;
			transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
			Rigidbody rigidbody = ((Component)transform).GetComponent(typeof(Rigidbody)) as Rigidbody;
			rigidbody.velocity = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0f, UnityEngine.Random.Range(-0.5f, 0.5f));
		}
	}

	private void makeDecal(int i)
	{
		Vector3 position = ((Component)this).transform.position;
		position.y = 0.02f;
		if (UnityEngine.Random.Range(0, 100) < DECAL_PROBABILITY)
		{
			Transform transform = Instantiate(blooddecal, position, Quaternion.identity) as Transform;
			((Component)transform.transform).Rotate(90f, 0f, 0f);
			Destroy(((Component)((Component)transform.transform).gameObject).gameObject, 30f);
		}
		if (i == 2)
		{
			Transform transform2 = Instantiate(blooddecal2, position, Quaternion.identity) as Transform;
			((Component)transform2.transform).Rotate(90f, 0f, 0f);
			Destroy(((Component)((Component)transform2.transform).gameObject).gameObject, 30f);
		}
	}

	public virtual void doDamage(float h)
	{
		EnemyStatsScript enemyStatsScript = this;
		if (canBeDamaged)
		{
			((StatisticsScript)((Component)statistics).GetComponent(typeof(StatisticsScript))).increaseStatisticByIndex(2, 1);
			((StatisticsScript)((Component)statistics).GetComponent(typeof(StatisticsScript))).increaseStatisticByIndex(6, Mathf.RoundToInt(h));
			canBeDamaged = false;
			if (100f <= h && (float)(health - h) <= 0f)
			{
				playdestructionsound = false;
			}
			health -= h;
			((Rigidbody)((Component)this).GetComponent(typeof(Rigidbody))).velocity = new Vector3(0f, 0f, 0f);
			if (((AIEnhancedScript)((Component)this).GetComponent(typeof(AIEnhancedScript))) != null)
			{
				if (enemycanflee && (float)health < fleehealth)
				{
					((AIEnhancedScript)((Component)this).GetComponent(typeof(AIEnhancedScript))).setGoalPlayer();
					((AIEnhancedScript)((Component)this).GetComponent(typeof(AIEnhancedScript))).setState(4);
				}
				else
				{
					((AIEnhancedScript)((Component)this).GetComponent(typeof(AIEnhancedScript))).setGoalPlayer();
					((AIEnhancedScript)((Component)this).GetComponent(typeof(AIEnhancedScript))).setState(2);
				}
				((AIEnhancedScript)((Component)this).GetComponent(typeof(AIEnhancedScript))).doBrake();
			}
			enemyStatsScript.makeDecal(1);
			if (!(health > 0f))
			{
				enemyStatsScript.makeDecal(2);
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
		EnemyStatsScript enemyStatsScript = this;
		if ((float)health <= 0f && !dead)
		{
			enemyStatsScript.generateEnergySphere(UnityEngine.Random.Range(0f, 100f));
			enemyStatsScript.generateHealthSphere(UnityEngine.Random.Range(0f, 100f));
			dead = true;
			ParticleSystem particleSystem = Instantiate(destructionPS, ((Component)this).transform.position, Quaternion.identity) as ParticleSystem;
			particleSystem.Play();
			makeLimbDecal();
			if (lightcore != null)
			{
				((LightOffScript)((Component)lightcore).GetComponent(typeof(LightOffScript))).offLight();
				((Component)lightcore).transform.parent = null;
			}
			Destroy(((Component)particleSystem).gameObject, 5f);
			Destroy(((Component)((Component)this).transform).gameObject);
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
