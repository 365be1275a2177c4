using UnityEngine;
using System;

[Serializable]
public class EnemyGeneratorScript : MonoBehaviour
{
	private int N_ENEMIES;
	private int N_PPOINTS;
	private float tparam;
	private float check_rate;
	public Transform player;
	public Transform terrain;
	public Transform patrolpoint;
	public Transform enemy;
	public Transform enemyrunner;
	public Transform enemytank;
	public Transform[] enemies;
	public Transform[] patrolpoints;
	private int GENERATION_RANGE;

	public EnemyGeneratorScript()
	{
		GENERATION_RANGE = 8;
	}

	public virtual void Start()
	{
		EnemyGeneratorScript enemyGeneratorScript = this;
		tparam = 0f;
		check_rate = 20f;
		N_ENEMIES = 50;
		N_PPOINTS = 40;
		enemies = new Transform[N_ENEMIES];
		patrolpoints = new Transform[N_PPOINTS];
		terrain = ((Component)this).transform.parent;
		enemyGeneratorScript.generatePatrolPoints();
	}

	public virtual int getPatrolPointLength()
	{
		return N_PPOINTS;
	}

	public virtual Transform getPatrolPoint(int i)
	{
		return patrolpoints[i];
	}

	private Transform getRandomEnemy()
	{
		int num = UnityEngine.Random.Range(0, 3);
		switch (num)
		{
		case 0:
			return enemy;
		case 1:
			return enemyrunner;
		case 2:
			return enemytank;
		default:
			return null;
		}
	}

	private void generatePatrolPoints()
	{
		float num = default(float);
		float num2 = default(float);
		for (int i = 0; i < N_PPOINTS; i++)
		{
			num = UnityEngine.Random.Range(0f - terrain.localScale.x / 2f, terrain.localScale.x / 2f);
			num2 = UnityEngine.Random.Range(0f - terrain.localScale.z / 2f, terrain.localScale.z / 2f);
			num += terrain.position.x;
			num2 += terrain.position.z;
			patrolpoints[i] = (Transform)Instantiate(patrolpoint, new Vector3(num, 0f, num2), Quaternion.identity);
			((Component)patrolpoints[i]).transform.parent = ((Component)this).transform;
		}
	}

	private Vector3 generatePosition()
	{
		float num = default(float);
		float num2 = default(float);
		num = UnityEngine.Random.Range(0f - terrain.localScale.x / 2f, terrain.localScale.x / 2f);
		num2 = UnityEngine.Random.Range(0f - terrain.localScale.z / 2f, terrain.localScale.z / 2f);
		return new Vector3(num + terrain.position.x, 0f, num2 + terrain.position.z);
	}

	public virtual Transform getPlayer()
	{
		return player;
	}

	public virtual void Update()
	{
		EnemyGeneratorScript enemyGeneratorScript = this;
		tparam += Time.deltaTime;
		if (!(tparam <= check_rate))
		{
			for (int num = 0; num < N_ENEMIES; num++)
			{
				if (enemies[num] == null)
				{
					Vector3 position = enemyGeneratorScript.generatePosition();
					enemies[num] = (Transform)Instantiate(enemyGeneratorScript.getRandomEnemy(), position, Quaternion.identity);
					((Component)enemies[num]).transform.parent = ((Component)this).transform;
				}
				tparam = 0f;
			}
		}
	}

	public virtual void Main()
	{
	}
}
