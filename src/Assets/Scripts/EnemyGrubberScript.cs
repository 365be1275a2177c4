/*
 * When this enemy is destroyed with health at or below zero, it drops between MIN_SPAWN and
 * MAX_SPAWN grub copies, scattered up to 2 units around it on x and z.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyGrubberScript : MonoBehaviour
{
	public Transform grub;
	public int MIN_SPAWN;
	public int MAX_SPAWN;

	public virtual void OnDestroy()
	{
		int num2 = default(int);
		// The +1 makes MAX_SPAWN reachable, since integer Range excludes its max.
		num2 = UnityEngine.Random.Range(MIN_SPAWN, MAX_SPAWN + 1);
		if (!(((EnemyStatsScript)GetComponent(typeof(EnemyStatsScript))).getHealth() > 0f))
		{
			for (int i = 0; num2 > i; i++)
			{
				Instantiate(grub, transform.position + new Vector3(UnityEngine.Random.Range(-2f, 2f), 0f, UnityEngine.Random.Range(-2f, 2f)), Quaternion.identity);
			}
		}
	}

	public virtual void Main()
	{
	}
}
