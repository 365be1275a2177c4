/*
 * Scatters 50 patrol point instances at random over the parent terrain's scaled footprint at
 * height zero when Start runs, and parents them under this object. Other code reads them by index.
 * getPlayer looks the player up by the name Player on every call and returns null when no such
 * object exists.
 */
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
		patrolpoints = new Transform[N_PPOINTS];
		terrain = transform.parent;
		generatePatrolPoints();
	}

	public virtual int getPatrolPointLength()
	{
		return N_PPOINTS;
	}

	public virtual Transform getPatrolPoint(int i)
	{
		// There is no bounds check. i must be below getPatrolPointLength, and Start must already
		// have created the array.
		return patrolpoints[i];
	}

	private void generatePatrolPoints()
	{
		float x = default(float);
		float z = default(float);
		for (int i = 0; i < N_PPOINTS; i++)
		{
			x = UnityEngine.Random.Range(-terrain.localScale.x / 2f, terrain.localScale.x / 2f);
			z = UnityEngine.Random.Range(-terrain.localScale.z / 2f, terrain.localScale.z / 2f);
			x += terrain.position.x;
			z += terrain.position.z;
			patrolpoints[i] = (Transform)Instantiate(patrolpoint, new Vector3(x, 0f, z), Quaternion.identity);
			patrolpoints[i].transform.parent = transform;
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
