/*
 * Toggles a door when a Player-tagged body hits the lever. openDoor and closeDoor call the door's
 * OpenDoorScript, recolour the button green or red and flip leveron. A one-second lock, released
 * by a delayed unlockDoor, ignores further hits until then.
 */
using System;
using UnityEngine;
[Serializable]
public class LeverScript : MonoBehaviour
{
    public Material greencolor;
    public Material redcolor;
    public Transform door;
    public Transform button;
    /// <summary>
    /// Decides whether the next hit closes or opens.
    /// </summary>
    public bool leveron;
    /// <summary>
    /// Seconds before the lever accepts another hit.
    /// </summary>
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
        ((MeshRenderer)button.GetComponent(typeof(MeshRenderer))).material = this.redcolor;
        this.leveron = false;
        // Invoke looks the method up by name, so renaming unlockDoor breaks the unlock.
        this.Invoke("unlockDoor", this.LOCKTIME);
    }
    private void openDoor()
    {
        this.locked = true;
        ((OpenDoorScript) door.GetComponent(typeof(OpenDoorScript))).openDoor();
        ((MeshRenderer)button.GetComponent(typeof(MeshRenderer))).material = this.greencolor;
        this.leveron = true;
        this.Invoke("unlockDoor", this.LOCKTIME);
    }
    public virtual void OnCollisionEnter(Collision collision)
    {
        if ((collision.transform.tag.Contains("Player")))
            if( !( this.locked ) )
                if( this.leveron )
                    this.closeDoor();
                else
                    this.openDoor();
    }
}
