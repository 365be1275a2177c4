/*
 * Runs the player's weapons and abilities each frame. Update advances per-weapon cooldown timers,
 * reads the left, middle and right mouse buttons to use the selected primary, special and
 * secondary weapon, sprays nitrogen while F is held, and cycles selections with the scroll wheel
 * and keys. Weapon data lives in parallel public arrays indexed by the integer constants 0 to 13,
 * so each array needs an entry for every index that is used. Pickups and other scripts change
 * energy, ammo and nitrogen through the add/remove methods, which clamp values, record statistics
 * and spawn floating icon messages. Selections are read from the GameManager object in Awake and
 * written back to it in OnDestroy.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WeaponControllerScript : MonoBehaviour {
	private Transform head;
	public Light lightcore;
	public Transform nitrogen;
	public Texture nitrogenicon;
	/// <summary>
	/// Upper bound for nnitrogen. addNitrogen clamps to it and Start fills to it. The low-nitrogen
	/// warning fires at 15% of it, which is 15 units.
	/// </summary>
	private int MAX_NITROGEN = 100;
	public ParticleSystem nitrogenPS;
	public Transform nitrogendecal;
	/// <summary>
	/// Spraying time accumulated toward the next one-unit nitrogen drain; see the F-key block in
	/// Update.
	/// </summary>
	private float tnitrogen = 0;

	/// <summary>
	/// Seconds of spraying per unit of nitrogen removed.
	/// </summary>
	private float NITROGEN_FIRERATE = 0.075f;
	public int nnitrogen;
	
	/// <summary>
	/// Minimum seconds between nitrogen decals, compared against tfire.
	/// </summary>
	private float NITROGEN_DECAL_FIRERATE = 0.025f;
	/// <summary>
	/// Seconds before each spawned decal is destroyed.
	/// </summary>
	private float NITROGEN_DECAL_LIFETIME = 12f;

	public AudioClip energysphereclip;
	public AudioClip healthsphereclip;
	public AudioClip noenergyclip;
	public AudioClip noammoclip;
	public ParticleSystem noenergyPS;
	public AudioClip placemine;
	public AudioClip teleportclip;

	private Transform audiomanager;
	private Transform msgsystem;
	
	/// <summary>
	/// Seconds since the last warning check. It is reset when it reaches CHECKFORMESSAGES_TIME, so
	/// checkForMessages runs about every 12 seconds.
	/// </summary>
	private float checkTime = 0;
	private float CHECKFORMESSAGES_TIME = 12;
	/// <summary>
	/// Seconds each warning stays on screen, passed through showmsg.
	/// </summary>
	private float MESSAGE_TIME = 2;

	public RectTransform iconmessage;

	//GLOBAL WEAPON/ABILITY LOGIC PARAMETERS
	public int energy;
	public int maxenergy;
	
	//CONSTANTS INDICES ARRAY
	private int ENERGY_BASIC = 0;
	/// <summary>
	/// These are indices into every per-weapon array below, one per weapon. NUMBER_OF_WEAPONS
	/// defaults to 14, one more than the highest index.
	/// </summary>
	private int ENERGY_LASER = 1;
	private int ENERGY_GRENADE = 2;
	private int ENERGY_FLAMETHROWER = 3;
	private int ENERGY_BLAST = 4;
	private int WEAPON_MINE = 5;
	private int WEAPON_SHIELD = 6;
	private int WEAPON_ALLY = 7;
	private int WEAPON_STICKYMINE = 8;
	private int WEAPON_FIREGRENADE = 9;
	private int WEAPON_MISSILE = 10;
	private int SPECIAL_DART = 11;
	private int SPECIAL_TELEPORT = 12;
	private int SPECIAL_HOOK = 13;
	
	/// <summary>
	/// Length given to cooldown in Start. It must exceed every index used in a selection, or the
	/// cooldown updates go out of range.
	/// </summary>
	public int NUMBER_OF_WEAPONS = 14;
	
	/// <summary>
	/// These are parallel per-weapon tables, all indexed by the constants above. weapons holds the
	/// prefab spawned on use and ammo the remaining count for items that consume it. firerate is
	/// the seconds a cooldown must exceed before the weapon fires again, and energycost is what
	/// each use takes from energy.
	/// </summary>
	public Transform[] weapons;
	public Transform[] upgradedweapons;
	public int[] weapontype;
	public int[] ammo;
	public int[] damage;
	public int[] upgdamage;
	public float[] firerate;
	public float[] upgfirerate;
	public int[] energycost;
	public int[] upgenergycost;
	public Texture[] textureicon;
	public string[] desc_weapons;
	
	//WEAPONS ESPECIFICS
	public Transform flamethrower_weapon;
	/// <summary>
	/// Replaces firerate[ENERGY_BASIC] as the cooldown threshold while the machine-gun power-up is
	/// active.
	/// </summary>
	public float BASICMACHINEGUNFIRERATIO;

	//UTILS
	private float[] cooldown;
	/// <summary>
	/// Seconds since the last nitrogen decal; Update resets it to 0 on each decal.
	/// </summary>
	private float tfire = 0f;
	
	/// <summary>
	/// When true, Update skips all three mouse-button checks, while nitrogen spraying and weapon
	/// cycling still run.
	/// </summary>
	private bool weaponslocked = false;
	
	/// <summary>
	/// Last projectile spawned, held so its script can be configured right after Instantiate.
	/// </summary>
	private Transform clone = null;
	/// <summary>
	/// Lifetime in seconds passed to each spawned energy shield.
	/// </summary>
	private int ENERGYSHIELD_TIME = 10;

	/// <summary>
	/// Most recent ally spawned. The command branch in checkRMB runs only while it still exists.
	/// </summary>
	private Transform spawnedally = null;
	/// <summary>
	/// Every ally spawned, including destroyed ones, which the command loops pass over with a null
	/// check.
	/// </summary>
	private UnityScript.Lang.Array spawnedallies = new UnityScript.Lang.Array();
	
	//Statistics
	private Transform statistics;
	
	public virtual int getNumberOfWeapons() {return NUMBER_OF_WEAPONS;}
	
	public virtual Texture getTexture(int i){return textureicon[i];}
	
	public virtual int getWeaponType(int i){return weapontype[i];}
	
	public virtual int getDamage(int i){return damage[i];}
	
	public virtual string getDescription(int i){return desc_weapons[i];}
	
	public virtual int getEnergycost(int i){return energycost[i];}
	
	public virtual float getFirerate(int i){return firerate[i];}
	/// <summary>
	/// Shots per second: a firerate of 0.25 gives 4, and a firerate of 0 gives infinity.
	/// </summary>
	public virtual float getFirerateInv(int i){return 1.0f/firerate[i];}
	
	public int SELECTION_LENGTH;
	
	/// <summary>
	/// These are weapon indices cycled by the scroll wheel (primary) and the Q or 2 key
	/// (secondary). Start and the setters read element 0, so each array needs at least one element.
	/// </summary>
	public int[] primaryselection;
	public int[] secondaryselection;
	/// <summary>
	/// A single special weapon index, bound to the middle mouse button.
	/// </summary>
	public int specialselection;	

	/// <summary>
	/// Weapon index equipped in each slot: 1 primary, 2 secondary, 3 special.
	/// </summary>
	private int selectedweapon1;
	private int selectedweapon2;
	private int selectedweapon3;
	/// <summary>
	/// Positions within primaryselection and secondaryselection. They are reduced modulo the array
	/// length when read.
	/// </summary>
	private int selectedweapon1index;
	private int selectedweapon2index;

	private float ENERGY_BASIC_FIRERATE = 0.15f;
	private int ENERGY_LASER_COST = 2;
	private int ENERGY_GRENADE_COST = 8;
	private int ENERGY_EXPLOSION_COST = 40;
	
	public virtual int[] getPrimarySelection(){
		return primaryselection;}
	public virtual int[] getSecondarySelection(){
		return secondaryselection;}
	public virtual int getSpecialSelection(){
		return specialselection;}
	
	/// <summary>
	/// Equips the first entry and updates the HUD icon. selectedweapon1index is left as it was, so
	/// the next scroll continues from that position in the new array.
	/// </summary>
	public virtual void setPrimarySelection(int[] s){
		primaryselection = s;
		selectedweapon1 = s[0];
		(GameObject.Find("PrimaryWeaponImage").GetComponent(typeof(UnityEngine.UI.RawImage)) as UnityEngine.UI.RawImage).texture = textureicon[s[0]];
	}
	public virtual void setSecondarySelection(int[] s){
		secondaryselection = s;
		selectedweapon2 = s[0];
		(GameObject.Find("SecondaryWeaponImage").GetComponent(typeof(UnityEngine.UI.RawImage)) as UnityEngine.UI.RawImage).texture = textureicon[s[0]];
	}
	public virtual void setSpecialSelection(int s){
		specialselection = s;
		selectedweapon3 = s;
		(GameObject.Find("SpecialWeaponImage").GetComponent(typeof(UnityEngine.UI.RawImage)) as UnityEngine.UI.RawImage).texture = textureicon[s];
	}
	
	/// <summary>
	/// Number of shots the current energy can pay for, by integer division: energy 50 with cost 8
	/// gives 6. The basic weapon reports -1, since firing it spends no energy.
	/// </summary>
	public virtual int getPrimaryAmmo(){return (selectedweapon1!=ENERGY_BASIC ?  (energy/energycost[selectedweapon1]) : -1);}
	public virtual int getSecondaryAmmo(){return ammo[selectedweapon2];}
	
	public virtual int getNitrogen(){return nnitrogen;}
	/// <summary>
	/// Adds nitrogen, plays the pickup particles and clamps to MAX_NITROGEN. The floating +n icon
	/// and statistic 17 happen only when the total stays below the cap after clamping. At 95 plus
	/// 10 the value becomes 100 and neither happens.
	/// </summary>
	public virtual void addNitrogen(int n){
		nnitrogen += n;
		nitrogenPS.Play();
		if(nnitrogen > MAX_NITROGEN) nnitrogen = MAX_NITROGEN;
		if (nnitrogen < MAX_NITROGEN){
			RectTransform itm = null;
			// The icon starts at screen centre and is sent toward the icon beside the nitrogen
			// counter.
			itm = (RectTransform)Instantiate(iconmessage,Vector3.zero,Quaternion.identity);
			
			itm.SetParent((GetComponent(typeof(UIScript)) as UIScript).getUserInterface());
			itm.transform.position = new Vector3(Screen.width/2,Screen.height/2,0);
			(itm.GetComponent(typeof(IconMessageScript)) as IconMessageScript).setIcon(nitrogenicon);
			(itm.GetComponent(typeof(IconMessageScript)) as IconMessageScript).setDestination((((GetComponent(typeof(UIScript)) as UIScript).nitrogenText).transform.FindChild("Icon") as Transform).transform.position);
			(itm.GetComponent(typeof(IconMessageScript)) as IconMessageScript).setMessage("+" + n + "");
			(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(17, n);
			
		}
	}
	/// <summary>
	/// Records the requested amount in statistic 18 before subtracting, then floors nnitrogen at 0.
	/// </summary>
	public virtual void removeNitrogen(int n){
		(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(18, n);
		nnitrogen-=n;
		if(nnitrogen<=0) nnitrogen = 0;
	}
	
	public virtual int getAmmo(int i){return ammo[i];}
	/// <summary>
	/// Ammo has no upper bound. Every pickup is recorded in statistic 16, but hook ammo gets no
	/// floating message.
	/// </summary>
	public virtual void addAmmo(int i, int a){
		(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(16, a);
		ammo[i]+=a;
		if(i!=SPECIAL_HOOK){
			RectTransform itm = null;
			itm = (RectTransform)Instantiate(iconmessage,Vector3.zero,Quaternion.identity);
			
			itm.SetParent((GetComponent(typeof(UIScript)) as UIScript).getUserInterface());
			itm.transform.position = new Vector3(Screen.width/2,Screen.height/2,0);
			(itm.GetComponent(typeof(IconMessageScript)) as IconMessageScript).setIcon(textureicon[i]);
			(itm.GetComponent(typeof(IconMessageScript)) as IconMessageScript).setDestination((GetComponent(typeof(UIScript)) as UIScript).secondaryAmmoText.transform.position);
			(itm.GetComponent(typeof(IconMessageScript)) as IconMessageScript).setMessage("+" + a + ""); 
		}
	}
	
	public virtual int getEnergy(){return energy;}
	public virtual int getMaxEnergy(){return maxenergy;}
	/// <summary>
	/// Also refills energy to the new maximum.
	/// </summary>
	public virtual void setMaxEnergy(int e){maxenergy=e;energy=maxenergy;}
	/// <summary>
	/// Statistic 14 records the full amount e, including any part lost when energy is clamped to
	/// maxenergy.
	/// </summary>
	public virtual void addEnergy(int e){
		(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(14, e);
		energy+=e;
		if(energy>maxenergy) energy=maxenergy;
		
		RectTransform item = null;
		item = (RectTransform)Instantiate(iconmessage,Vector3.zero,Quaternion.identity);
		
		item.SetParent((GetComponent(typeof(UIScript)) as UIScript).getUserInterface());
		item.transform.position = new Vector3(Screen.width/2,Screen.height/2,0);
		(item.GetComponent(typeof(IconMessageScript)) as IconMessageScript).setDestination(((((GetComponent(typeof(UIScript)) as UIScript).energyText).transform.FindChild("Icon") as Transform).transform.position));
		(item.GetComponent(typeof(IconMessageScript)) as IconMessageScript).setMessage("+"+e+"");
	}
	
	/// <summary>
	/// Waits in 0.1-second steps while the message system is busy, then shows one message. A
	/// warning started during another message therefore waits for it instead of replacing it.
	/// </summary>
	private IEnumerator showmsg(string text, int iconID, int locationID, float duration){
		while((msgsystem.GetComponent(typeof(MessageSystemScript)) as MessageSystemScript).isShowingMessage()) yield return new WaitForSeconds(0.1f);
		(msgsystem.GetComponent(typeof(MessageSystemScript)) as MessageSystemScript).showMessage((msgsystem.GetComponent(typeof(MessageSystemScript)) as MessageSystemScript).makeMessage(text,(msgsystem.GetComponent(typeof(MessageSystemScript)) as MessageSystemScript).getIconByID(iconID)), locationID, duration);	
		StopCoroutine("showmsg");
	}
	
	/// <summary>
	/// Does nothing while the no-energy power-up flag is set, so weapons cost nothing then.
	/// Otherwise statistic 4 gets the amount actually removed. With energy 5 and e 8 it records 5,
	/// and energy ends at 0 rather than -3.
	/// </summary>
	public virtual void removeEnergy(int e){
		if(!(GetComponent(typeof(PlayerPowerUpStatsScript)) as PlayerPowerUpStatsScript).isNoEnergy)
		{
			if(energy>=e) (statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(4,e);
			else (statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(4,energy);
			energy-=e;
			if(energy<0) energy = 0;
		}
	}
	
	/// <summary>
	/// Energy pickups give 20 energy and health pickups 15 health. The pickup is destroyed, a sound
	/// plays at the player and the core light is toggled.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other) 
	{ 
		if(other.gameObject.tag.Equals("EnergySphere"))
		{
			Destroy(other.gameObject);
			addEnergy(20);
			AudioSource.PlayClipAtPoint(energysphereclip, transform.position);
			(lightcore.GetComponent(typeof(LightOffScript)) as LightOffScript).onoffLight();
		}
		else if(other.gameObject.tag.Equals("HealthSphere"))
		{
			Destroy(other.gameObject);
			(GetComponent(typeof(PlayerStatsScript)) as PlayerStatsScript).addHealth(15f);
			AudioSource.PlayClipAtPoint(healthsphereclip, transform.position);
			(lightcore.GetComponent(typeof(LightOffScript)) as LightOffScript).onoffLight();
		}
	}
	
	/// <summary>
	/// Moves the player toward v on the ground, keeping its height. A raycast from the player to v
	/// stops the move at the first collider in the way; if nothing is in between, the player lands
	/// at v's x and z. The effect prefab gets the start and end points for doFX, and the camera
	/// lerps for 0.4 s to follow.
	/// </summary>
	private void doTeleport(Vector3 v){
		RaycastHit hit;
		Transform t = null; 
		t = (Transform)Instantiate(weapons[SPECIAL_TELEPORT],Vector3.zero,weapons[SPECIAL_TELEPORT].rotation);
		(t.GetComponent(typeof(SpecialTeleportScript)) as SpecialTeleportScript).setInitPosition(transform.position);
		Vector3 pos = transform.position;
		if(Physics.Raycast( transform.position , v - transform.position , out hit ,(v - transform.position).magnitude )){
			pos.x = hit.point.x;
			pos.z = hit.point.z;
		}
		else {
			pos.x = v.x;
			pos.z = v.z;
		}
		transform.position = pos;
		(t.GetComponent(typeof(SpecialTeleportScript)) as SpecialTeleportScript).setFinalPosition(transform.position);
		StartCoroutine((t.GetComponent(typeof(SpecialTeleportScript)) as SpecialTeleportScript).doFX());
		(Camera.main.GetComponent(typeof(FollowPlayerScript)) as FollowPlayerScript).activateLerpCameraForSeconds(0.4f);
		AudioSource.PlayClipAtPoint(teleportclip, transform.position);
	}
	
	//CLICK POSITION ON THE GROUND PLANE.
	private Vector3 getClickPosition(){
		// Intersects the mouse ray with a horizontal plane at the player's height, returning
		// (-1,-1,-1) when the ray does not meet that plane.
		Plane groundPlane = new Plane(Vector3.up, transform.position);
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
        float distance = 0;
        if(!groundPlane.Raycast (ray, out distance))
        	return new Vector3(-1,-1,-1);
        return ray.GetPoint (distance);
	}
	
	//FOR GETTING THE HITPOINT ON CLICK.
	private Transform getTransformAtClickPosition(){
		// Returns the transform of the first collider under the mouse, or null.
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
        RaycastHit hit;
        return Physics.Raycast (ray, out hit) ? hit.transform : null;
	}
	
	//FOR ENABLING/DISABLING WEAPON ACTIVITY
	public virtual void setWeaponsLock(bool b){weaponslocked = b;}
	
	//Left Mouse Button
	private void checkLMB(){
		// While the button is held, the basic weapon and flamethrower fire continuously. A weapon
		// fires once its cooldown is strictly greater than its threshold, and its cooldown is then
		// reset to 0.
		if(Input.GetMouseButton(0)){ //burst
			// The basic weapon uses firerate[ENERGY_BASIC] normally and BASICMACHINEGUNFIRERATIO
			// while the machine-gun power-up is on. It spends no energy.
			if(
				(selectedweapon1==ENERGY_BASIC && !(cooldown[ENERGY_BASIC]<=firerate[ENERGY_BASIC])
				&& !(GetComponent(typeof(PlayerPowerUpStatsScript)) as PlayerPowerUpStatsScript).isBasicMachineGun)
				|| (selectedweapon1==ENERGY_BASIC && !(cooldown[ENERGY_BASIC]<=BASICMACHINEGUNFIRERATIO)
				&& (GetComponent(typeof(PlayerPowerUpStatsScript)) as PlayerPowerUpStatsScript).isBasicMachineGun)
			){
				noenergyPS.Play();
				clone = (Transform)Instantiate(weapons[ENERGY_BASIC], head.transform.position, Quaternion.identity);
				(clone.GetComponent(typeof(BulletScript)) as BulletScript).setDirection(transform.forward);
				(clone.GetComponent(typeof(BulletScript)) as BulletScript).setDamage(damage[ENERGY_BASIC]);
				cooldown[ENERGY_BASIC] = 0;
				
				(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(1,1);
			}
			else if(energy>=energycost[selectedweapon1] && selectedweapon1==ENERGY_FLAMETHROWER && !(cooldown[ENERGY_FLAMETHROWER]<=firerate[ENERGY_FLAMETHROWER])){
				(flamethrower_weapon.GetComponent(typeof(FlamethrowerScript)) as FlamethrowerScript).setActive(true);
				(flamethrower_weapon.GetComponent(typeof(FlamethrowerScript)) as FlamethrowerScript).setDamage(damage[ENERGY_FLAMETHROWER]);
				// The flamethrower stays active while held and takes energycost once per firerate
				// interval, not once per frame.
				cooldown[ENERGY_FLAMETHROWER] = 0;
				removeEnergy(energycost[selectedweapon1]);
				
				(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(1,1);
			}
			// Shuts the flame off when energy can no longer pay the next tick.
			if(energy<energycost[selectedweapon1] && selectedweapon1==ENERGY_FLAMETHROWER)
				(flamethrower_weapon.GetComponent(typeof(FlamethrowerScript)) as FlamethrowerScript).setActive(false);
		}

		// Also turns the flame off when the primary slot has been switched away from the
		// flamethrower.
		if(Input.GetMouseButtonUp(0) || selectedweapon1!=ENERGY_FLAMETHROWER)
			(flamethrower_weapon.GetComponent(typeof(FlamethrowerScript)) as FlamethrowerScript).setActive(false);


		// On the frame the button is pressed, the laser and energy grenade fire once per click,
		// not while held.
		if(Input.GetMouseButtonDown(0)){
			if(energy>=energycost[selectedweapon1] && selectedweapon1==ENERGY_LASER && !(cooldown[ENERGY_LASER]<=firerate[ENERGY_LASER])){
				noenergyPS.Play();
				clone = (Transform)Instantiate(weapons[selectedweapon1], head.transform.position, Quaternion.identity);
				(clone.GetComponent(typeof(BulletScript)) as BulletScript).setDirection(transform.forward);
				(clone.GetComponent(typeof(BulletScript)) as BulletScript).setDamage(damage[selectedweapon1]);
				removeEnergy(energycost[selectedweapon1]);
				cooldown[ENERGY_LASER] = 0;
			}
			else if(energy>=energycost[selectedweapon1] && selectedweapon1==ENERGY_GRENADE && !(cooldown[ENERGY_GRENADE]<=firerate[ENERGY_GRENADE])){
				noenergyPS.Play();
				clone = (Transform)Instantiate(weapons[selectedweapon1], head.transform.position, Quaternion.identity);
				(clone.GetComponent(typeof(EnergyGrenadeScript)) as EnergyGrenadeScript).setDirection(transform.forward);
				(clone.GetComponent(typeof(EnergyGrenadeScript)) as EnergyGrenadeScript).setDamage(damage[selectedweapon1]);
				removeEnergy(energycost[selectedweapon1]);
				cooldown[ENERGY_GRENADE] = 0;
			}
			else if(selectedweapon1!=ENERGY_BASIC && energy<energycost[selectedweapon1]){
				noenergyPS.Play();
				AudioSource.PlayClipAtPoint(noenergyclip,transform.position,0.5f);
			}

			// A shot counts when the cooldown was just reset in this call. increaseCooldown ran
			// earlier in the frame, so a weapon that did not fire has a cooldown above 0. The
			// basic weapon and flamethrower are counted in the held-button block instead.
			if(selectedweapon1!=ENERGY_BASIC && selectedweapon1!=ENERGY_FLAMETHROWER && cooldown[selectedweapon1]==0) (statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(1,1);
		}
	
	}
	
	
	/// <summary>
	/// Right click uses the secondary item, and each use takes one ammo. Statistics 1 and 5 are
	/// recorded for mines, sticky mines, fire grenades and missiles.
	/// </summary>
	private void checkRMB(){
		if(Input.GetMouseButtonDown(1))
		{
			//PLACE
			if(selectedweapon2 == WEAPON_MINE && ammo[selectedweapon2]>0 && !(cooldown[WEAPON_MINE]<=firerate[WEAPON_MINE]))
			{
				Instantiate(weapons[selectedweapon2], transform.position, transform.rotation);
				AudioSource.PlayClipAtPoint(placemine , transform.position);
				ammo[selectedweapon2]--;
				cooldown[WEAPON_MINE] = 0;
				

				(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(1,1);
				(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(5,1);

			}
			//SHIELD
			else if(selectedweapon2 == WEAPON_SHIELD && !GameObject.Find("EnergyShield") && ammo[selectedweapon2]>0 && !(cooldown[WEAPON_SHIELD]<=firerate[WEAPON_SHIELD])){
				// The shield is renamed EnergyShield so the GameObject.Find check above blocks a
				// second shield while this one exists. It is set to height 0.5 and turned 270
				// degrees on x.
				Transform t = (Instantiate(weapons[selectedweapon2],transform.position,Quaternion.identity) as Transform);
				t.name = "EnergyShield";
				(t.GetComponent(typeof(EnergyShieldScript)) as EnergyShieldScript).setTTL(ENERGYSHIELD_TIME);
				Vector3 shieldpos = t.transform.position;
				shieldpos.y = 0.5f;
				t.transform.position = shieldpos;
				t.Rotate(270,0,0);
				ammo[selectedweapon2]--;
				cooldown[WEAPON_SHIELD] = 0;
			}
			//ALLY
			else if(selectedweapon2 == WEAPON_ALLY && ammo[selectedweapon2]>0){
				// Allies have no cooldown and appear at a random offset of up to 2 units on x and
				// z around the player.
				spawnedally = (Transform)Instantiate(weapons[selectedweapon2], transform.position + new Vector3(Random.Range(-2f,2f),0,Random.Range(-2f,2f)), Quaternion.identity);
				spawnedallies.Add(spawnedally);
				ammo[selectedweapon2]--;
			}
			else if(selectedweapon2 == WEAPON_ALLY && ammo[selectedweapon2]==0 && spawnedally){

				// With no ally ammo left and the latest ally alive, a right click commands all
				// allies. They attack the clicked transform if its tag contains Enemy, and
				// otherwise walk to the clicked ground point.
				Transform target = getTransformAtClickPosition();
				if(target != null && target.tag.Contains("Enemy")){
					(spawnedally.GetComponent(typeof(AIPlayerAllyScript)) as AIPlayerAllyScript).attackTo(getTransformAtClickPosition());
					foreach(Transform t in spawnedallies){
						if(t){
							(t.GetComponent(typeof(AIPlayerAllyScript)) as AIPlayerAllyScript).attackTo(getTransformAtClickPosition());
						}
					}
				}
				else{
					StartCoroutine((spawnedally.GetComponent(typeof(AIPlayerAllyScript)) as AIPlayerAllyScript).moveTo(getClickPosition()));
					foreach(Transform t in spawnedallies){
						if(t){
							StartCoroutine((t.GetComponent(typeof(AIPlayerAllyScript)) as AIPlayerAllyScript).moveTo(getClickPosition()));
						}
					}
				}
			}
			//STICKY MINE
			else if(selectedweapon2 == WEAPON_STICKYMINE && ammo[selectedweapon2]>0 && !(cooldown[WEAPON_STICKYMINE]<=firerate[WEAPON_STICKYMINE])){
				clone = (Transform)Instantiate(weapons[selectedweapon2], head.transform.position, Quaternion.identity);
				(clone.GetComponent(typeof(StickyMineScript)) as StickyMineScript).setDirection(transform.forward);
				(clone.GetComponent(typeof(StickyMineScript)) as StickyMineScript).setDamage(damage[selectedweapon2]);
				ammo[selectedweapon2]--;
				cooldown[WEAPON_STICKYMINE] = 0;

				(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(1,1);
				(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(5,1);
			}
			//FIRE GRENADE
			else if(selectedweapon2 == WEAPON_FIREGRENADE && ammo[selectedweapon2]>0 && !(cooldown[WEAPON_FIREGRENADE]<=firerate[WEAPON_FIREGRENADE])){
				clone = (Transform)Instantiate(weapons[selectedweapon2], head.transform.position, Quaternion.identity);
				(clone.GetComponent(typeof(FireGrenadeScript)) as FireGrenadeScript).setDirection(transform.forward);
				(clone.GetComponent(typeof(FireGrenadeScript)) as FireGrenadeScript).setDamage(damage[selectedweapon2]);
				ammo[selectedweapon2]--;
				cooldown[WEAPON_FIREGRENADE] = 0;

				(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(1,1);
				(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(5,1);
			}
			//MISSILE
			else if(selectedweapon2 == WEAPON_MISSILE && ammo[selectedweapon2]>0 && !(cooldown[WEAPON_MISSILE]<=firerate[WEAPON_MISSILE])){
				// The missile is aimed at the ground point under the mouse, while the sticky mine
				// and fire grenade fly along the player's facing.
				clone = (Transform)Instantiate(weapons[selectedweapon2], head.transform.position, weapons[selectedweapon2].rotation);
				(clone.GetComponent(typeof(MissileScript)) as MissileScript).setDirection(getClickPosition());
				(clone.GetComponent(typeof(MissileScript)) as MissileScript).setDamage(damage[selectedweapon2]);
				ammo[selectedweapon2]--;
				cooldown[WEAPON_MISSILE] = 0;

				(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(1,1);
				(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(5,1);
			}
			//NO AMMO 
			else if(ammo[selectedweapon2]<=0)
				AudioSource.PlayClipAtPoint(noammoclip,transform.position,0.3f);
		}
		
	}
	
	
	/// <summary>
	/// Middle click uses the special slot. The blast and teleport cost energy, the hook costs ammo,
	/// and the dart waits only on its cooldown.
	/// </summary>
	private void checkCMB(){
		if(Input.GetMouseButtonDown(2))
		{
			
			//INSTANT BLAST
			if(selectedweapon3 == ENERGY_BLAST && energy>=energycost[ENERGY_BLAST] && !(cooldown[ENERGY_BLAST]<=firerate[ENERGY_BLAST])){
				// The blast is spawned 3 units up over the player, pitched -80 degrees.
				Instantiate(weapons[ENERGY_BLAST], new Vector3(transform.position.x,3,transform.position.z), Quaternion.Euler(-80,0,0));
				removeEnergy(energycost[ENERGY_BLAST]);
				cooldown[ENERGY_BLAST] = 0;
				(statistics.GetComponent(typeof(StatisticsScript)) as StatisticsScript).increaseStatisticByIndex(1,1);
			}
			//DART
			else if(selectedweapon3 == SPECIAL_DART && !(cooldown[SPECIAL_DART]<=firerate[SPECIAL_DART])){
				clone = (Transform)Instantiate(weapons[SPECIAL_DART], head.transform.position, weapons[selectedweapon3].rotation);
				(clone.GetComponent(typeof(DartScript)) as DartScript).setDirection(getClickPosition());
				cooldown[SPECIAL_DART] = 0;
			}
			//TELEPORT
			else if(selectedweapon3 == SPECIAL_TELEPORT && !(cooldown[SPECIAL_TELEPORT]<=firerate[SPECIAL_TELEPORT]) && energy>=energycost[SPECIAL_TELEPORT]){
				// Aims at the ground point under the mouse; doTeleport shortens the jump at
				// obstacles.
				doTeleport(getClickPosition());
				removeEnergy(energycost[SPECIAL_TELEPORT]);
				cooldown[SPECIAL_TELEPORT] = 0;
			}
			//HOOK
			else if(selectedweapon3 == SPECIAL_HOOK && !(cooldown[SPECIAL_HOOK]<=firerate[SPECIAL_HOOK]) && ammo[selectedweapon3]>0){
				clone = (Transform)Instantiate(weapons[selectedweapon3], head.transform.position, weapons[selectedweapon3].rotation);
				(clone.GetComponent(typeof(HookScriptv2)) as HookScriptv2).setDirection(getClickPosition());
				ammo[selectedweapon3]--;
				cooldown[SPECIAL_HOOK] = 0;
			}
			else if(energy<energycost[selectedweapon3])
				AudioSource.PlayClipAtPoint(noammoclip,transform.position,0.3f);
		}
	}


	/// <summary>
	/// Returns the distinct values of s in first-seen order, so {0,1,0,3} gives {0,1,3}. s must
	/// have at least one element, since s[0] is read unchecked. duplicated is reset after each
	/// match so the next value is tested afresh.
	/// </summary>
	private int[] removeDuplicates(int[] s){
		int i;
		int j;
		bool duplicated = false;
		UnityScript.Lang.Array unique = new UnityScript.Lang.Array();
		
		unique.Push(s[0]);
		for(i=1;i<s.Length;i++){
			for(j=0;j<unique.length && !duplicated;j++){
				if((int)unique[j]==s[i]) duplicated = true;
			}
			if(!duplicated) unique.Push(s[i]);
			else duplicated = false;
		}
		int[] result = null;
		result = (int[])unique.ToBuiltin(typeof(int));
		return result;
	}
	
	/// <summary>
	/// Advances by this frame's time the cooldown of each weapon in the three selections.
	/// Duplicates are removed per array so a weapon listed twice in one selection does not recharge
	/// twice as fast. Weapons in no selection do not recharge.
	/// </summary>
	private void increaseCooldown(){
		int i;
		int[] result = null;
		result = primaryselection;
		result = removeDuplicates(result);
		for(i=0;i<result.Length;i++)
			cooldown[result[i]] += Time.deltaTime;
		result = secondaryselection;
		result = removeDuplicates(result);
		for(i=0;i<result.Length;i++)
			cooldown[result[i]] += Time.deltaTime;
		cooldown[specialselection] += Time.deltaTime;
	}
	
	/// <summary>
	/// Each low-resource condition starts its own showmsg coroutine. The thresholds are 20% of max
	/// energy, 15 nitrogen, food 5, 25% of max health, more than 100 PocketDots, and resistance
	/// under 20.
	/// </summary>
	private void checkForMessages(){
		if(energy<=0.2f*maxenergy)
			StartCoroutine(showmsg("Low Energy!",MessageSystemScript.ICON_ENERGY,MessageSystemScript.TOP,MESSAGE_TIME));

		if(nnitrogen<=0.15f*MAX_NITROGEN)
			StartCoroutine(showmsg("Nitrogen level critical!",MessageSystemScript.ICON_NITROGEN,MessageSystemScript.TOP,MESSAGE_TIME));

		if((GetComponent(typeof(PlayerStatsScript)) as PlayerStatsScript).getFood()<=5)
			StartCoroutine(showmsg("You are running out of Food!",MessageSystemScript.ICON_FOOD,MessageSystemScript.TOP,MESSAGE_TIME));

		if((GetComponent(typeof(PlayerStatsScript)) as PlayerStatsScript).getHealth()<=0.25f*(GetComponent(typeof(PlayerStatsScript)) as PlayerStatsScript).getMaxHealth())
			StartCoroutine(showmsg("Low Health!",MessageSystemScript.ICON_HEALTH,MessageSystemScript.TOP,MESSAGE_TIME));

		if((GetComponent(typeof(PlayerStatsScript)) as PlayerStatsScript).getPocketDots()>100)
			StartCoroutine(showmsg("Save your PocketDots at Bank!",MessageSystemScript.ICON_BANK,MessageSystemScript.TOP,MESSAGE_TIME));

		if((GetComponent(typeof(PlayerControllerScript)) as PlayerControllerScript).getResistance()<20)
			StartCoroutine(showmsg("You feel exhausted!",MessageSystemScript.ICON_RESISTANCE,MessageSystemScript.TOP,MESSAGE_TIME));
	}
	
	//For Testing and Debugging
	public virtual float getCooldownByIndex(float i){return cooldown[(int)i];}

	/// <summary>
	/// Slot 1, 2 or 3. Any other value returns 0, which is also the basic weapon's index.
	/// </summary>
	public virtual int getSelectedWeaponIndex(int i) {
		switch(i){
			case 1:
				return selectedweapon1;
			case 2:
				return selectedweapon2;
			case 3:
				return selectedweapon3;
			default:
				return 0;
		}
	}
	
	/// <summary>
	/// Hands the current selections back to the GameManager object, the same object Awake reads
	/// them from.
	/// </summary>
	public virtual void OnDestroy(){
		(GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)) as GameManagerScript).setPrimarySelection(primaryselection);
		(GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)) as GameManagerScript).setSecondarySelection(secondaryselection);
		(GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)) as GameManagerScript).setSpecialSelection(specialselection);
	}
  
	/// <summary>
	/// Reading the selections here makes them available before Start indexes their first elements.
	/// </summary>
	public virtual void Awake (){
		primaryselection = (GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)) as GameManagerScript).getPrimarySelection();
		secondaryselection = (GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)) as GameManagerScript).getSecondarySelection();
		specialselection = (GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)) as GameManagerScript).getSpecialSelection();
	}

	public virtual void Start () {
	   	// Every cooldown starts at 0, so no weapon can fire until its firerate has passed while it
	   	// is selected.
	   	cooldown = new float[NUMBER_OF_WEAPONS];

		head = transform.FindChild("Head");
		selectedweapon1 = primaryselection[0];
		(GameObject.Find("PrimaryWeaponImage").GetComponent(typeof(UnityEngine.UI.RawImage)) as UnityEngine.UI.RawImage).texture = textureicon[primaryselection[0]];
		selectedweapon2 = secondaryselection[0];
		selectedweapon3 = specialselection;
		(GameObject.Find("SecondaryWeaponImage").GetComponent(typeof(UnityEngine.UI.RawImage)) as UnityEngine.UI.RawImage).texture = textureicon[secondaryselection[0]];
		// Called for its HUD icon update; it reassigns the same special values.
		setSpecialSelection(specialselection);
		
		energy = maxenergy;
		nnitrogen = MAX_NITROGEN;
		noenergyPS.Stop();
		// Hides the nitrogen spray object until F is held.
		nitrogen.gameObject.active = false;
		
		audiomanager = GameObject.Find("AudioUIManager").transform;
		msgsystem = GameObject.Find("MessageSystem").transform;
		// statistics is first set here, so the statistic-recording methods above need Start to
		// have run.
		statistics = GameObject.Find("StatisticsSystem").transform;
	}

	public virtual void Update () {
		// tfire times nitrogen decals; checkTime times the periodic warnings.
		tfire+=Time.deltaTime;
		checkTime+=Time.deltaTime;
		if(checkTime>=CHECKFORMESSAGES_TIME)
		{
			checkForMessages();
			checkTime = 0;
		}
		// Cooldowns advance before the button checks, which the shot counting in checkLMB relies
		// on.
		increaseCooldown();

		// Finds the audio and message objects again if they have been destroyed.
		if(!audiomanager && GameObject.Find("AudioUIManager")) 
			audiomanager = GameObject.Find("AudioUIManager").transform;

		if(!msgsystem && GameObject.Find("MessageSystem")) 
			msgsystem = GameObject.Find("MessageSystem").transform;

		if(!weaponslocked)
		{
			checkLMB();
			checkRMB();
			checkCMB();
		}

		// While F is held and nitrogen remains, a floor decal is dropped at most every 0.025 s. It
		// lands 1 to 2 units ahead of the player and up to 1 unit to either side.
		if(Input.GetKey(KeyCode.F) && !(tfire <= NITROGEN_DECAL_FIRERATE) && nnitrogen>0) {
			
			Transform clon = (Instantiate(nitrogendecal , transform.position + (transform.forward.normalized)*Random.Range(1f,2f) + (transform.right.normalized)*Random.Range(-1f,1f) , Quaternion.Euler(90, 0, 0)) as Transform);
			
			Destroy(clon.gameObject,NITROGEN_DECAL_LIFETIME);
			
			tfire = 0;
			
			nitrogen.gameObject.active = true;

			// tnitrogen grows only on frames that drop a decal. Each time it passes 0.075 s, one
			// unit of nitrogen is removed.
			tnitrogen += Time.deltaTime;
			if(tnitrogen>NITROGEN_FIRERATE)	{
				removeNitrogen(1);
				tnitrogen = 0;
			}
		}
		// tfire is 0 only right after a decal was dropped, so the spray sound starts on the press
		// frame only if spraying began.
		if(Input.GetKeyDown(KeyCode.F)  && tfire == 0 && nnitrogen>0) {
			(nitrogen.GetComponent(typeof(AudioSource)) as AudioSource).Play();
		}
		// Hides the spray on release or when nitrogen runs out.
		if(!Input.GetKey(KeyCode.F) || Input.GetKeyUp(KeyCode.F) || nnitrogen <= 0){
			nitrogen.gameObject.active = false;
		}

		// Only one selection change happens per frame, and scrolling takes precedence over the Q
		// or 2 key. Scroll up or key 1 steps forward with a modulo wrap: with 3 weapons, index 2
		// becomes 3 and 3 % 3 selects entry 0.
		if(Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetKeyDown(KeyCode.Alpha1) ){
			selectedweapon1index++;
			selectedweapon1 = primaryselection[selectedweapon1index % primaryselection.Length];
			(GameObject.Find("PrimaryWeaponImage").GetComponent(typeof(UnityEngine.UI.RawImage)) as UnityEngine.UI.RawImage).texture = textureicon[selectedweapon1];	
			(audiomanager.GetComponent(typeof(AudioUIManagerScript)) as AudioUIManagerScript).playClip(1);
					
		}
		else if(Input.GetAxis("Mouse ScrollWheel") < 0){
			// Stepping back from 0 wraps to the last entry: with 3 weapons, 0 becomes -1 and is
			// reset to 2.
			selectedweapon1index--;
			if(selectedweapon1index<0) selectedweapon1index = primaryselection.Length - 1;
			selectedweapon1 = primaryselection[selectedweapon1index % primaryselection.Length];	
			(GameObject.Find("PrimaryWeaponImage").GetComponent(typeof(UnityEngine.UI.RawImage)) as UnityEngine.UI.RawImage).texture = textureicon[selectedweapon1];
			(audiomanager.GetComponent(typeof(AudioUIManagerScript)) as AudioUIManagerScript).playClip(2);				
		}
		else if(Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.Alpha2)){
			// The secondary slot cycles forward only, with the same modulo wrap.
			selectedweapon2index++;
			selectedweapon2 = secondaryselection[selectedweapon2index % secondaryselection.Length];	
			(GameObject.Find("SecondaryWeaponImage").GetComponent(typeof(UnityEngine.UI.RawImage)) as UnityEngine.UI.RawImage).texture = textureicon[selectedweapon2];
			(audiomanager.GetComponent(typeof(AudioUIManagerScript)) as AudioUIManagerScript).playClip(6);				
		}

	}
}
