using System;
using System.Runtime.CompilerServices;
using UnityEngine;
[Serializable]
public class LightOffScript : MonoBehaviour
{
    private bool off;
    private bool on;
    private bool on2;
    private float tparam;
    private float startlightintensity;
    public virtual void offLight()
    {
        this.tparam = 0;
        this.off = true;
        ((Component)this).transform.position = ((Component)this).transform.position + new Vector3((System.Single) 0, (System.Single) 1, (System.Single) 0);
        UnityEngine.Object.Destroy(((Component)this).gameObject, (System.Single) 3);
    }
    public virtual void onoffLight()
    {
        this.tparam = 0;
        this.on = true;
        this.on2 = false;
    }
    public virtual void onoffLight2()
    {
        this.tparam = 0;
        this.on = false;
        this.on2 = true;
    }
    public virtual void Start()
    {
        this.startlightintensity = ((Light)((Component)this).GetComponent(typeof(Light)) as Light).intensity;
        this.off = false;
    }
    public virtual void Update()
    {
        if ( this.on )
        {
            this.tparam += UnityEngine.Time.deltaTime;
            ((Light)((Component)this).GetComponent(typeof(Light)) as Light).intensity = UnityEngine.Mathf.Lerp((System.Single) 0, (System.Single) 6f, this.tparam);
            if( !((this.tparam < 1f )) )
            {
                this.tparam = 0;
                this.on = false;
                this.on2 = true;
            }
        }
        if ( this.on2 )
        {
            this.tparam += UnityEngine.Time.deltaTime;
            ((Light)((Component)this).GetComponent(typeof(Light)) as Light).intensity = UnityEngine.Mathf.Lerp((System.Single) 6f, this.startlightintensity, this.tparam);
            if( !((this.tparam < 1f )) )
                this.on2 = false;
        }
        if ( this.off )
        {
            this.tparam += UnityEngine.Time.deltaTime / 3;
            ((Light)((Component)this).GetComponent(typeof(Light)) as Light).intensity = UnityEngine.Mathf.Lerp((System.Single) 8f, (System.Single) 0, this.tparam);
        }
    }
}
