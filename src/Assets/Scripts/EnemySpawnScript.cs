/*
 * A spawn point that releases enemies and can be frozen out. Start picks a random spawn interval
 * (10 to 20 seconds) and a capacity (3 to 6 enemies), registers with the SpawnManager and the
 * minimap, and makes the freeze visuals transparent. Each time the interval elapses and the
 * SpawnManager allows it, Update fills at most one empty slot with one of eight enemy prefabs at
 * the spawn's position. Contact with a nitrogen-tagged trigger counts freeze_status down from 4.
 * At 0 the spawn unregisters, marks the minimap cleared, drops a reward and disables this script.
 */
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
		// At full strength (4) the tint alpha is reset to 0, and each lower step adds 0.18 to the
		// current alpha. The steps 3, 2, 1 and 0 therefore give 0.18, 0.36, 0.54 and 0.72.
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
		// Integer Range excludes 20, so 10 to 19 dots spawn one unit above the spawn. Each is
		// pushed by a random velocity of -6 to 5 per axis.
		int count = UnityEngine.Random.Range(10, 20);
		for (int i = 0; i < count; i++)
		{
			Transform dot = Instantiate(pocketdot, transform.position + new Vector3(0f, 1f, 0f), Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), new Vector3(UnityEngine.Random.Range(-1, 1), UnityEngine.Random.Range(-1, 1), UnityEngine.Random.Range(-1, 1)))) as Transform;
			Rigidbody body = (Rigidbody)dot.GetComponent(typeof(Rigidbody));
			body.velocity = body.velocity + new Vector3(UnityEngine.Random.Range(-6, 6), UnityEngine.Random.Range(-6, 6), UnityEngine.Random.Range(-6, 6));
		}
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (other.tag.Equals("nitrogen"))
		{
			tfreeze += Time.deltaTime;
			// tfreeze resets only after a step, so contact time accumulates across frames. With
			// FREEZE_RATE at 0.5, the four steps need a little over two seconds of contact.
			if (tfreeze > FREEZE_RATE)
			{
				freeze_status--;
				this.setAlphaInRenderers();
				if (freeze_status == 0)
				{
					for (int i = 0; i < freezePS.Length; i++)
					{
						freezePS[i].Play();
					}

					((SpawnManagerScript)GameObject.Find("SpawnManager").GetComponent(typeof(SpawnManagerScript))).removeSpawn();
					AudioSource.PlayClipAtPoint(spawnfreezeclip, transform.position);
					((MiniMapScript)GameObject.Find("MiniMap").transform.FindChild("Map").GetComponent(typeof(MiniMapScript))).renderClearSpawnPointAt(transform.position);
					this.spawnReward();
					((EnemySpawnScript)GetComponent(typeof(EnemySpawnScript))).enabled = false;
				}
				tfreeze = 0f;
			}
		}
	}

	private Transform getRandomEnemy()
	{
		// Integer Range yields 0 to 7, so each of the eight prefabs is equally likely.
		switch (UnityEngine.Random.Range(0, 8))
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
		check_rate = UnityEngine.Random.Range(MIN_CHECKRATETIME, MAX_CHECKRATETIME);
		// Integer Range excludes 7, so capacity is 3 to 6.
		N_ENEMIES = UnityEngine.Random.Range(3, 7);
		enemies = new Transform[N_ENEMIES];
		freeze_status = 4;
		tfreeze = 0f;
		((MiniMapScript)GameObject.Find("MiniMap").transform.FindChild("Map").GetComponent(typeof(MiniMapScript))).renderSpawnPointAt(transform.position);
		spawnmanager = GameObject.Find("SpawnManager").transform;
		((SpawnManagerScript)spawnmanager.GetComponent(typeof(SpawnManagerScript))).addSpawn();
		setAlphaInRenderers();
	}

	public virtual void Update()
	{
		tparam += Time.deltaTime;
		if (tparam > check_rate && ((SpawnManagerScript)spawnmanager.GetComponent(typeof(SpawnManagerScript))).canSpawnEnemy())
		{
			for (int i = 0; i < N_ENEMIES; i++)
			{
				if (enemies[i] == null)
				{
					enemies[i] = (Transform)Instantiate(getRandomEnemy(), transform.position, Quaternion.identity);
					enemies[i].transform.parent = transform;
					// Setting i to N_ENEMIES ends the loop after one fill, so at most one enemy
					// spawns per interval.
					i = N_ENEMIES;
				}
				// The timer resets inside the loop, so it restarts whenever the interval fires
				// with manager approval, even when every slot is full.
				tparam = 0f;
			}
		}
	}

	public virtual void Main()
	{
	}
}
