/*
 * Every RateTime seconds, nudges each enabled Euler axis to a random angle within ±offset of its
 * current value. Each call starts from the present rotation, so the changes add up over time
 * instead of staying near the starting pose.
 */
using UnityEngine;
using System;

[Serializable]
public class ChangeRotationRandomScript : MonoBehaviour {

    public float RateTime;

    public float offset;
    public bool RotateX = false;
    public bool RotateY = false;
    public bool RotateZ = false;

    /// <summary>
    /// The axes are handled one after another, and each reads transform.rotation again, so a later
    /// axis sees the earlier changes.
    /// </summary>
    public virtual void doRotation() {

        if (RotateX)
        {
            // For example, x = 30 with offset 5 yields a new x between 25 and 35.
            float eulo = UnityEngine.Random.Range(transform.rotation.eulerAngles.x - offset, transform.rotation.eulerAngles.x + offset);

            Quaternion rot = transform.rotation;
            Vector3 here = rot.eulerAngles;
            here.x = eulo;
            rot.eulerAngles = here;

            transform.rotation = rot;

        }
        if (RotateY)
        {
            float eulo = UnityEngine.Random.Range(transform.rotation.eulerAngles.y - offset, transform.rotation.eulerAngles.y + offset);

            Quaternion rot = transform.rotation;
            Vector3 here = rot.eulerAngles;
            here.y = eulo;
            rot.eulerAngles = here;

            transform.rotation = rot;

        }
        if (RotateZ)
        {
            float eulo = UnityEngine.Random.Range(transform.rotation.eulerAngles.z - offset, transform.rotation.eulerAngles.z + offset);

            Quaternion rot = transform.rotation;
            Vector3 here = rot.eulerAngles;
            here.z = eulo;
            rot.eulerAngles = here;

            transform.rotation = rot;

        }
    }


    // Use this for initialization
    public virtual void Start() {

        // Starts repeating at once, and calls the method by name, so the string must match
        // doRotation.
        InvokeRepeating("doRotation", 0f, RateTime);

    }
}
