/*
 * Drives a projectile that flies at a fixed velocity toward a target point and explodes on its
 * first contact with anything not tagged as terrain. setDirection stores the velocity, and Update
 * writes it to the Rigidbody every frame until the destroyed flag is set, then holds it at zero.
 * Destruction hides the missile, plays its effects, leaves a decal and removes the object. It is
 * reached either through an explosion or by a 10 second timer that deals no damage.
 */
using System;
using UnityEngine;

[Serializable]
public class MissileScript : MonoBehaviour
{
    public Vector3 direction;
    public ParticleSystem destructionPS;
    public ParticleSystem travelPS;
    public Transform explosion;
    public float damage;
    public AudioClip instantiatesound;
    public AudioClip destructionsound;
    public float bulletspeed;
    public Transform explosiondecal;
    /// <summary>
    /// Set once the missile has exploded or timed out; it blocks a second explosion and stops
    /// movement.
    /// </summary>
    private bool destroyed;
    [NonSerialized]
    private static float EXPLOSION_DECAL_TTL = 30f;

    public virtual void setDirection(Vector3 v)
    {
        // Only the yaw is kept: the look rotation toward the target has its x and z components
        // cleared.
        Quaternion quaternion = Quaternion.LookRotation(v - this.transform.position);
        this.transform.rotation = quaternion;
        Quaternion rotation = this.transform.rotation;
        rotation.x = 0;
        this.transform.rotation = rotation;
        rotation = this.transform.rotation;
        rotation.z = 0;
        this.transform.rotation = rotation;
        Quaternion.Slerp(this.transform.rotation, quaternion, 10 * Time.deltaTime);
        // Worked example: position (0,0,0), target (10,0,0), bulletspeed 20 gives direction
        // (20,0,0).
        v -= this.transform.position;
        v = Vector3.Normalize(v);
        v *= bulletspeed;
        this.direction = v;
    }

    public virtual void spawnExplosion()
    {
        Transform explosionTransform = (Transform) UnityEngine.Object.Instantiate(this.explosion, this.transform.position, Quaternion.identity);
        ((ExplosionScript) explosionTransform.GetComponent(typeof (ExplosionScript))).setDamage((int) this.damage);
        ((ExplosionScript) explosionTransform.GetComponent(typeof (ExplosionScript))).setExplosionRadius(2.5f);
        this.Destruction();
    }

    public virtual void OnCollisionEnter(Collision other)
    {
        // Terrain is matched by substring, so any tag containing "Terrain" is passed through.
        if (!other.transform.tag.Contains("Terrain") && !this.destroyed)
        {
            this.destroyed = true;
            this.spawnExplosion();
        }
    }

    public virtual void Destruction()
    {
        this.destroyed = true;
        // Cancels the pending 10 second Destruction, so an explosion does not run this method a
        // second time.
        this.CancelInvoke();
        ((MeshRenderer) this.GetComponent(typeof (MeshRenderer))).enabled = false;
        this.travelPS.Stop();
        this.destructionPS.Play();
        AudioSource.PlayClipAtPoint(this.destructionsound, transform.position);
        // The decal is raised 0.02 above the impact point and removed after EXPLOSION_DECAL_TTL
        // seconds.
        Transform decal = (Transform) UnityEngine.Object.Instantiate(this.explosiondecal, transform.position + new Vector3(0, 0.02f, 0), this.explosiondecal.rotation);
        UnityEngine.Object.Destroy(decal.gameObject, EXPLOSION_DECAL_TTL);
        // The missile lives on for the length of the destruction particles so they can finish
        // playing.
        UnityEngine.Object.Destroy(this.gameObject, this.destructionPS.duration);
    }
    public virtual void setDamage(float d)
    {
        this.damage = d;
    }

    public virtual void Start()
    {
        // Timeout path: with no hit after 10 seconds, the missile is removed without spawning an
        // explosion.
        this.Invoke("Destruction", 10f);
        this.destructionPS.Stop();
        AudioSource.PlayClipAtPoint(this.instantiatesound, transform.position);
    }

    public virtual void Update()
    {
        if (!this.destroyed)
            ((Rigidbody) this.GetComponent(typeof (Rigidbody))).velocity = this.direction;
        else
            ((Rigidbody) this.GetComponent(typeof (Rigidbody))).velocity = Vector3.zero;
    }

    public virtual void Main()
    {
    }
}
