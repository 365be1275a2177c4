/*
 * A projectile mine: setDirection launches it, and on its first hit with anything not tagged
 * Player it sticks to and follows that object. EXPLOSION_TIME seconds later it spawns an explosion
 * carrying its damage and removes itself.
 */
using UnityEngine;

[System.Serializable]
public class StickyMineScript : MonoBehaviour {
	public float speed = 6f;
	public float EXPLOSION_TIME = 2f;
	public AudioClip stickclip;
	public AudioClip destructionsound;
	public ParticleSystem destructionPS;
	public Transform explosion;
	private float damage;
	private bool stuck;
	private Transform target;
	private Vector3 offset;

	public virtual void setDirection(Vector3 v){
		// Normalizing makes the launch speed equal speed whatever the length of v; a zero v stays
		// zero.
		v = Vector3.Normalize(v);
		v *= speed;
		((Rigidbody)GetComponent(typeof(Rigidbody))).velocity = v;
	}

	public virtual void setDamage(float d){
		damage = d;
	}

	// Sticks to the first thing it hits, but the player, and explodes a while later.
	public virtual void OnCollisionEnter(Collision other){
		if(!stuck && !other.transform.tag.Contains("Player")){
			stuck = true;
			target = other.transform;
			// The offset is kept in world space, so Update follows the target's moves but not its
			// turns.
			offset = transform.position - target.position;
			((Rigidbody)GetComponent(typeof(Rigidbody))).isKinematic = true;
			AudioSource.PlayClipAtPoint(stickclip, transform.position);
			Invoke("spawnExplosion", EXPLOSION_TIME);
		}
	}

	public virtual void spawnExplosion(){
		Transform t = Instantiate(explosion, transform.position, Quaternion.identity) as Transform;
		(t.GetComponent(typeof(ExplosionScript)) as ExplosionScript).setDamage((int)damage);
		Destruction();
	}

	public virtual void Destruction(){
		(GetComponent(typeof(MeshRenderer)) as MeshRenderer).enabled = false;
		AudioSource.PlayClipAtPoint(destructionsound, transform.position);
		destructionPS.Play();
		Destroy(gameObject, destructionPS.duration);
	}

	public virtual void Start(){
		destructionPS.Stop();
	}

	public virtual void Update(){
		if(stuck && target) transform.position = target.position + offset;
	}
}
