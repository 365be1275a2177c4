/*
 * Moves a top-down player each frame and spends a shared resistance pool. Keys push the Rigidbody
 * along world X and Z, and the body turns toward the mouse point on a horizontal plane. Sprinting
 * and the lit flashlight drain resistance through removeResistance, and it refills only while not
 * sprinting, capped at maxresistance. Start must run first: it caches the Rigidbody, warps to the
 * respawn point and schedules minimap updates. Other keys toggle the flashlight, minimap,
 * inventory and tutorials.
 */
using UnityEngine;

[System.Serializable]
public class PlayerControllerScript : MonoBehaviour {
 public AudioSource audios;	
 private Rigidbody rb;	
 private bool flashlight_on;	
 public GameObject flashlight_trigger;	
 		
 public float deceleration;
 public float acceleration;
 public float speed;
 public float maxspeed;
 public float maxspeedrunning;
 /// <summary>
 /// Update resets maxspeed to this base cap every frame, and sprinting adds maxspeedrunning on top.
 /// </summary>
 private float MAXSPEED_WALKING = 3;
 		
 public float resistance;
 public float maxresistance;
 public ParticleSystem PSCore;
 public ParticleSystem PSCoreEdge;
 public TrailRenderer trail;
 public Light flashlight;
 public Light lightcore;
 public AudioClip flashlight_onclip;
 public AudioClip flashlight_offclip;
 public Transform minimap;
 public float PLAYER_NORMAL_ROTATION_SPEED = 10f;
 public float PLAYER_ATTACHED_ROTATION_SPEED = 1f;
 /// <summary>
 /// Set from the two constants above by setNormalRotationSpeed and used as the per-second Slerp
 /// rate in Update.
 /// </summary>
 private float rotationspeed = 10f;
 		

  
	/// <summary>
	/// The on clip loops quietly at raised pitch, and the off clip plays once at pitch and volume
	/// 1. Stopping first lets the clip be swapped.
	/// </summary>
	private void  playFlashlightSound ( bool b   ){
		if ( b  ){
			audios.Stop ();
			audios.pitch = 1.5f;
			audios.volume = 0.3f;
			audios.clip = flashlight_onclip;
			audios.loop = true;
			audios.Play ();
		}
		else {
			audios.pitch = 1;
			audios.volume = 1;
			audios.Stop ();
			audios.clip = flashlight_offclip;
			audios.loop = false;
			audios.Play ();
		}
	}
	/// <summary>
	/// Runs only through InvokeRepeating in Start, which calls it by name.
	/// </summary>
	private void  updateMapPosition (  ){
		// Update the minimap data position 
		((MiniMapScript)minimap.GetComponent (typeof(MiniMapScript))).setPlayerPosition (transform.position);
	}
	
	// Use this for initialization 
	public virtual void  Start (  ){
		// The player survives scene loads, so Update looks the minimap up again whenever the
		// stored reference is gone.
		DontDestroyOnLoad ( gameObject );
		rotationspeed =  PLAYER_NORMAL_ROTATION_SPEED;
		rb = (Rigidbody)GetComponent (typeof(Rigidbody));
		flashlight_on = false;
		((OnLevelLoadedScript)GetComponent (typeof(OnLevelLoadedScript))).warpToRespawn ();
		
		minimap = GameObject.Find ("MiniMap").transform.FindChild ("Map");
		
		// The first update comes after 10 seconds, then one per second.
		InvokeRepeating ("updateMapPosition" , 10 , 1);
		
	}
	
	/// <summary>
	/// True picks the normal turn rate and false the slower attached rate.
	/// </summary>
	public virtual void  setNormalRotationSpeed ( bool b   ){
		if ( b  )
			rotationspeed = PLAYER_NORMAL_ROTATION_SPEED;
		else
			rotationspeed = PLAYER_ATTACHED_ROTATION_SPEED;
	}
	
	public virtual float  getResistance (  ){
		return resistance;
	}
	
	/// <summary>
	/// Setting a new cap also refills resistance to that cap.
	/// </summary>
	public virtual void  setMaxResistance ( float r   ){
		maxresistance = r;
		resistance = maxresistance;
	}
	
	public virtual float  getMaxResistance (  ){
		return maxresistance;
	}
	public virtual void  setMaxSpeedRunning ( float s   ){
		maxspeedrunning = s;
	}
	
	public virtual float  getVelocityMagnitude (  ){
		return rb.velocity.magnitude;
	}
	
	/// <summary>
	/// Returns the signed X component, which is negative when moving toward negative X.
	/// </summary>
	public virtual float  getVelocityMagnitudeX (  ){
		return rb.velocity.x;
	}
	
	public virtual float  getVelocityMagnitudeZ (  ){
		return rb.velocity.z;
	}
	
