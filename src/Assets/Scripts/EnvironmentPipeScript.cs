/*
 * Switches the mesh to materials[1] while an object tagged "Player" is inside the trigger and back
 * to materials[0] when it leaves, so the array needs at least two entries.
 */
using UnityEngine;
using System;

[Serializable]
public class EnvironmentPipeScript : MonoBehaviour {

    public Material[] materials;

    public virtual void OnTriggerEnter(Collider other) {

        if (other.tag.Equals("Player")) {

            ((MeshRenderer) this.GetComponent(typeof(MeshRenderer))).material = materials[1];


        }
    }

    public virtual void OnTriggerExit(Collider other) {

        if (other.tag.Equals("Player")) {

            ((MeshRenderer) this.GetComponent(typeof(MeshRenderer))).material = materials[0];

        }


    }
}
