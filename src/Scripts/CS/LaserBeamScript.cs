using System;
using System.Runtime.CompilerServices;
using UnityEngine;
[Serializable]
public class LaserBeamScript : MonoBehaviour
{
    private float tparam;
    public ParticleSystem[] laserPS;
    public Light[] lights;
    public Light corelight;
    public Collider laserbeamcollider;
    public AudioSource laserbeamsoundsource;
    private float laserbeamrate;
    public System.Int32 laserbeamdamage;
    private float laserbeamduration;
    public LaserBeamScript()
    {
        this.laserbeamduration = 8f;
    }
    public virtual void OnCollisionStay(Collision other)
    {
        if ((((Component) (other.transform)).tag.Contains("Player")))
            if( !(( this.tparam >= this.laserbeamduration )) )
                ((Component) (other.transform)).SendMessage("doDamage", this.laserbeamdamage);
    }
    public virtual void Start()
    {
        this.tparam = 0;
        ((Collider) this.laserbeamcollider).enabled = true;
        this.laserbeamrate = UnityEngine.Random.Range((System.Single) 12f, (System.Single) 20f);
    }
    public virtual void Update()
    {
        this.tparam += UnityEngine.Time.deltaTime;
        if ( (( this.tparam > this.laserbeamrate )) )
        {
            this.laserbeamcollider.enabled = true;
            this.laserbeamsoundsource.Play();
            this.tparam = 0;
            System.Int32 i = 0;
            ParticleSystem[] laserPS = this.laserPS;
            System.Int32 length = System.Convert.ToInt32(laserPS.Length);
            for (; i < length; i++)
                laserPS[i].Play();
            System.Int32 j = 0;
            Light[] lights = this.lights;
            System.Int32 length2 = System.Convert.ToInt32(lights.Length);
            for (; j < length2; j++)
                lights[j].intensity = 8f;
            this.corelight.intensity = 0.4f;
        }
        if ( (( this.tparam > this.laserbeamduration )) )
        {
            this.laserbeamcollider.enabled = false;
            this.laserbeamsoundsource.Stop();
            System.Int32 i = 0;
            ParticleSystem[] laserPS = this.laserPS;
            System.Int32 length = System.Convert.ToInt32(laserPS.Length);
            for (; i < length; i++)
                laserPS[i].Stop();
            System.Int32 j = 0;
            Light[] lights = this.lights;
            System.Int32 length2 = System.Convert.ToInt32(lights.Length);
            for (; j < length2; j++)
                lights[j].intensity = 0;
            this.corelight.intensity = 0;
        }
    }
}
