/*
 * A grappling hook that flies along the Player's forward direction. The hook stays unattached
 * until HookHeadScript calls setAttached and then attachTo on a Powercube. While attached, it
 * holds the cube with a FixedJoint on hook and stays within HOOK_RANGE of the Player. Destruction
 * plays a sound, calls addAmmo(13, 1) on the Player's WeaponControllerScript if a Player exists,
 * and destroys the hook. Callers run detachJoint before Destruction so the held body's mass is
 * changed and the joint is removed.
 */
using UnityEngine;

[System.Serializable]
public partial class HookScriptv2 : MonoBehaviour
{
	public Vector3 direction;
	public AudioClip instantiatesound;
	public AudioClip attachsound;
	public AudioClip destructionsound;
	public float hookheadspeed;
	public Transform hook;
	public Transform hook_base;
	public Transform hook_top;
	public TrailRenderer trail;
	private bool attached;
	private bool destroyed;
	public float TTL_NOT_ATTACHED;
	public float HOOK_RANGE;
	public float ATTACH_BREAK_FORCE;
	public float ATTACH_MASS;
	public float DETACH_MASS;
	
	public HookScriptv2()
	{
		HOOK_RANGE = 2f;
		// The held body's mass is set to ATTACH_MASS while it is attached and to DETACH_MASS when
		// it is released, which leaves it very hard to push afterwards.
		ATTACH_MASS = 0.3f;
		DETACH_MASS = 10000f;
	}
	
	/// <summary>
	/// Invoke calls this by its string name from Start, so renaming it silently stops the timeout.
	/// </summary>
	public virtual void  destroyIfNotAttached()
	{
		if(!attached)
			Destruction();
	}
	
	public virtual void  setAttached(bool b)
	{
		attached = b;
		if(b)
		{
			trail.enabled = false;
			AudioSource.PlayClipAtPoint(attachsound, transform.position);
		}
	}
	
	public virtual bool isAttached()
	{
		return attached;
	}
	
	public virtual void  Destruction()
	{
		AudioSource.PlayClipAtPoint(destructionsound, transform.position);
		if(GameObject.Find("Player"))
			((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).addAmmo(13, 1);
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// This is kept so detachJoint can change the body's mass; it is null when nothing is held.
	/// </summary>
	private Rigidbody attachedbody;
	
	// The hook head holds the Powercube with a joint that breaks when pulled too hard.
	public virtual void  attachTo(Transform t)
	{
		attachedbody = (Rigidbody) t.GetComponent(typeof(Rigidbody));
		attachedbody.mass = ATTACH_MASS;
		// The joint goes on hook's GameObject, not on this one, which is why detachJoint looks it
		// up on hook.
		FixedJoint joint = (FixedJoint) hook.gameObject.AddComponent(typeof(FixedJoint));
		joint.connectedBody = attachedbody;
		joint.breakForce = ATTACH_BREAK_FORCE;
	}
	
	public virtual void  detachJoint()
	{
		FixedJoint joint = (FixedJoint) hook.GetComponent(typeof(FixedJoint));
		// Unity's object truthiness also treats already-destroyed objects as false, so repeated
		// detaches do nothing harmful.
		if(joint)
			Destroy(joint);
		if(attachedbody)
			attachedbody.mass = DETACH_MASS;
		attachedbody = null;
		// Clearing attached makes Update go back to driving the velocity from direction.
		attached = false;
	}
	
	public virtual void  Start()
	{
		AudioSource.PlayClipAtPoint(instantiatesound, transform.position);
		Invoke("destroyIfNotAttached", TTL_NOT_ATTACHED);
	}
	
	// Flies until it attaches; attached, the player pulls it along, no farther than HOOK_RANGE.
	public virtual void  Update()
	{
		if(!attached)
			((Rigidbody) this.GetComponent(typeof(Rigidbody))).velocity = direction;
		else
		{
			((Rigidbody) this.GetComponent(typeof(Rigidbody))).velocity = Vector3.zero;
			GameObject player = GameObject.Find("Player");
			// For example, with HOOK_RANGE 2 and the hook 5 units from the Player, the hook is
			// moved along the same line to exactly 2 units away.
			if(player && (transform.position - player.transform.position).magnitude > HOOK_RANGE)
				transform.position = player.transform.position + (transform.position - player.transform.position).normalized * HOOK_RANGE;
		}
	}
	
	/// <summary>
	/// The argument v is ignored. If no Player is found, direction keeps its previous value, which
	/// is Vector3.zero for a new hook.
	/// </summary>
	public virtual void  setDirection(Vector3 v)
	{
		if(GameObject.Find("Player"))
		{
			direction = GameObject.Find("Player").transform.forward.normalized;
			direction *= hookheadspeed;
		}
	}
}
