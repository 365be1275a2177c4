/*
 * Scrolls the texture of the LineRenderer's material 8 units per second along negative x so the
 * sight appears to move.
 */
using UnityEngine;
using System;

[Serializable]
public class LaserSightScript : MonoBehaviour {

    private LineRenderer _sight;

    public virtual void Start() {

        _sight = (LineRenderer) this.GetComponent(typeof(LineRenderer));


    }

    public virtual void Update() {

        _sight.material.mainTextureOffset = new Vector2(_sight.material.mainTextureOffset.x + Time.deltaTime * -8f, _sight.material.mainTextureOffset.y);
        // C# % keeps the sign, so the offset wraps within (-100, 0] instead of growing without
        // limit.
        _sight.material.mainTextureOffset = new Vector2(_sight.material.mainTextureOffset.x % 100, _sight.material.mainTextureOffset.y);
    }
}
