/*
 * Cycles a damaging laser beam on a timer. tparam counts seconds since the last firing; once it
 * passes a random 12 to 20 s rate the beam fires and the count restarts. From 8 s onward each
 * frame turns it off. Example: rate 15 gives 8 s on, then 7 s off.
 */
using System;
using UnityEngine;
[Serializable]
public class LaserBeamScript : MonoBehaviour
{
    /// <summary>
    /// Timer shared by Update and OnCollisionStay.
    /// </summary>
    private float tparam;
    public ParticleSystem[] laserPS;
    public Light[] lights;
    public Light corelight;
    public Collider laserbeamcollider;
    public AudioSource laserbeamsoundsource;
    private float laserbeamrate;
    public int laserbeamdamage;
    private float laserbeamduration;
    public LaserBeamScript()
    {
        this.laserbeamduration = 8f;
    }
    /// <summary>
    /// Damage is sent each physics step of contact while tparam is under 8 s.
    /// </summary>
    public virtual void OnCollisionStay(Collision other)
    {
        if ((other.transform.tag.Contains("Player")))
            if( !(( this.tparam >= this.laserbeamduration )) )
                other.transform.SendMessage("doDamage", this.laserbeamdamage);
    }
    public virtual void Start()
    {
        this.tparam = 0;
        // The collider starts enabled, so contact damages the player from the first frame, before
        // the effects first play.
        this.laserbeamcollider.enabled = true;
        // Chosen once, so every cycle of this beam has the same length.
        this.laserbeamrate = UnityEngine.Random.Range(12f, 20f);
    }
    public virtual void Update()
    {
        this.tparam += UnityEngine.Time.deltaTime;
        if ( (( this.tparam > this.laserbeamrate )) )
        {
            this.laserbeamcollider.enabled = true;
            this.laserbeamsoundsource.Play();
            this.tparam = 0;
            int i = 0;
            for (; i < laserPS.Length; i++)
                laserPS[i].Play();
            int j = 0;
            for (; j < lights.Length; j++)
                lights[j].intensity = 8f;
            this.corelight.intensity = 0.4f;
        }
        // This holds on every frame from 8 s until the next firing, so the stop calls repeat until
        // then.
        if ( (( this.tparam > this.laserbeamduration )) )
        {
            this.laserbeamcollider.enabled = false;
            this.laserbeamsoundsource.Stop();
            int i = 0;
            for (; i < laserPS.Length; i++)
                laserPS[i].Stop();
            int j = 0;
            for (; j < lights.Length; j++)
                lights[j].intensity = 0;
            this.corelight.intensity = 0;
        }
    }
}
