/*
 * Adds nitrogen to a player standing in this barrel's trigger, NITROGEN_RATE units each time more
 * than NITROGEN_FIRERATE seconds have built up, and marks the barrel on the minimap at Start.
 */
using System;
using UnityEngine;

[Serializable]
public class NitrogenBarrelScript : MonoBehaviour
{
    private float NITROGEN_FIRERATE = 0.5f;
    private int NITROGEN_RATE = 3;
    private float tfire;

    public virtual void OnTriggerStay(Collider other)
    {
        // The timer grows for every collider in the trigger, not only the player, and is reset
        // only after a payout.
        this.tfire += Time.deltaTime;
        if (!other.tag.Equals("Player") || this.tfire <= this.NITROGEN_FIRERATE)
            return;
        ((WeaponControllerScript) other.GetComponent(typeof (WeaponControllerScript))).addNitrogen(this.NITROGEN_RATE);
        this.tfire = 0;
    }

    public virtual void Start()
    {
        ((MiniMapScript) UnityEngine.GameObject.Find("MiniMap").transform.FindChild("Map").GetComponent(typeof (MiniMapScript))).renderNitrogenAt(transform.position);
    }

    public virtual void Main()
    {
    }
}
