/*
 * Runs a flamethrower that setActive turns on and off. While on, it plays the particle system and
 * audio and, every fireRatio seconds, spawns a fire object in front of the thrower. Particle
 * collisions with objects tagged "Enemy" pass damage to their EnemyStatsScript.
 */
using UnityEngine;
using System;

[Serializable]
public class FlamethrowerScript : MonoBehaviour {

    public float damage;

    public float fireRatio;
    public ParticleSystem flamethrowerPS;
    public Transform fireTransform;
    public AudioSource audiosource;

    private bool isActive = false;

    private float tparam = 0;

    /// <summary>
    /// Damage is applied once per particle collision message, so the damage done grows with the
    /// number of hitting particles.
    /// </summary>
    public virtual void OnParticleCollision(GameObject other) {

        if (other.tag.Equals("Enemy")) {

            // Uses Unity's bool conversion, which is false for destroyed objects.
            if ((bool) other)
                ((EnemyStatsScript) other.GetComponent(typeof(EnemyStatsScript))).doDamage(damage);

        }
    }

    public virtual void setActive(bool b) {
        isActive = b;

        if (isActive) {
            flamethrowerPS.Play();
            // Keeps the audio from restarting when setActive(true) is called while it is already
            // playing.
            if (!audiosource.isPlaying) audiosource.Play();
        }
        else {
            // Resetting the timer makes the next activation wait a full fireRatio before its first
            // fire object.
            tparam = 0;

            flamethrowerPS.Stop();
            audiosource.Stop();
        }
    }

    public virtual void setDamage(float d) {

        this.damage = d;

    }

    public virtual void Update() {

        if (isActive) {

            tparam += Time.deltaTime;

            if (tparam > fireRatio) {
                Vector3 newVect = new Vector3();
                newVect.x = this.transform.right.x * UnityEngine.Random.Range(-0.5f, 0.5f);
                newVect.y = 0;
                newVect.z = this.transform.up.z * UnityEngine.Random.Range(1, 3.5f);

                tparam = 0;

                // The fire object is placed 1 to 3.5 units along local up and up to half a unit
                // sideways, and this script does not destroy it.
                Transform clone = Instantiate(fireTransform, this.transform.position + this.transform.up * UnityEngine.Random.Range(1, 3.5f) + this.transform.right * UnityEngine.Random.Range(-0.5f, 0.5f), fireTransform.rotation) as Transform;

            }        
        
        }

    }
}
