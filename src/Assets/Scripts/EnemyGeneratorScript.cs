/*
 * Populates the parent terrain with enemies. Start takes the terrain from the parent transform,
 * sizes the enemy and patrol-point arrays, and scatters 40 patrol points at random over the
 * terrain's scaled footprint at height zero. Update adds up frame time. Once the total passes
 * check_rate (20 seconds), it refills every empty slot of the 50-slot enemies array with a
 * randomly chosen prefab at a random terrain position. Spawned enemies and patrol points are
 * parented under this object, and other code reads them through the getters.
 */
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
		tparam = 0f;
		check_rate = 20f;
		N_ENEMIES = 50;
		N_PPOINTS = 40;
		enemies = new Transform[N_ENEMIES];
		patrolpoints = new Transform[N_PPOINTS];
		// The terrain comes from the parent and overwrites any inspector value. Start must run
		// before Update, because the arrays are created here.
		terrain = transform.parent;
		generatePatrolPoints();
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
		// Integer Range excludes its max, so 0 to 2 picks each of the three prefabs with equal
		// odds and the default case is never reached.
		switch (UnityEngine.Random.Range(0, 3))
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
		float x = default(float);
		float z = default(float);
		for (int i = 0; i < N_PPOINTS; i++)
		{
			// Offsets span half the terrain's local scale either way and are then shifted by its
			// position. For example, a scale x of 100 gives -50 to 50 around the terrain's x.
			x = UnityEngine.Random.Range(-terrain.localScale.x / 2f, terrain.localScale.x / 2f);
			z = UnityEngine.Random.Range(-terrain.localScale.z / 2f, terrain.localScale.z / 2f);
			x += terrain.position.x;
			z += terrain.position.z;
			patrolpoints[i] = (Transform)Instantiate(patrolpoint, new Vector3(x, 0f, z), Quaternion.identity);
			patrolpoints[i].transform.parent = transform;
		}
	}

	private Vector3 generatePosition()
	{
		float x = default(float);
		float z = default(float);
		x = UnityEngine.Random.Range(-terrain.localScale.x / 2f, terrain.localScale.x / 2f);
		z = UnityEngine.Random.Range(-terrain.localScale.z / 2f, terrain.localScale.z / 2f);
		return new Vector3(x + terrain.position.x, 0f, z + terrain.position.z);
	}

	public virtual Transform getPlayer()
	{
		return player;
	}

	public virtual void Update()
	{
		tparam += Time.deltaTime;
		// Spawning waits until strictly more than check_rate seconds have accumulated.
		if (!(tparam <= check_rate))
		{
			for (int i = 0; i < N_ENEMIES; i++)
			{
				// A destroyed enemy compares equal to null under Unity's object equality, so
				// killed enemies free their slot for the next refill.
				if (enemies[i] == null)
				{
					Vector3 position = generatePosition();
					enemies[i] = (Transform)Instantiate(getRandomEnemy(), position, Quaternion.identity);
					enemies[i].transform.parent = transform;
				}
				tparam = 0f;
			}
		}
	}

	public virtual void Main()
	{
	}
}
