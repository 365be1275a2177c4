using System;
using UnityEngine;

[Serializable]
public class CrateScript : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other)
	{
		if( other.gameObject.tag.Equals("Player") ){
			AudioSource.PlayClipAtPoint(takecrateclip, transform.position, 0.5f);
			int crateid = CRATE_ID;
			if ( 1 == crateid )
			{
				((WeaponControllerScript)(object)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(5, UnityEngine.Random.Range(3, 7));
				UnityEngine.Object.Destroy(gameObject);
			}
			else if ( 2 == crateid )
			{
				((WeaponControllerScript)(object)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(6, UnityEngine.Random.Range(1, 3));
				UnityEngine.Object.Destroy(gameObject);
			}
			else if ( 3 == crateid )
			{
				((WeaponControllerScript)(object)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(7, 1);
				UnityEngine.Object.Destroy(gameObject);
			}
			else if ( 4 == crateid )
			{
				((WeaponControllerScript)(object)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(8, UnityEngine.Random.Range(5, 16));
				UnityEngine.Object.Destroy(gameObject);
			}
			else if ( 5 == crateid )
			{
				((WeaponControllerScript)(object)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(9, UnityEngine.Random.Range(2, 7));
				UnityEngine.Object.Destroy(gameObject);
			}
			else if ( 6 == crateid )
			{
				((WeaponControllerScript)(object)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(10, UnityEngine.Random.Range(1, 4));
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		if( isOrb )transform.GetChild(0).rotation = Quaternion.Euler(90.0f, 90.0f, 0);
		transform.Rotate(new Vector3((float)(0), 45f * Time.deltaTime, (float)(0)));
	}
	
	public int CRATE_ID;
	
	public AudioClip takecrateclip;
	
	public bool isOrb;
}
