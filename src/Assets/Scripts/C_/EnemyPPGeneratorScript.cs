using UnityEngine;
using System;

[Serializable]
public class EnemyPPGeneratorScript : MonoBehaviour
{
	public Transform terrain;
	public Transform patrolpoint;
	public Transform[] patrolpoints;
	private int N_PPOINTS;

	public EnemyPPGeneratorScript()
	{
		N_PPOINTS = 50;
	}

	public virtual void Start()
	{
		EnemyPPGeneratorScript enemyPPGeneratorScript = this;
		patrolpoints = new Transform[N_PPOINTS];
		terrain = ((Component)this).transform.parent;
		enemyPPGeneratorScript.generatePatrolPoints();
	}

	public virtual int getPatrolPointLength()
	{
		return N_PPOINTS;
	}

	public virtual Transform getPatrolPoint(int i)
	{
		return patrolpoints[i];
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

	public virtual Transform getPlayer()
	{
		GameObject player = GameObject.Find("Player");
		return player != null ? player.transform : null;
	}

	public virtual void Main()
	{
	}
}
