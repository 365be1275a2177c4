using UnityEngine;
using System;

[Serializable]
public class EnemySpawnScript : MonoBehaviour
{
	public Transform pocketdot;
	private int N_ENEMIES;
	private float tparam;
	private float check_rate;
	private float MIN_CHECKRATETIME;
	private float MAX_CHECKRATETIME;
	public Transform enemy;
	public Transform enemyrunner;
	public Transform enemytank;
	public Transform enemyinfected;
	public Transform enemygrubber;
	public Transform enemyspecial;
	public Transform enemymultihead;
	public Transform enemyelectric;
	public Transform[] enemies;
	private int freeze_status;
	private float FREEZE_RATE;
	private float tfreeze;
	public AudioClip spawnfreezeclip;
	public MeshRenderer[] freezerenderers;
	public ParticleSystem[] freezePS;
	private Transform spawnmanager;

	public EnemySpawnScript()
	{
		MIN_CHECKRATETIME = 10f;
		MAX_CHECKRATETIME = 20f;
		FREEZE_RATE = 0.5f;
	}

	private void setAlphaInRenderers()
	{
		if (freeze_status == 4)
		{
			foreach (MeshRenderer meshRenderer in freezerenderers)
			{
				meshRenderer.material.SetColor("_TintColor", new Color(0.54f, 0.56f, 0.56f, 0f));
			}
		}
		else
		{
			foreach (MeshRenderer meshRenderer in freezerenderers)
			{
				meshRenderer.material.SetColor("_TintColor", meshRenderer.material.GetColor("_TintColor") + new Color(0f, 0f, 0f, 0.18f));
			}
		}
	}

	private void spawnReward()
	{
		int count = UnityEngine.Random.Range(10, 20);
		for (int i = 0; i < count; i++)
		{
			Transform dot = Instantiate(pocketdot, ((Component)this).transform.position + new Vector3(0f, 1f, 0f), Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), new Vector3(UnityEngine.Random.Range(-1, 1), UnityEngine.Random.Range(-1, 1), UnityEngine.Random.Range(-1, 1)))) as Transform;
			Rigidbody body = (Rigidbody)((Component)dot).GetComponent(typeof(Rigidbody));
			body.velocity = body.velocity + new Vector3(UnityEngine.Random.Range(-6, 6), UnityEngine.Random.Range(-6, 6), UnityEngine.Random.Range(-6, 6));
		}
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (((Component)other).tag.Equals("nitrogen"))
		{
			tfreeze += Time.deltaTime;
			if (tfreeze > FREEZE_RATE)
			{
				freeze_status--;
				this.setAlphaInRenderers();
				if (freeze_status == 0)
				{
					int num = 0;
					for (ParticleSystem[] array = freezePS; num < array.Length; num++)
					{
						array[num].Play();
					}

					((SpawnManagerScript)GameObject.Find("SpawnManager").GetComponent(typeof(SpawnManagerScript))).removeSpawn();
					AudioSource.PlayClipAtPoint(spawnfreezeclip, ((Component)this).transform.position);
					((MiniMapScript)((Component)GameObject.Find("MiniMap").transform.FindChild("Map")).GetComponent(typeof(MiniMapScript))).renderClearSpawnPointAt(((Component)this).transform.position);
					this.spawnReward();
					((Behaviour)(EnemySpawnScript)((Component)this).GetComponent(typeof(EnemySpawnScript))).enabled = false;
				}
				tfreeze = 0f;
			}
		}
	}

	private Transform getRandomEnemy()
	{
		int num = UnityEngine.Random.Range(0, 8);
		switch (num)
		{
		case 0:
			return enemy;
		case 1:
			return enemyrunner;
		case 2:
			return enemytank;
		case 3:
			return enemyinfected;
		case 4:
			return enemygrubber;
		case 5:
			return enemyspecial;
		case 6:
			return enemymultihead;
		case 7:
			return enemyelectric;
		default:
			return null;
		}
	}

	public virtual void Start()
	{
		EnemySpawnScript enemySpawnScript = this;
		check_rate = UnityEngine.Random.Range(MIN_CHECKRATETIME, MAX_CHECKRATETIME);
		N_ENEMIES = UnityEngine.Random.Range(3, 7);
		enemies = new Transform[N_ENEMIES];
		freeze_status = 4;
		tfreeze = 0f;
		((MiniMapScript)((Component)GameObject.Find("MiniMap").transform.FindChild("Map")).GetComponent(typeof(MiniMapScript))).renderSpawnPointAt(((Component)this).transform.position);
		spawnmanager = GameObject.Find("SpawnManager").transform;
		((SpawnManagerScript)((Component)spawnmanager).GetComponent(typeof(SpawnManagerScript))).addSpawn();
		enemySpawnScript.setAlphaInRenderers();
	}

	public virtual void Update()
	{
		EnemySpawnScript enemySpawnScript = this;
		tparam += Time.deltaTime;
		if (tparam > check_rate && ((SpawnManagerScript)((Component)spawnmanager).GetComponent(typeof(SpawnManagerScript))).canSpawnEnemy())
		{
			for (int num = 0; num < N_ENEMIES; num++)
			{
				if (enemies[num] == null)
				{
					enemies[num] = (Transform)Instantiate(enemySpawnScript.getRandomEnemy(), ((Component)this).transform.position, Quaternion.identity);
					((Component)enemies[num]).transform.parent = ((Component)this).transform;
					num = N_ENEMIES;
				}
				tparam = 0f;
			}
		}
	}

	public virtual void Main()
	{
	}
}
