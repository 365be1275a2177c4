/*
 * A pickup that spins in place. When the player enters its trigger, it plays a sound, grants a
 * random amount of ammo for one weapon chosen by CRATE_ID, then destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class CrateScript : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other)
	{
		if( other.gameObject.tag.Equals("Player") ){
			AudioSource.PlayClipAtPoint(takecrateclip, transform.position, 0.5f);
			// CRATE_ID 1 to 6 maps to weapon indexes 5 to 10. Integer Random.Range excludes its
			// maximum, so crate 1 gives 3 to 6 rounds. Any other id plays the sound but leaves the
			// crate in place.
			if ( 1 == CRATE_ID )
			{
				((WeaponControllerScript)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(5, UnityEngine.Random.Range(3, 7));
				UnityEngine.Object.Destroy(gameObject);
			}
			else if ( 2 == CRATE_ID )
			{
				((WeaponControllerScript)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(6, UnityEngine.Random.Range(1, 3));
				UnityEngine.Object.Destroy(gameObject);
			}
			else if ( 3 == CRATE_ID )
			{
				((WeaponControllerScript)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(7, 1);
				UnityEngine.Object.Destroy(gameObject);
			}
			else if ( 4 == CRATE_ID )
			{
				((WeaponControllerScript)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(8, UnityEngine.Random.Range(5, 16));
				UnityEngine.Object.Destroy(gameObject);
			}
			else if ( 5 == CRATE_ID )
			{
				((WeaponControllerScript)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(9, UnityEngine.Random.Range(2, 7));
				UnityEngine.Object.Destroy(gameObject);
			}
			else if ( 6 == CRATE_ID )
			{
				((WeaponControllerScript)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(10, UnityEngine.Random.Range(1, 4));
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		// The child's world rotation is reset every frame, so an orb's child keeps a fixed
		// orientation while the parent spins 45 degrees per second about Y.
		if( isOrb )transform.GetChild(0).rotation = Quaternion.Euler(90.0f, 90.0f, 0);
		transform.Rotate(new Vector3(0, 45f * Time.deltaTime, 0));
	}
	
	public int CRATE_ID;
	
	public AudioClip takecrateclip;
	
	public bool isOrb;
}
