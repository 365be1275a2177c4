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
		ATTACH_MASS = 0.3f;
		DETACH_MASS = 10000f;
	}
	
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
	
	public virtual void  setDirection(Vector3 v)
	{
		if(GameObject.Find("Player"))
		{
			direction = GameObject.Find("Player").transform.forward.normalized;
			direction *= hookheadspeed;
		}
	}
}