	/// <summary>
	/// Skipped when the power-up stats report no resistance. The result is clamped at 0.
	/// </summary>
	private void  removeResistance ( float res   ){
		if ( ! ((PlayerPowerUpStatsScript)GetComponent (typeof(PlayerPowerUpStatsScript))).isNoResistance ) {
			resistance -= res;
			if ( ! (resistance >= 0) ) resistance =  0;
		}
	}
	
	// Update is called once per frame 
	public virtual void  Update (  ){
		if ( ! minimap ) minimap = GameObject.Find ("MiniMap").transform.FindChild ("Map");
		 
		
		ParticleSystem.Particle[] p = null;
		int i; int numOfParticles;
		
		maxspeed = MAXSPEED_WALKING;
		// Sprinting needs resistance above 0 and drains 10 per second. With maxresistance 100, a
		// full sprint lasts 10 seconds, and refilling at 12 per second takes about 8.3 seconds.
		if ( Input.GetKey (KeyCode.LeftShift) && ! ( resistance <= 0 )  ){
			maxspeed += maxspeedrunning;
			removeResistance ( 10 * Time.deltaTime );
			trail.enabled = true;
		}
		else {
			resistance += 12 * Time.deltaTime;
			trail.enabled = false;
			if ( ! (resistance <= maxresistance) ) resistance =  maxresistance;
		}
		
		// Diagonal pairs are tested before single keys, and the else-if chain lets one branch act
		// per frame. Each branch adds speed*deltaTime*acceleration per axis, for example 5*0.02*2
		// = 0.2, so diagonals push on two axes. Pushes stop once the full velocity magnitude,
		// including Y, reaches maxspeed. After the chain, the Lerp toward zero removes about
		// deceleration*deltaTime of the velocity each frame.
		if ( Input.GetKey (KeyCode.W) && Input.GetKey (KeyCode.A)  ){
			if ( ! (rb.velocity.magnitude >= maxspeed)  ){
				rb.velocity = new Vector3 ( rb.velocity.x - ( speed * Time.deltaTime * acceleration ) , rb.velocity.y , rb.velocity.z );
				rb.velocity = new Vector3 ( rb.velocity.x , rb.velocity.y , rb.velocity.z + ( speed * Time.deltaTime * acceleration ) );
			}
		}
		else
		if ( Input.GetKey (KeyCode.W) && Input.GetKey (KeyCode.D)  ){
			if ( ! (rb.velocity.magnitude >= maxspeed)  ){
				rb.velocity = new Vector3 ( rb.velocity.x + ( speed * Time.deltaTime * acceleration ) , rb.velocity.y , rb.velocity.z );
				rb.velocity = new Vector3 ( rb.velocity.x , rb.velocity.y , rb.velocity.z + ( speed * Time.deltaTime * acceleration ) );
			}
		}
		else
		if ( Input.GetKey (KeyCode.S) && Input.GetKey (KeyCode.A)  ){
			if ( ! (rb.velocity.magnitude >= maxspeed)  ){
				rb.velocity = new Vector3 ( rb.velocity.x - ( speed * Time.deltaTime * acceleration ) , rb.velocity.y , rb.velocity.z );
				rb.velocity = new Vector3 ( rb.velocity.x , rb.velocity.y , rb.velocity.z - ( speed * Time.deltaTime * acceleration ) );
			}
		}
		else
		if ( Input.GetKey (KeyCode.S) && Input.GetKey (KeyCode.D)  ){
			if ( ! (rb.velocity.magnitude >= maxspeed)  ){
				rb.velocity = new Vector3 ( rb.velocity.x + ( speed * Time.deltaTime * acceleration ) , rb.velocity.y , rb.velocity.z );
				rb.velocity = new Vector3 ( rb.velocity.x , rb.velocity.y , rb.velocity.z - ( speed * Time.deltaTime * acceleration ) );
			}
		}
		else
		if ( Input.GetKey (KeyCode.W)  ){
			if ( ! (rb.velocity.magnitude >= maxspeed)  ){
				rb.velocity = new Vector3 ( rb.velocity.x , rb.velocity.y , rb.velocity.z + ( speed * Time.deltaTime * acceleration ) );
			}
		}
		else
		if ( Input.GetKey (KeyCode.A)  ){
			if ( ! (rb.velocity.magnitude >= maxspeed)  ){
				rb.velocity = new Vector3 ( rb.velocity.x - ( speed * Time.deltaTime * acceleration ) , rb.velocity.y , rb.velocity.z );
			}
		}
		else
		if ( Input.GetKey (KeyCode.S)  ){
			if ( ! (rb.velocity.magnitude >= maxspeed)  ){
				rb.velocity = new Vector3 ( rb.velocity.x , rb.velocity.y , rb.velocity.z - ( speed * Time.deltaTime * acceleration ) );
			}
		}
		else
		if ( Input.GetKey (KeyCode.D)  ){
			if ( ! (rb.velocity.magnitude >= maxspeed)  ){
				rb.velocity = new Vector3 ( rb.velocity.x + ( speed * Time.deltaTime * acceleration ) , rb.velocity.y , rb.velocity.z );
			}
		}
		// Player Deceleration alpha
		rb.velocity = Vector3.Lerp ( rb.velocity , Vector3.zero , Time.deltaTime * deceleration );
		
		
		// The plane is horizontal through the player, so the mouse ray hits it at the player's
		// height and the look direction stays level.
		var  xzPlane = new Plane ( Vector3.up  ,  transform.position );
		var  camRay = Camera.main.ScreenPointToRay ( Input.mousePosition );
		var  rayDistance = 0f;
		if ( xzPlane.Raycast ( camRay  ,  out rayDistance )  ){
			var  mousePosInWorld = camRay.GetPoint ( rayDistance );
			var  rotation = Quaternion.LookRotation ( mousePosInWorld - transform.position );
			// Each frame turns the fraction rotationspeed*deltaTime of the remaining angle, for
			// example 10*0.02 = 0.2.
			transform.rotation =  Quaternion.Slerp ( transform.rotation , rotation , rotationspeed * Time.deltaTime );
			// Set fixed x and z euler angle rotations 
			transform.rotation = new Quaternion ( 0 , transform.rotation.y , transform.rotation.z , transform.rotation.w );
			// Zeroing the X and Z quaternion components leaves only the turn about the vertical
			// axis.
			transform.rotation = new Quaternion ( transform.rotation.x , transform.rotation.y , 0 , transform.rotation.w );
		}
		// E flips the state. The sound and the trigger object's active flag follow the new value.
		if ( Input.GetKeyDown (KeyCode.E)  ){
			flashlight_on = ! flashlight_on;
			playFlashlightSound ( flashlight_on );
			flashlight_trigger.active =  flashlight_on;
		}
		if ( flashlight_on  ){
			// While lit and resistance is above 0, every live particle in both systems gets a
			// random sideways and fixed upward velocity, and resistance drains 12.5 per second. At
			// 0 the flashlight turns itself off through the same steps as the E key.
			if ( ! ( resistance <= 0 )  ){
				p = new ParticleSystem.Particle[	PSCore.particleCount];
				numOfParticles = PSCore.GetParticles ( p );
				for ( i = 0; i < numOfParticles; i++ ){
					p[i].velocity = new Vector3 ( Random.Range ( -0.8f , 0.8f ) , 0.4f , 0 );
				}
				PSCore.SetParticles ( p , numOfParticles );
				
				p = new ParticleSystem.Particle[PSCoreEdge.particleCount];
				numOfParticles = PSCoreEdge.GetParticles ( p );
				for ( i = 0; i < numOfParticles; i++ ){
					p[i].velocity = new Vector3 ( Random.Range ( -0.5f , 0.5f ) , 0.4f , 0 );
				}
				PSCoreEdge.SetParticles ( p , numOfParticles );
				removeResistance ( 12.5f * Time.deltaTime );
				flashlight.intensity = 6;
			}
			else {
				flashlight_on = ! flashlight_on;
				playFlashlightSound ( flashlight_on );
				flashlight_trigger.active =  flashlight_on;
			}
		}
		else {
			// The light stays dark whenever the flashlight is off, including right after it ran
			// out of resistance.
			flashlight.intensity = 0;
		} // off 
		
		// minimap 
		if ( Input.GetKeyDown (KeyCode.M)  ) minimap.gameObject.SetActive ( ! minimap.gameObject.active );
		
		// inventory 
		if ( Input.GetKeyDown (KeyCode.I)  ){
			((InventoryUIManager)GameObject.Find ("InventoryUserInterface").GetComponent (typeof(InventoryUIManager))).toggleInventoryPanel ();
			((WeaponControllerScript)GetComponent (typeof(WeaponControllerScript))).setWeaponsLock ( ((InventoryUIManager)GameObject.Find ("InventoryUserInterface").GetComponent (typeof(InventoryUIManager))).isShowingInventoryPanel () );
		}
		// tutorials 
		if ( Input.GetKeyDown (KeyCode.H)  ) StartCoroutine (((MessageSystemScript)GameObject.Find ("MessageSystem").GetComponent (typeof(MessageSystemScript))).showTutorial_ENG ());
		// H starts the English tutorial coroutine and J the Spanish one, both on the MessageSystem
		// object.
		if ( Input.GetKeyDown (KeyCode.J)  ) StartCoroutine (((MessageSystemScript)GameObject.Find ("MessageSystem").GetComponent (typeof(MessageSystemScript))).showTutorial_ESP ());
	}
}
