/*
 * Holds the player's power-up flags, which PowerUpScript reads before granting a power-up. Each
 * PowerUp method sets its flag and uses Invoke to schedule the matching PowerDown method after the
 * duration, which clears the flag. Invisibility also changes the core particles, hides the mesh
 * and swaps the tag, and PowerDownInvisible restores all of these. Army spawns allies and fire
 * mode attaches a fire object.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerPowerUpStatsScript : MonoBehaviour {

    public Transform fireFriendly;
    public Transform playerAlly;


    public bool isInmortal = false;
    public bool isNoEnergy = false;
    public bool isFireMode = false;
    public bool isBasicMachineGun = false;
    public bool isInvisible = false;
    public bool isArmy = false;
    public bool isNoResistance = false;

    public ParticleSystem PlayerPsCore;
    public ParticleSystem PlayerPsCoreEdge;
    public MeshRenderer PlayerMeshCore;

    public Material normalPSMaterial;
    public Material InvisiblePSMaterial;


    private void PowerDownInmortal() {
        isInmortal = false;

    }

    private void PowerDownEnergy() {
        isNoEnergy = false;
    }

    private void PowerDownFireMode() {
        isFireMode = false;
    }

    private void PowerDownBasicMachineGun() {
        isBasicMachineGun = false;
    }

    /// <summary>
    /// Undoes each visual change that PowerUpInvisible makes: particle size, simulation space,
    /// colour, material, the edge effect and the mesh.
    /// </summary>
    private void PowerDownInvisible() {
        isInvisible = false;

        PlayerPsCore.startSize = 0.06f;
        PlayerPsCore.simulationSpace = ParticleSystemSimulationSpace.Local;
        PlayerPsCore.startColor = new Color32(105, 99, 255, 255);

        ((Renderer) PlayerPsCore.GetComponent(typeof(Renderer))).material = normalPSMaterial;

        PlayerPsCore.Play();
        PlayerPsCoreEdge.Play();

        PlayerMeshCore.enabled = true;

        // Other scripts match the "Player" tag, for example pickups and pipe triggers, so the
        // player is ignored by them until this tag is restored.
        this.tag = "Player";
    }

    private void PowerDownArmy() {

        isArmy = false;
    }

    private void PowerDownNoResistance() {

        isNoResistance = false;

    }


    public virtual void PowerUpNoResistance(float duration) {
        isNoResistance = true;

        // Invoke calls by name, so each string must match its PowerDown method exactly.
        Invoke("PowerDownNoResistance", duration);
    }

    public virtual void PowerUpArmy(float duration) {

        isArmy = true;

        Invoke("PowerDownArmy", duration);

        Transform clone;

        // Seven allies are spawned within ±1 on x and z, and each is destroyed after the duration,
        // so they disappear together with the flag.
        for (int i = 0; i < 7; i++)
        {
            clone = Instantiate(playerAlly, this.transform.position + new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, UnityEngine.Random.Range(-1f, 1f)), Quaternion.identity) as Transform;

            Destroy(clone.gameObject, duration);
        }
    }

    public virtual void PowerUpInvisible(float duration) {
        isInvisible = true;

        Invoke("PowerDownInvisible", duration);

        PlayerPsCore.startSize = 0.1f;
        // World simulation space leaves particles behind as the player moves, unlike the Local
        // space that PowerDownInvisible restores.
        PlayerPsCore.simulationSpace = ParticleSystemSimulationSpace.World;
        PlayerPsCore.startColor = new Color32(28, 19, 255, 255);

        PlayerPsCoreEdge.Stop();
        PlayerPsCore.Play();
        
        ((Renderer) PlayerPsCore.GetComponent(typeof(Renderer))).material = InvisiblePSMaterial;

        PlayerMeshCore.enabled = false;

        // While the tag is "PlayerAlly", triggers that check for "Player" no longer react to the
        // player.
        this.tag = "PlayerAlly";
    }

    public virtual void PowerUpBasicMachineGun(float duration) {
        isBasicMachineGun = true;

        Invoke("PowerDownBasicMachineGun", duration);
    }

    public virtual void PowerUpInmortal(float duration) {
        isInmortal = true;

        Invoke("PowerDownInmortal", duration);
    }

    public virtual void PowerUpEnergy(float duration) {
        isNoEnergy = true;


        Invoke("PowerDownEnergy", duration);

    }

    public virtual void PowerUpFireMode(float duration) {
        isFireMode = true;

        Transform clone = Instantiate(fireFriendly, this.transform.position, fireFriendly.transform.rotation) as Transform;

        // Parenting makes the fire object follow the player, and nothing here destroys it when the
        // power-up ends.
        clone.SetParent(transform);

        Invoke("PowerDownFireMode", duration);
    }
}
