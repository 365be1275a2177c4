/*
 * Drives a player object's weapons and resources each frame. It reads the mouse buttons, the
 * scroll wheel and the F, Q, 1 and 2 keys, spawns shots, mines, shields, allies and nitrogen
 * decals from assigned prefabs, and spends the matching counters. Energy and nitrogen are clamped
 * counters changed through the add/remove methods, and trigger pickups refill energy or health.
 * Start must run before Update: it finds the Head child used as the spawn point, selects the first
 * weapon in each slot, fills energy and nitrogen, and sets the primary icon. Weapon slots are
 * plain ints compared against the index constants, and switching swaps RawImage icons found by
 * object name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class di : MonoBehaviour {
	
	private Transform head;
	
	public Light lightcore;
	
	public Transform basicbullet;
	
	public Transform bullet;
	
	public Transform energygrenade;
	
	public Transform mine;
	
	public Transform stickymine;
	
	public Transform firegrenade;
	public Transform ally;
	/// <summary>
	/// Every ally spawned so far, in spawn order; entries whose objects were destroyed stay in the
	/// list and are skipped by the truthiness checks in Update.
	/// </summary>
	private Array spawnedallies = new Array();
	/// <summary>
	/// Most recently spawned ally; it stays non-null after all allies are placed, which is what
	/// lets right-click switch from spawning to commanding.
	/// </summary>
	private Transform spawnedally;
	public Transform nitrogen;
	public ParticleSystem nitrogenPS;
	public Transform nitrogendecal;
	public Transform energyshield;
	public Transform energyexplosion;
	/// <summary>
	/// Index into the ENERGY_BASIC/LASER/GRENADE constants, kept in 0..2 by the switching code in
	/// Update.
	/// </summary>
	public int selectedweapon1;
	
	/// <summary>
	/// Index into the WEAPON_* constants, kept in 0..4 by the Q/2 switching code.
	/// </summary>
	private int selectedweapon2;
	
	/// <summary>
	/// Held-F time, counted only on frames that spawn a decal; once it passes NITROGEN_FIRERATE one
	/// unit of nitrogen is spent and it restarts at 0.
	/// </summary>
	private float tnitrogen;
	
	private float NITROGEN_FIRERATE = 0.075f;
	
	public int nnitrogen;
	
	public int energy;
	
	public int maxenergy;
	public AudioClip energysphereclip;
	public AudioClip healthsphereclip;
	public AudioClip noenergyclip;
	public ParticleSystem noenergyPS;
	public int nmines;
	
	public int nstickymines;
	
	public int nfiregrenades;
	
	public AudioClip placemine;
	
	public int nshields;
	
	public int nallies;
	
	private int MAXWEAPONS1 = 3;
	
	private int MAX_NITROGEN = 100;
	
	/// <summary>
	/// Seconds since the last basic shot, reset to 0 on each one.
	/// </summary>
	private float tfire;
	private float tnitrogendecal;
	
	private float NITROGEN_DECAL_FIRERATE = 0.025f;
	
	private float NITROGEN_DECAL_LIFETIME = 12;
	
	private int ENERGY_BASIC = 0;
	
	private int ENERGY_BASIC_DAMAGE = 8;
	
	private float ENERGY_BASIC_FIRERATE = 0.15f;
	public Texture ENERGY_BASIC_ICON;
	
	private int ENERGY_LASER = 1;
	
	private int ENERGY_LASER_COST = 2;
	
	private int ENERGY_LASER_DAMAGE = 25;
	public Texture ENERGY_LASER_ICON;
	
	private int ENERGY_GRENADE = 2;
	
	private int ENERGY_GRENADE_COST = 8;
	
	private int ENERGY_GRENADE_DAMAGE = 100;
	public Texture ENERGY_GRENADE_ICON;
	
	private int ENERGY_BLAST = 3;
	
	private int ENERGY_EXPLOSION_COST = 40;
	
	private int MAXWEAPONS2 = 5;
	
	private int WEAPON_MINE = 0;
	
	private int MINE_DAMAGE = 250;
	public Texture WEAPON_MINE_ICON;
	
	private int WEAPON_ENERGYSHIELD = 1;
	
	private int ENERGYSHIELD_TIME = 10;
	public Texture WEAPON_ENERGYSHIELD_ICON;
	
	private int WEAPON_ALLY = 2;
	public Texture WEAPON_ALLY_ICON;
	
	private int WEAPON_STICKYMINE = 3;
	
	private int STICKYMINE_DAMAGE = 75;
	public Texture WEAPON_STICKYMINE_ICON;
	
	private int WEAPON_FIREGRENADE = 4;
	
	private int FIREGRENADE_DAMAGE = 100;
	public Texture WEAPON_FIREGRENADE_ICON;
	
	private Transform clone;
	
	/// <summary>
	/// Returns -1 for the basic weapon, which spends no energy. Otherwise it returns how many shots
	/// the current energy pays for, using integer division: energy 50 gives 25 laser shots or 6
	/// grenades.
	/// </summary>
	public virtual int getPrimaryAmmo () {
		if (selectedweapon1 == ENERGY_BASIC) {
			return -1;
		}
		else if (selectedweapon1 == ENERGY_LASER) {
			return (energy / ENERGY_LASER_COST);
		}
		else if (selectedweapon1 == ENERGY_GRENADE) {
			return (energy / ENERGY_GRENADE_COST);
		}
		
		return 0;
	}
	
	/// <summary>
	/// Count for the selected secondary slot; 0 if the index matches no constant.
	/// </summary>
	public virtual int getSecondaryAmmo () {
		if (selectedweapon2 == WEAPON_MINE) {
			return nmines;
		}
		else if (selectedweapon2 == WEAPON_ENERGYSHIELD) {
			return nshields;
		}
		else if (selectedweapon2 == WEAPON_ALLY) {
			return nallies;
		}
		else if (selectedweapon2 == WEAPON_STICKYMINE) {
			return nstickymines;
		}
		else if (selectedweapon2 == WEAPON_FIREGRENADE) {
			return nfiregrenades;
		}
		
		return 0;
	}
	
	public virtual int getNitrogen () {
		return nnitrogen;
	}
	
	/// <summary>
	/// The particle effect plays even when the tank is already full. The sum is then capped at
	/// MAX_NITROGEN, so 90 + 25 ends at 100.
	/// </summary>
	public virtual void addNitrogen (int n) {
		nnitrogen = nnitrogen + n;
		nitrogenPS.Play();
		if (nnitrogen > MAX_NITROGEN) {
			nnitrogen = MAX_NITROGEN;
		}
	}
	
	/// <summary>
	/// Floors at 0, so removing more than is left empties the tank without going negative.
	/// </summary>
	public virtual void removeNitrogen (int n) {
		nnitrogen = nnitrogen - n;
		if (nnitrogen <= 0) {
			nnitrogen = 0;
		}
	}
	
	public virtual int getMines () {
		return nmines;
	}
	
	public virtual void addMine (int n) {
		nmines = nmines + n;
	}
	
	public virtual void addStickyMine (int n) {
		nstickymines = nstickymines + n;
	}
	
	public virtual void addFireGrenade (int n) {
		nfiregrenades = nfiregrenades + n;
	}
	
	public virtual void addShield (int n) {
		nshields = nshields + n;
	}
	
	public virtual void addAlly (int n) {
		nallies = nallies + n;
	}
	
	public virtual int getEnergy () {
		return energy;
	}
	
	public virtual int getMaxEnergy () {
		return maxenergy;
	}
	
	/// <summary>
	/// Also refills energy to the new maximum, so lowering it discards any surplus.
	/// </summary>
	public virtual void setMaxEnergy (int e) {
		maxenergy = e;
		energy = maxenergy;
	}
	
	/// <summary>
	/// Capped at maxenergy; for example, with max 100, 95 + 20 ends at 100.
	/// </summary>
	public virtual void addEnergy (int e) {
		energy = energy + e;
		if (energy > maxenergy) {
			energy = maxenergy;
		}
	}
	
	public virtual void removeEnergy (int e) {
		energy = energy - e;
		if (energy < 0) {
			energy = 0;
		}
	}
		
	/// <summary>
	/// Pickups are matched by tag and destroyed before their effect is applied. Energy spheres give
	/// 20 energy; health spheres give 15 health through PlayerStatsScript on this same object. Both
	/// play a clip and toggle the light on lightcore through its LightOffScript.
	/// </summary>
	public virtual void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag.Equals("EnergySphere")) {
			Destroy(other.gameObject);
			addEnergy(20);
			AudioSource.PlayClipAtPoint(energysphereclip, transform.position);
			LightOffScript l = (LightOffScript)lightcore.GetComponent (typeof(LightOffScript));
			l.onoffLight();
		}
		else if (other.gameObject.tag.Equals ("HealthSphere")) {
			Destroy(other.gameObject);
			PlayerStatsScript ps = (PlayerStatsScript)GetComponent (typeof(PlayerStatsScript));
			ps.addHealth(15);
			AudioSource.PlayClipAtPoint(healthsphereclip, transform.position);
			LightOffScript l = (LightOffScript)lightcore.GetComponent (typeof(LightOffScript));
			l.onoffLight();
		}
	}
	
	/// <summary>
	/// Intersects the mouse ray with a horizontal plane at the player's height. It returns
	/// (-1,-1,-1) when the ray misses the plane, for example when it is parallel to it or points
	/// away.
	/// </summary>
	private Vector3 getClickPosition () {
		var ground = new Plane (Vector3.up, transform.position);
		
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition); 
		float hitdist = 0.0f;
		
		if (ground.Raycast (ray, out hitdist)) {
			var worldPos = ray.GetPoint(hitdist);   
			return worldPos;
		}
		
		return new Vector3 (-1, -1, -1);
	}
	
	/// <summary>
	/// First collider under the cursor, or null when the ray hits nothing.
	/// </summary>
	private Transform getTransformAtClickPosition () {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo = new RaycastHit ();
			if (Physics.Raycast (ray, out hitInfo)) {
				return hitInfo.transform;
			}
		return null;
	}
	
	public virtual void Start () {
		// Head is the spawn point for every fired projectile, so it must exist as a direct child.
		head = transform.FindChild("Head");
		
		selectedweapon1 = ENERGY_BASIC;
		RawImage raw = (RawImage)GameObject.Find("PrimaryWeaponImage").GetComponent(typeof(RawImage));
		raw.texture = ENERGY_BASIC_ICON;
		selectedweapon2 = WEAPON_MINE;
		
		energy = maxenergy;
		
		nnitrogen = MAX_NITROGEN;
		
		noenergyPS.Stop();
		
		// The nitrogen effect stays hidden until F is held.
		nitrogen.gameObject.active = false;
	}
	
	public virtual void Update () {
		// Both timers advance every frame whatever the input, so a weapon left idle is ready to
		// fire at once.
		tfire = tfire + Time.deltaTime;
		tnitrogendecal = tnitrogendecal + Time.deltaTime;
		// Basic fire repeats while the button is held, but only after more than 0.15 s. Resetting
		// tfire to 0 drops any excess, so at 60 fps a shot lands about every 10 frames.
		if (Input.GetMouseButton(0) && (selectedweapon1 == ENERGY_BASIC) && !(tfire <= ENERGY_BASIC_FIRERATE)) {
			noenergyPS.Play();
			clone = (Transform)Instantiate(basicbullet, head.transform.position, Quaternion.identity);
			BulletScript b = (BulletScript)clone.GetComponent (typeof(BulletScript));
			b.setDirection(transform.forward);
			b.setDamage(ENERGY_BASIC_DAMAGE);
			tfire = 0;
		}
		
		// Laser and grenade fire once per press rather than while held. Each checks its cost
		// before firing and spends it only when a shot is made.
		if (Input.GetMouseButtonDown(0)) {
			noenergyPS.Play();
			if ((selectedweapon1 == ENERGY_LASER) && (energy >= ENERGY_LASER_COST)) {
				clone = (Transform)Instantiate(bullet, head.transform.position, Quaternion.identity);
				BulletScript b = (BulletScript)clone.GetComponent (typeof(BulletScript));
				b.setDirection(transform.forward);
				b.setDamage(ENERGY_LASER_DAMAGE);
				removeEnergy(ENERGY_LASER_COST);
			}
			else if ((selectedweapon1 == ENERGY_GRENADE) && (energy >= ENERGY_GRENADE_COST)) {
				clone = (Transform)Instantiate(energygrenade, head.transform.position, Quaternion.identity);
				EnergyGrenadeScript b = (EnergyGrenadeScript)clone.GetComponent (typeof(EnergyGrenadeScript));
				b.setDirection(transform.forward);
				b.setDamage(ENERGY_GRENADE_DAMAGE);
				removeEnergy(ENERGY_GRENADE_COST);
			}
			else if (selectedweapon1 != ENERGY_BASIC) {
				AudioSource.PlayClipAtPoint(noenergyclip, transform.position, 0.5f);
			}
		}
		
		if (Input.GetMouseButtonDown(1)) {
			if ((selectedweapon2 == WEAPON_MINE) && (nmines > 0)) {
				Instantiate(mine, transform.position, Quaternion.identity);
				AudioSource.PlayClipAtPoint(placemine, transform.position);
				nmines = nmines - 1;
			}
			else if ((selectedweapon2 == WEAPON_ENERGYSHIELD) && !(GameObject.Find("EnergyShield")) && (nshields > 0)) {
				Transform s = Instantiate(energyshield, transform.position, Quaternion.identity) as Transform;
				s.name = "EnergyShield";
				EnergyShieldScript esc = (EnergyShieldScript)s.GetComponent(typeof(EnergyShieldScript));
				esc.setTTL(ENERGYSHIELD_TIME);
	
				Vector3 shieldpos = s.transform.position;
				// The shield is placed at a fixed height of 0.5 and rotated 270 degrees about x.
				shieldpos.y = 0.5f;
				s.transform.position = shieldpos;
				s.Rotate (270,0,0);
				nshields = nshields - 1;
			}
			else if ((selectedweapon2 == WEAPON_ALLY) && (nallies > 0)) {
				// Each ally appears within ±2 units of the player on x and z.
				spawnedally = (Transform)Instantiate(ally, transform.position + new Vector3 (Random.Range (-2.0f,2.0f), 0, Random.Range (-2.0f,2.0f)), Quaternion.identity);
				spawnedallies.Add(spawnedally);
				nallies = nallies - 1;
			}
			else if ((selectedweapon2 == WEAPON_ALLY) && (nallies == 0) && spawnedally) {
				if (getTransformAtClickPosition() != null && getTransformAtClickPosition().tag.Contains ("Enemy")) {
					AIPlayerAllyScript ally = (AIPlayerAllyScript)spawnedally.GetComponent(typeof(AIPlayerAllyScript));
					ally.attackTo(getTransformAtClickPosition ());
					foreach (Transform a in spawnedallies) {
						if (a) {
							AIPlayerAllyScript aa = (AIPlayerAllyScript)a.GetComponent(typeof(AIPlayerAllyScript));
							aa.attackTo(getTransformAtClickPosition());
						}
					}
				}
				else {
					AIPlayerAllyScript ally = (AIPlayerAllyScript)spawnedally.GetComponent(typeof(AIPlayerAllyScript));
					StartCoroutine(ally.moveTo(getClickPosition ()));
					foreach (Transform a in spawnedallies) {
						// The latest ally is skipped because its move coroutine was already
						// started just above.
						if (a && a != spawnedally) {
							AIPlayerAllyScript aa = (AIPlayerAllyScript)a.GetComponent(typeof(AIPlayerAllyScript));
							StartCoroutine(aa.moveTo(getClickPosition ()));
						}
					}
				}
			}
			else if ((selectedweapon2 == WEAPON_STICKYMINE) && (nstickymines > 0)) {
				// Sticky mines and fire grenades leave from Head along the facing direction, like
				// primary shots, while plain mines drop at the player's own position.
				clone = (Transform)Instantiate(stickymine, head.transform.position, Quaternion.identity);
				StickyMineScript b = (StickyMineScript)clone.GetComponent (typeof(StickyMineScript));
				b.setDirection(transform.forward);
				b.setDamage(STICKYMINE_DAMAGE);
				nstickymines = nstickymines - 1;
			}
			else if ((selectedweapon2 == WEAPON_FIREGRENADE) && (nfiregrenades > 0)) {
				clone = (Transform)Instantiate(firegrenade, head.transform.position, Quaternion.identity);
				FireGrenadeScript b = (FireGrenadeScript)clone.GetComponent (typeof(FireGrenadeScript));
				b.setDirection(transform.forward);
				b.setDamage(FIREGRENADE_DAMAGE);
				nfiregrenades = nfiregrenades - 1;
			}
		}
		
		// Middle-click is separate from both slots: it spends 40 energy on a blast placed at
		// height 3 above the player's x/z and tilted -80 degrees about x.
		if (Input.GetMouseButtonDown(2) && (energy >= ENERGY_EXPLOSION_COST)) {
			Instantiate(energyexplosion, new Vector3(transform.position.x, 3, transform.position.z), Quaternion.Euler (-80,0,0));
			removeEnergy(ENERGY_EXPLOSION_COST);
		}
		
		// While F is held and nitrogen remains, a decal spawns at most every 0.025 s, 1 to 2 units
		// ahead and up to 1 unit to either side, and is destroyed after 12 s.
		if (Input.GetKey(KeyCode.F) && !(tnitrogendecal <= NITROGEN_DECAL_FIRERATE) && (nnitrogen > 0)) {
			Transform decal = Instantiate(nitrogendecal, transform.position + transform.forward * Random.Range (1f, 2f) + transform.right * Random.Range (-1f, 1f), Quaternion.Euler (90,0,0)) as Transform;
			Destroy(decal.gameObject, NITROGEN_DECAL_LIFETIME);
			tnitrogendecal = 0;
			nitrogen.gameObject.active = true;
			tnitrogen = tnitrogen + Time.deltaTime;
			if (!(tnitrogen <= NITROGEN_FIRERATE)) {
				removeNitrogen(1);
				tnitrogen = 0;
			}
		}
		
		// tnitrogendecal is exactly 0 only if the block above just reset it. The sound therefore
		// plays only when the press frame also spawned a decal.
		if ((Input.GetKeyDown(KeyCode.F)) && (tnitrogendecal == 0) && (nnitrogen > 0)) {
			AudioSource audio = (AudioSource)nitrogen.GetComponent(typeof(AudioSource));
			audio.Play();
		}
		
		// The effect is hidden as soon as F is not held, is released, or nitrogen runs out.
		if (!Input.GetKey(KeyCode.F) || Input.GetKeyUp(KeyCode.F) || (nnitrogen <= 0)) {
			nitrogen.gameObject.active = false;
		}
		 
		
		// Wheel up or key 1 cycles the primary forward and wraps, so 2 goes to 0.
		if ((Input.GetAxis("Mouse ScrollWheel") > 0) || (Input.GetKeyDown(KeyCode.Alpha1))) {
			selectedweapon1++;
			selectedweapon1 = selectedweapon1 % MAXWEAPONS1;
			if (selectedweapon1 == ENERGY_BASIC) {
				RawImage raw = (RawImage)GameObject.Find("PrimaryWeaponImage").GetComponent(typeof(RawImage));
				raw.texture = ENERGY_BASIC_ICON;
			}
			else if (selectedweapon1 == ENERGY_LASER) {
				RawImage raw = (RawImage)GameObject.Find("PrimaryWeaponImage").GetComponent(typeof(RawImage));
				raw.texture = ENERGY_LASER_ICON;
			}
			else if (selectedweapon1 == ENERGY_GRENADE) {
				RawImage raw = (RawImage)GameObject.Find("PrimaryWeaponImage").GetComponent(typeof(RawImage));
				raw.texture = ENERGY_GRENADE_ICON;
			}
		}
		else if (Input.GetAxis("Mouse ScrollWheel") < 0) {
			selectedweapon1--;
			if (selectedweapon1 < 0) {
				selectedweapon1 = 0;
			}
			selectedweapon1 = selectedweapon1 % MAXWEAPONS1;
			if (selectedweapon1 == ENERGY_BASIC) {
				RawImage raw = (RawImage)GameObject.Find("PrimaryWeaponImage").GetComponent(typeof(RawImage));
				raw.texture = ENERGY_BASIC_ICON;
			}
			else if (selectedweapon1 == ENERGY_LASER) {
				RawImage raw = (RawImage)GameObject.Find("PrimaryWeaponImage").GetComponent(typeof(RawImage));
				raw.texture = ENERGY_LASER_ICON;
			}
			else if (selectedweapon1 == ENERGY_GRENADE) {
				RawImage raw = (RawImage)GameObject.Find("PrimaryWeaponImage").GetComponent(typeof(RawImage));
				raw.texture = ENERGY_GRENADE_ICON;
			}
		}
		else if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.Alpha2)) {
			selectedweapon2++;
			selectedweapon2 = selectedweapon2 % MAXWEAPONS2;
			if (selectedweapon2 == WEAPON_MINE) {
				RawImage raw = (RawImage)GameObject.Find("SecondaryWeaponImage").GetComponent(typeof(RawImage));
				raw.texture = WEAPON_MINE_ICON;
			}
			else if (selectedweapon2 == WEAPON_ENERGYSHIELD) {
				RawImage raw = (RawImage)GameObject.Find("SecondaryWeaponImage").GetComponent(typeof(RawImage));
				raw.texture = WEAPON_ENERGYSHIELD_ICON;
			}
			else if (selectedweapon2 == WEAPON_ALLY) {
				RawImage raw = (RawImage)GameObject.Find("SecondaryWeaponImage").GetComponent(typeof(RawImage));
				raw.texture = WEAPON_ALLY_ICON;
			}
			else if (selectedweapon2 == WEAPON_STICKYMINE) {
				RawImage raw = (RawImage)GameObject.Find("SecondaryWeaponImage").GetComponent(typeof(RawImage));
				raw.texture = WEAPON_STICKYMINE_ICON;
			}
			else if (selectedweapon2 == WEAPON_FIREGRENADE) {
				RawImage raw = (RawImage)GameObject.Find("SecondaryWeaponImage").GetComponent(typeof(RawImage));
				raw.texture = WEAPON_FIREGRENADE_ICON;
			}
		}
	}
}
