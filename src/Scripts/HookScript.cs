/*
 * A hook projectile that keeps its Rigidbody velocity at direction until attached, then holds it
 * at zero. Start plays the launch sound and uses Invoke to schedule destroyIfNotAttached after
 * TTL_NOT_ATTACHED seconds. That method removes the hook with a sound only if it is still
 * unattached at that moment.
 */
using UnityEngine;

[System.Serializable]
public class HookScript : MonoBehaviour
{
	public Vector3 direction;
	public AudioClip instantiatesound;
	public AudioClip attachsound;
	public AudioClip destructionsound;
	public float hookheadspeed;
	public Transform hook;
	private Transform hookinstance;
	public Transform hook_base;
	public Transform hook_top;
	public TrailRenderer trail;
	private Vector3 endpoint;
	private bool attached;
	private bool destroyed;
	public float TTL_NOT_ATTACHED;
	public float HOOK_RANGE;
	public float ATTACH_BREAK_FORCE;
	
	public HookScript()
	{
		HOOK_RANGE = 2f;
	}
	
	public virtual void  destroyIfNotAttached()
	{
		if(!attached)
		{
			AudioSource.PlayClipAtPoint(destructionsound, transform.position);
			Destroy(this.gameObject);
		}
	}
	
	/// <summary>
	/// The method first faces the hook toward v, zeroes the x and z parts of the rotation, then
	/// slerps back toward the full look rotation by 10·deltaTime. The velocity is the unit vector
	/// from the hook to v times hookheadspeed. For example, with a speed of 20 the hook moves at 20
	/// whether the target is 3 or 30 units away.
	/// </summary>
	public virtual void  setDirection(Vector3 v)
	{
		Quaternion rot = Quaternion.LookRotation(v - transform.position);
		transform.rotation = rot;
		
		int zeroX = 0;
		Quaternion rotX = transform.rotation;
		rotX.x = zeroX;
		transform.rotation = rotX;
		
		int zeroZ = 0;
		Quaternion rotZ = transform.rotation;
		rotZ.z = zeroZ;
		transform.rotation = rotZ;
		
		transform.rotation = Quaternion.Slerp(transform.rotation, rot, 10 * Time.deltaTime);
		
		v -= transform.position;
		v = Vector3.Normalize(v);
		v *= hookheadspeed;
		direction = v;
	}
	
	public virtual void  Start()
	{
		AudioSource.PlayClipAtPoint(instantiatesound, transform.position);
		Invoke("destroyIfNotAttached", TTL_NOT_ATTACHED);
	}
	
	public virtual void  Update()
	{
		// Velocity is written every frame, so physics impulses and gravity do not bend the flight
		// path.
		if(!attached)
			((Rigidbody) this.GetComponent(typeof(Rigidbody))).velocity = direction;
		else
			((Rigidbody) this.GetComponent(typeof(Rigidbody))).velocity = Vector3.zero;
	}
}
