/*
 * Animates a door open or shut through its Animator. Unless leverDoor is set, it opens when a
 * Player or Enemy enters the trigger and closes when one leaves. Lever doors ignore the trigger
 * and change only through openDoor and closeDoor. The opened flag stops either animation from
 * restarting while the door is already in that state.
 */
using System;
using UnityEngine;

[Serializable]
public class OpenDoorScript : MonoBehaviour
{
    private bool opened;
    private Animator anim;
    public AudioClip opendoorclip;
    public bool leverDoor;

    /// <summary>
    /// Used for lever doors; unlike the trigger path it does not check opened, so a repeated call
    /// replays the animation and sound.
    /// </summary>
    public virtual void openDoor()
    {
        this.opened = true;
        this.anim.Play("opendoor");
        AudioSource.PlayClipAtPoint(this.opendoorclip, transform.position);
    }

    /// <summary>
    /// Closing plays no sound, only the "closedoor" state.
    /// </summary>
    public virtual void closeDoor()
    {
        this.opened = false;
        this.anim.Play("closedoor");
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (!this.leverDoor && !this.opened && (other.tag == "Player" || other.tag == "Enemy"))
        {
            this.opened = true;
            this.anim.Play("opendoor");
            AudioSource.PlayClipAtPoint(this.opendoorclip, transform.position);
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (!this.leverDoor && this.opened && (other.tag == "Player" || other.tag == "Enemy"))
        {
            this.opened = false;
            this.anim.Play("closedoor");
        }
    }

    public virtual void Start()
    {
        // Both animation state names must exist in this Animator.
        this.anim = (Animator) this.GetComponent(typeof (Animator));
        this.opened = false;
    }

    public virtual void Main()
    {
    }
}
