/*
 * Spawns asteroids at this object's position for ApocalypseDuration seconds and then destroys
 * itself. Each asteroid gets a random horizontal force between minAsteroidForce and
 * maxAsteroidForce on x and z. After each spawn the next wait is drawn between minSpawnRatio and
 * maxSpawnRatio.
 */
using UnityEngine;
using System;

[Serializable]
public class AsteroidSpawnerScript : MonoBehaviour {

    public GameObject asteroid;


    public float minSpawnRatio;
    public float maxSpawnRatio;
    public float minAsteroidForce;
    public float maxAsteroidForce;

    public float ApocalypseDuration;

    /// <summary>
    /// Starts at 0, so the first frame with a positive deltaTime spawns an asteroid at once.
    /// </summary>
    private float _spawnratio;

    private float _tparamRatio = 0;
    private float _tparamDuration = 0;

    public virtual void Start() {
    }

    void SpawnAsteroid() {

        GameObject clone = null;

        clone = Instantiate(asteroid, this.transform.position, Quaternion.identity) as GameObject;

        ((AsteroidScript) clone.GetComponent(typeof(AsteroidScript))).setDirection(new Vector3(UnityEngine.Random.Range(minAsteroidForce, maxAsteroidForce), 0f, UnityEngine.Random.Range(minAsteroidForce, maxAsteroidForce)));


    }

    private void RandomizeRatio() {

        _spawnratio = UnityEngine.Random.Range(minSpawnRatio, maxSpawnRatio);

    }

    public virtual void Update() {

        _tparamDuration += Time.deltaTime;
        _tparamRatio += Time.deltaTime;

        if (_tparamDuration < ApocalypseDuration)
        {

            if (_tparamRatio > _spawnratio)
            {
                SpawnAsteroid();
                RandomizeRatio();
                // Resets the interval timer so that the newly drawn ratio is measured from this
                // spawn.
                _tparamRatio = 0;
            }
        } else
        {
            Destroy(this.gameObject);
        }
    }
}
