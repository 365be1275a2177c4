/*
 * Drives a UI radial timer by raising the material's _Cutoff from 0 to 1 over the length given to
 * setDuration. setDuration also turns updating on and destroys the object when time runs out.
 */
using UnityEngine;
using System;

[Serializable]
public class CircleTimerScript : MonoBehaviour {

    private float _duration;
    private float _tparam;
    private bool _isActive;

    private Material mat;

    public virtual void setDuration(float duration) {
        _duration = duration;
        _isActive = true;
        Destroy(this.gameObject, duration);
    }

    public virtual void Start() {

        _tparam = 0;

        // The material is copied so that this timer's _Cutoff does not change other images that
        // share the original material.
        mat = new Material(((UnityEngine.UI.RawImage) this.GetComponent(typeof(UnityEngine.UI.RawImage))).material);
        ((UnityEngine.UI.RawImage) this.GetComponent(typeof(UnityEngine.UI.RawImage))).material = mat;


    }

    public virtual void Update() {

        if (_isActive)
        {
            _tparam += Time.deltaTime;

            // With a duration of 10, after 2.5 seconds _Cutoff is 0.25; before setDuration is
            // called, _isActive is false, so no division takes place.
            mat.SetFloat("_Cutoff", _tparam / _duration);
        }
    }
}
