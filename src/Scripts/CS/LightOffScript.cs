/*
 * Drives the attached Light through three timed effects. offLight raises the light one unit and
 * fades it from 8 to 0 over three seconds before the object is destroyed. onoffLight ramps
 * intensity 0 to 6 over one second, then hands off to the falling phase. onoffLight2 starts at the
 * falling phase, 6 back to the starting intensity over one second.
 */
using System;
using UnityEngine;
[Serializable]
public class LightOffScript : MonoBehaviour
{
    private bool off;
    private bool rising;
    private bool falling;
    private float tparam;
    /// <summary>
    /// Captured in Start as the level the falling phase returns to.
    /// </summary>
    private float startlightintensity;
    public virtual void offLight()
    {
        this.tparam = 0;
        this.off = true;
        this.transform.position = this.transform.position + new Vector3(0, 1, 0);
        // The three-second destroy delay matches the three-second fade below.
        UnityEngine.Object.Destroy(this.gameObject, 3);
    }
    public virtual void onoffLight()
    {
        this.tparam = 0;
        this.rising = true;
        this.falling = false;
    }
    public virtual void onoffLight2()
    {
        this.tparam = 0;
        this.rising = false;
        this.falling = true;
    }
    public virtual void Start()
    {
        this.startlightintensity = ((Light)this.GetComponent(typeof(Light))).intensity;
        this.off = false;
    }
    public virtual void Update()
    {
        if ( this.rising )
        {
            this.tparam += UnityEngine.Time.deltaTime;
            ((Light)this.GetComponent(typeof(Light))).intensity = UnityEngine.Mathf.Lerp(0, 6f, this.tparam);
            if( !((this.tparam < 1f )) )
            {
                // Resetting tparam lets the falling phase run its own full second.
                this.tparam = 0;
                this.rising = false;
                this.falling = true;
            }
        }
        if ( this.falling )
        {
            this.tparam += UnityEngine.Time.deltaTime;
            ((Light)this.GetComponent(typeof(Light))).intensity = UnityEngine.Mathf.Lerp(6f, this.startlightintensity, this.tparam);
            if( !((this.tparam < 1f )) )
                this.falling = false;
        }
        if ( this.off )
        {
            // Dividing by 3 makes t reach 1 after three seconds.
            this.tparam += UnityEngine.Time.deltaTime / 3;
            ((Light)this.GetComponent(typeof(Light))).intensity = UnityEngine.Mathf.Lerp(8f, 0, this.tparam);
        }
    }
}
