/*
 * When this enemy is destroyed and its EnemyStatsScript reports health at or below zero, it spawns
 * three enemyrunner copies, each offset randomly up to 2 units on x and z. Destruction while
 * health is still positive spawns nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyInfectedScript : MonoBehaviour
{
	public Transform enemyrunner;

	public virtual void OnDestroy()
	{
		if (!(((EnemyStatsScript)GetComponent(typeof(EnemyStatsScript))).getHealth() > 0f))
		{
			Instantiate(enemyrunner, transform.position + new Vector3(UnityEngine.Random.Range(-2f, 2f), 0f, UnityEngine.Random.Range(-2f, 2f)), Quaternion.identity);
			Instantiate(enemyrunner, transform.position + new Vector3(UnityEngine.Random.Range(-2f, 2f), 0f, UnityEngine.Random.Range(-2f, 2f)), Quaternion.identity);
			Instantiate(enemyrunner, transform.position + new Vector3(UnityEngine.Random.Range(-2f, 2f), 0f, UnityEngine.Random.Range(-2f, 2f)), Quaternion.identity);
		}
	}

	public virtual void Main()
	{
	}
}
