/*
 * Makes a mine that arms when a solid enemy collider enters its trigger, then half a second later
 * spawns a damaging explosion and hides itself. OnTriggerEnter sets the one-shot destroyed flag
 * and schedules spawnExplosion by name; spawnExplosion passes the damage to the explosion and
 * calls Destruction for the sound, particles and scorch decal.
 */
using UnityEngine;
using System;

[Serializable]
public class MineScript : MonoBehaviour
{
	static private float EXPLOSION_DECAL_TTL = 30f;
	
	private bool destroyed;
	
	public float damage;
	public AudioClip destructionsound;
	public AudioClip activationsound;
	public ParticleSystem destructionPS;
	public Transform explosion;
	public Transform explosiondecal;
	
	private Collider obj;
	
	/// <summary>
	/// Hides the mine and removes its lights at once, but leaves the object in the scene for five
	/// more seconds. The decal is lifted 0.02 units above the mine's position and lasts
	/// EXPLOSION_DECAL_TTL seconds.
	/// </summary>
	new public void Destruction() {
			
		Destroy( transform.gameObject, 5 );
			
		// Remove the renderer
		(GetComponent(typeof(MeshRenderer)) as MeshRenderer).enabled = false;
		
		Component[] lights = GetComponentsInChildren(typeof(Light));
		for (int k1 = 0; k1 < lights.Length; k1++) {
			Destroy(lights[k1]);
		}
		
		// Play exploding sound...
		AudioSource.PlayClipAtPoint( destructionsound, transform.position );
		
		// particles
		destructionPS.Play();
		
		Transform bdc = null;
		
		// Instantiate explosion decal
		bdc = Instantiate(explosiondecal, transform.position + new Vector3(0,0.02f,0), explosiondecal.rotation) as Transform;
		Destroy( bdc.gameObject, EXPLOSION_DECAL_TTL );
	}
	
	/// <summary>
	/// Damage is truncated to an int, so 250.0 becomes 250.
	/// </summary>
	new public void spawnExplosion() {
		// Create mine explosion
		
		// Instantiate the explosion
		Transform t = Instantiate(explosion, this.transform.position, Quaternion.identity ) as Transform;
		(t.GetComponent(typeof(ExplosionScript)) as ExplosionScript).setDamage( (int)damage );
		
		Destruction();
	}

	new public void OnTriggerEnter(Collider other) {
		// The tag only needs to contain "Enemy", and trigger colliders are ignored. Once the flag
		// is set, later entries do nothing.
		if ((destroyed == false) && (other.gameObject.tag.Contains("Enemy") == true) && (other.isTrigger == false) ) {
			// Can be destroyed
			obj = other;
			destroyed = true;
				
			// Play activation sound...
			AudioSource.PlayClipAtPoint( activationsound, transform.position );
			
			Invoke("spawnExplosion", 0.5f);
		}
	}
	
	public void Start() {
		destructionPS.Stop();
		
		destroyed = false;
		
		// Overwrites any damage value set in the Inspector.
		damage = 250.0f;

	}
	
	public void Update() {
	}
}
