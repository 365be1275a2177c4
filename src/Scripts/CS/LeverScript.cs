using System;
using System.Runtime.CompilerServices;
using UnityEngine;
[Serializable]
public class LeverScript : MonoBehaviour
{
    public Material greencolor;
    public Material redcolor;
    public Transform door;
    public Transform button;
    public bool leveron;
    private float LOCKTIME;
    private bool locked;
    public LeverScript()
    {
        this.LOCKTIME = 1f;
    }
    public virtual void Start()
    {
    }
    private void unlockDoor()
    {
        this.locked = false;
    }
    private void closeDoor()
    {
        this.locked = true;
        ((OpenDoorScript) door.GetComponent(typeof(OpenDoorScript))).closeDoor();
        ((Renderer)button.GetComponent(typeof(MeshRenderer)) as MeshRenderer).material = this.redcolor;
        this.leveron = false;
        ((MonoBehaviour) this).Invoke("unlockDoor", this.LOCKTIME);
    }
    private void openDoor()
    {
        this.locked = true;
        ((OpenDoorScript) door.GetComponent(typeof(OpenDoorScript))).openDoor();
        ((Renderer)button.GetComponent(typeof(MeshRenderer)) as MeshRenderer).material = this.greencolor;
        this.leveron = true;
        ((MonoBehaviour) this).Invoke("unlockDoor", this.LOCKTIME);
    }
    public virtual void OnCollisionEnter(Collision collision)
    {
        LeverScript self = this;
        if ((((Component) (collision.transform)).tag.Contains("Player")))
            if( !( this.locked ) )
                if( this.leveron )
                    self.closeDoor();
                else
                    self.openDoor();
    }
}
