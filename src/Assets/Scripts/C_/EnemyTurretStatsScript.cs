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
			((GameHealthBarScript)((Component)hbar).GetComponent(typeof(GameHealthBarScript))).callDestroy();
		}
		if (playdestructionsound)
		{
			AudioSource.PlayClipAtPoint(destructionclip, ((Component)this).transform.position);
		}
	}

	public virtual void Start()
	{
		dead = false;
		playdestructionsound = true;
		canBeDamaged = true;
		canBeDamagedTime = 0f;
		health = maxhealth;
		hbar = Instantiate(healthbar, ((Component)this).transform.position, Quaternion.Euler(-90f, 0f, 0f)) as Transform;
		((GameHealthBarScript)((Component)hbar).GetComponent(typeof(GameHealthBarScript))).setTarget(((Component)this).transform);
		hbar.SetParent(GameObject.Find("SpawnManager").transform);
	}

	private void generateEnergySphere(float p)
	{
		if (p <= 60f)
		{
			Transform transform = Instantiate(energySphere, ((Component)this).transform.position + new Vector3(0f, 0.2f, 0f), Quaternion.Euler(90f, 0f, 0f)) as Transform;
			Rigidbody rigidbody = ((Component)transform).GetComponent(typeof(Rigidbody)) as Rigidbody;
			rigidbody.velocity = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0f, UnityEngine.Random.Range(-0.5f, 0.5f));
		}
	}

	public virtual void doDamage(float h)
	{
		if (canBeDamaged)
		{
			canBeDamaged = false;
			health -= h;
			((AIScript_EnemyTurret)((Component)this).GetComponent(typeof(AIScript_EnemyTurret))).setChase(true);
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
		EnemyTurretStatsScript enemyTurretStatsScript = this;
		if ((float)health <= 0f && !dead)
		{
			enemyTurretStatsScript.generateEnergySphere(UnityEngine.Random.Range(0f, 100f));
			dead = true;
			ParticleSystem particleSystem = Instantiate(destructionPS, ((Component)this).transform.position, Quaternion.identity) as ParticleSystem;
			particleSystem.Play();
			((LightOffScript)((Component)lightcore).GetComponent(typeof(LightOffScript))).offLight();
			((Component)lightcore).transform.parent = null;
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
