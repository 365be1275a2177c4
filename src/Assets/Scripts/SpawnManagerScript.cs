using UnityEngine;
using System;

[Serializable]
public class SpawnManagerScript : MonoBehaviour
{
	public int MAX_ENEMIES = 25;
	private int nenemies;
	private int nspawns;
	private bool initialized;

	// A new player is in the level: the spawners may fill their slots from now on.
	public virtual void Initialize()
	{
		nenemies = 0;
		initialized = true;
	}

	// A level reached with the player kept from the last one has its player already.
	public virtual void Start()
	{
		if (GameObject.Find("Player")) Initialize();
	}

	public virtual void addSpawn()
	{
		nspawns++;
	}

	public virtual void removeSpawn()
	{
		// Extra removals leave the count at zero instead of going negative.
		if (nspawns > 0) nspawns--;
	}

	public virtual int getSpawnCount()
	{
		return nspawns;
	}

	public virtual void addEnemy()
	{
		nenemies++;
	}

	public virtual void removeEnemy()
	{
		if (nenemies > 0) nenemies--;
	}

	public virtual bool canSpawnEnemy()
	{
		// Spawners stay idle until Initialize has run. After that, new enemies are allowed while
		// nenemies is below MAX_ENEMIES (25 unless changed in the Inspector).
		return initialized && nenemies < MAX_ENEMIES;
	}
}
