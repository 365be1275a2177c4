/*
 * Moves a projectile at a fixed speed along a stored direction, damages or bounces on collision,
 * and removes itself with sound and particles after a hit or a time limit. Start schedules the
 * timed Destruction, and Update pushes the stored velocity into the Rigidbody each frame. Once
 * Destruction has run, the destroyed flag stops both collision handling and the velocity updates.
 */
using System;
using UnityEngine;

[Serializable]
public class BulletScript : MonoBehaviour
{
	public BulletScript()
	{
		BULLET_TTL = 2f;
	}

	/// <summary>
	/// Normalizes, then scales by bulletspeed, so the stored vector is the velocity itself; (3,0,4)
	/// with speed 10 becomes (6,0,8).
	/// </summary>
	public virtual void setDirection(Vector3 v)
	{
		v = Vector3.Normalize(v);
		v *= bulletspeed;
		direction = v;
	}
	
	public virtual void doBounce()
	{
		// Reverses the travel, then turns it up to 15 degrees either way about the vertical axis;
		// setDirection then restores the speed.
		direction = -direction;
		
		// randomize bounce
		direction = Quaternion.AngleAxis(UnityEngine.Random.Range(-15f, 15f), Vector3.up) * direction;
		
		setDirection(direction);
		gameObject.layer = 7;
		AudioSource.PlayClipAtPoint(bounce_clip, transform.position);
	}
	
	public virtual void OnCollisionEnter(Collision other)
	{
		if( !destroyed ){
			// Tags are tested in this order and mostly by substring, so a tag containing both
			// "Enemy" and "Shield" counts as an enemy. Terrain contacts are ignored, and any other
			// tag destroys the bullet.
			if( other.collider.tag.Contains("Enemy") ){
				other.gameObject.SendMessage("doDamage", damage, SendMessageOptions.DontRequireReceiver);
				Destruction();
			}else if(other.gameObject.tag.Contains("PlayerAlly")){
				other.gameObject.SendMessage("doDamage", damage);
				Destruction();
			}else if( other.gameObject.tag.Equals("Player") ){
				other.gameObject.SendMessage("doDamage", damage, SendMessageOptions.DontRequireReceiver);
				Destruction();
			}else if( other.gameObject.tag.Contains("Shield") ){
				doBounce();
			}else if( !other.gameObject.tag.Equals("Terrain") ){
				Destruction();
			}	
		}
	}
	
	public virtual void Destruction()
	{
		destroyed = true;
		// Cancels the timed call scheduled in Start, so Destruction does not run a second time.
		CancelInvoke();
		((Rigidbody)GetComponent(typeof(Rigidbody))).velocity = Vector3.zero;
		((Collider)GetComponent(typeof(Collider))).enabled = false;
		((MeshRenderer)GetComponent(typeof(MeshRenderer))).enabled = false;
		AudioSource.PlayClipAtPoint(destructionsound, transform.position);
		destructionPS.Play();
		// The object outlives the hit by the particle duration, so the effect can finish.
		Destroy(gameObject, destructionPS.duration);
	}
	
	public virtual void setDamage(float d)
	{
		damage = d;
	}
	
	public virtual void Start()
	{
		// BULLET_TTL is 2 seconds from the constructor unless the serialized field is set
		// elsewhere.
		Invoke("Destruction",BULLET_TTL);
		destroyed = false;
		destructionPS.Stop();
		AudioSource.PlayClipAtPoint(instantiatesound, transform.position);
	}
	
	public virtual void Update()
	{
		// The velocity is reasserted every frame, so physics responses cannot change the bullet's
		// speed or heading while it is alive.
		if( !destroyed )((Rigidbody)GetComponent(typeof(Rigidbody))).velocity = direction;
	}
	
	public Vector3 direction;
	
	public ParticleSystem destructionPS;
	
	public float damage;
	
	public AudioClip instantiatesound;
	
	public AudioClip destructionsound;
	
	private bool destroyed;
	
	public float bulletspeed;
	
	public AudioClip bounce_clip;
	
	public float BULLET_TTL;
}
