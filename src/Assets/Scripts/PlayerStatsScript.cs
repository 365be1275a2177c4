/*
 * Tracks the player's health, food and pocket dots, applies difficulty-scaled damage, and runs
 * starvation, death and hit feedback. Start must run before any damage or gain call, because it
 * fills the difficulty ratio table, finds the statistics object and registers the player with the
 * game manager. Update drives the starvation ticks, turns zero health into a one-time death
 * sequence, and closes the short invulnerability window that doDamage opens. Gains spawn a
 * floating icon message that flies to the matching UI counter, and most changes also add to a slot
 * in the shared statistics.
 */
using UnityEngine;

public class PlayerStatsScript : MonoBehaviour {

	public ParticleSystem destructionPS;
	public Light lightcore;
	public Texture pocketdoticon;
	public uint pocketdots;
	public Texture healthicon;
	public float health, maxhealth;
	private bool dead;
	private float tparam;
	private float STARVATION_TIME;
	public Texture foodicon;
	public int food;
	private object startinglightcolor;
	public AudioClip playerhitclip, playerdeadclip, playerrespawnclip;
	public AudioSource audios;
	private bool canBeDamaged;
	private float canBeDamagedTime;
	/// <summary>
	/// Seconds of invulnerability after a hit, counted down in Update.
	/// </summary>
	private float DAMAGE_TIME = 0.05f;
	public RectTransform iconmessage;
	private int difficulty;
	/// <summary>
	/// Damage multipliers indexed by the game manager's difficulty, filled in Start.
	/// </summary>
	private float[] damagedifficultyratio;
	private Transform statistics;

	/// <summary>
	/// When the player object is destroyed, for example at the end of the death branch in Update,
	/// the UI is refreshed one last time and the inventory panel is hidden.
	/// </summary>
	public void OnDestroy ()
	{
		((UIScript)GetComponent(typeof(UIScript))).Update();
		((InventoryUIManager)GameObject.Find("InventoryUserInterface").GetComponent(typeof(InventoryUIManager))).showInventoryPanel(false);
	}

	private void restartLightColor ()
	{
		lightcore.color = (Color)startinglightcolor;
	}

	/// <summary>
	/// Scales raw damage by the difficulty ratio and rounds it, never going below 1. With ratio
	/// 0.4, h = 5 gives 2, and h = 1 gives 0.4, which rounds to 0 and is raised to 1.
	/// </summary>
	private int applyDifficulty (float h)
	{
		int damage;
		damage = Mathf.RoundToInt((h * damagedifficultyratio[difficulty]));
		if (damage <= 0)
			damage = 1;
		return damage;
	}

	/// <summary>
	/// Ignored while the invulnerability window is open or while the power-up script reports the
	/// player immortal. Otherwise it records the scaled damage, subtracts it with a floor of 0,
	/// flashes the light red and opens a new window.
	/// </summary>
	public void doDamage (float h)
	{
		if (canBeDamaged && !((PlayerPowerUpStatsScript)GetComponent(typeof(PlayerPowerUpStatsScript))).isInmortal)
		{
			((StatisticsScript)statistics.GetComponent(typeof(StatisticsScript))).increaseStatisticByIndex(7, Mathf.RoundToInt(applyDifficulty(h)));

			canBeDamaged = false;
			health -= applyDifficulty(h);
			if (health < 0)
				health = 0;
			lightcore.color = Color.red;
			((LightOffScript)lightcore.GetComponent(typeof(LightOffScript))).onoffLight2();

			AudioSource.PlayClipAtPoint(playerhitclip, transform.position);
			// Below 20% health the warning loop plays faster as health falls: at 10% of max the
			// pitch is 1 + Lerp(0.5, 0, 0.5) = 1.25, and at zero it reaches 1.5.
			if (health <= maxhealth * 0.2f)
			{
				audios.pitch = 1f + Mathf.Lerp(0.5f, (0), health / (maxhealth * 0.2f));
				if (!audios.isPlaying)
					audios.Play();
			}
			// A restore that is already pending is not restarted, so the light returns one second
			// after the first hit of a burst.
			if (!IsInvoking("restartLightColor"))
			Invoke("restartLightColor", 1f);
		}
	}

	/// <summary>
	/// Called once per starvation tick. A positive remainder heals 5, a negative one deals 5 damage
	/// and clamps food to 0, and exactly 0 does neither, so damage starts on the tick after food
	/// runs out.
	/// </summary>
	public void removeFood (int f)
	{
		food -= f;
			
		if (food > 0) 
		{
			addHealthFood(5f);

			((StatisticsScript)statistics.GetComponent(typeof(StatisticsScript))).increaseStatisticByIndex(13, f);
		}

		if (food < 0)
		{
			doDamage(5f);
			food = 0;
		}
	}

	public void addPocketDots (uint p)
	{
		((StatisticsScript)statistics.GetComponent(typeof(StatisticsScript))).increaseStatisticByIndex(10, (int)(p));
		
		pocketdots += p;
		RectTransform rectaux = null;
		rectaux = (RectTransform)Instantiate(iconmessage, Vector3.zero, Quaternion.identity);
		rectaux.SetParent (((UIScript)GetComponent(typeof(UIScript))).getUserInterface());
		rectaux.transform.position = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		((IconMessageScript)rectaux.GetComponent(typeof(IconMessageScript))).setIcon (pocketdoticon);
		((IconMessageScript)rectaux.GetComponent(typeof(IconMessageScript))).setDestination (((UIScript)GetComponent(typeof(UIScript))).NPocketDotsText.transform.position);
		((IconMessageScript)rectaux.GetComponent(typeof(IconMessageScript))).setMessage ("+" + p + string.Empty);
	}

	/// <summary>
	/// Does nothing when asked to remove more dots than the player holds.
	/// </summary>
	public void removePocketDots (uint p)
	{
		if ((int)p <= (int)pocketdots)
			pocketdots -= p;
	}

	public int getPocketDots ()
	{
		return (int)pocketdots;
	}

	public int getFood ()
	{
		return food;
	}

	public void addFood (int f)
	{

		((StatisticsScript)statistics.GetComponent(typeof(StatisticsScript))).increaseStatisticByIndex(12, f);
		food += f;
		// Food is capped at 100, although the statistic above records the full amount given.
		if (food > 100)
			food = 100;
		RectTransform rectaux = null;
		rectaux = (RectTransform)Instantiate(iconmessage, Vector3.zero, Quaternion.identity);
		rectaux.SetParent (((UIScript)GetComponent(typeof(UIScript))).getUserInterface());
		rectaux.transform.position = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		((IconMessageScript)rectaux.GetComponent(typeof(IconMessageScript))).setIcon (foodicon);
		((IconMessageScript)rectaux.GetComponent(typeof(IconMessageScript))).setDestination (((UIScript)GetComponent(typeof(UIScript))).foodText.transform.FindChild("Icon").transform.position);
		((IconMessageScript)rectaux.GetComponent(typeof(IconMessageScript))).setMessage ("+" + f + string.Empty);
	}

	/// <summary>
	/// Used by the food tick; heals without a statistic or icon message. Above 25% of max the
	/// low-health loop stops; at or below that point its pitch is set from the same curve doDamage
	/// uses.
	/// </summary>
	public void addHealthFood (float h)
	{
		health += h;
		if (health > maxhealth)
			health = maxhealth;

		if (health <= maxhealth * 0.25f)
			audios.pitch = 1f + Mathf.Lerp(0.5f, (0), health / (maxhealth * 0.2f));
		
		if (health > maxhealth * 0.25f)
			audios.Stop();
	}

	/// <summary>
	/// Same healing and warning-sound handling as addHealthFood, plus a statistic and a floating
	/// "+h" message that flies to the health counter.
	/// </summary>
	public void addHealth (float h)
	{
		((StatisticsScript)statistics.GetComponent(typeof(StatisticsScript))).increaseStatisticByIndex(15, (int)(h));
		
		health += h;
		if (health > maxhealth)
			health = maxhealth;
		
		if (health <= maxhealth * 0.25f)
			audios.pitch = 1f + Mathf.Lerp(0.5f, (0), health / (maxhealth * 0.2f));
		
		if (health > maxhealth * 0.25f)
			audios.Stop();



		RectTransform rectaux = null;
		rectaux = (RectTransform)Instantiate(iconmessage, Vector3.zero, Quaternion.identity);
		rectaux.SetParent (((UIScript)GetComponent(typeof(UIScript))).getUserInterface());
		rectaux.transform.position = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		((IconMessageScript)rectaux.GetComponent(typeof(IconMessageScript))).setIcon (healthicon);
		((IconMessageScript)rectaux.GetComponent(typeof(IconMessageScript))).setDestination (((UIScript)GetComponent(typeof(UIScript))).healthText.transform.FindChild("Icon").transform.position);
		((IconMessageScript)rectaux.GetComponent(typeof(IconMessageScript))).setMessage ("+" + h + string.Empty);
	}

	public float getMaxHealth ()
	{
		return maxhealth;
	}

	public void setMaxHealth (float h)
	{
		maxhealth = h;
		health = maxhealth;
	}

	public float getHealth()
	{
		return health;
	}

	/// <summary>
	/// Called every frame; accumulates frame time and removes one food once the total passes
	/// STARVATION_TIME (15 s, set in Start), then restarts the count.
	/// </summary>
	private void checkStarvation ()
	{
		tparam += Time.deltaTime;
		if (tparam > STARVATION_TIME) {
			removeFood (1);
			tparam = 0;
		}
	}

	public bool isDead ()
	{
		return dead;
	}

	/// <summary>
	/// Run once a second by InvokeRepeating from Start.
	/// </summary>
	private void increaseLevelTime ()
	{
		((StatisticsScript)statistics.GetComponent(typeof(StatisticsScript))).increaseStatisticByIndex(19, 1);
	}
	
	// Use this for initialization
	public void Start () {

		canBeDamaged = true;
		canBeDamagedTime = 0f;

		health = maxhealth;
		dead = false;
		tparam = 0f;
		STARVATION_TIME = 15f;
		startinglightcolor = lightcore.color;

		AudioSource.PlayClipAtPoint(playerrespawnclip, transform.position);

		((GameManagerScript)GameObject.Find ("GameManager").GetComponent(typeof(GameManagerScript))).setPlayerInstance (transform);

		difficulty = ((GameManagerScript)GameObject.Find ("GameManager").GetComponent (typeof(GameManagerScript))).getDifficulty ();
		damagedifficultyratio = new float[]{ 0.4f, 0.6f, 0.8f, 1f, 1.25f, 1.5f };

		statistics = GameObject.Find ("StatisticsSystem").transform;

		InvokeRepeating("increaseLevelTime", 1f, 1f);

		((OnLevelLoadedScript)GetComponent (typeof(OnLevelLoadedScript))).generateBarriers ();
	}
	
	// Update is called once per frame
	public void Update () {

		checkStarvation ();

		// The dead flag makes this branch run only once.
		if (health <= 0 && !dead)
		{
			((StatisticsScript)statistics.GetComponent(typeof(StatisticsScript))).increaseStatisticByIndex(9, 1);
			((StatisticsScript)statistics.GetComponent(typeof(StatisticsScript))).saveCalculatedStatistics();

			((GameManagerScript)GameObject.Find ("GameManager").GetComponent (typeof(GameManagerScript))).setPlayerInstance (null);
			((GameManagerScript)GameObject.Find ("GameManager").GetComponent (typeof(GameManagerScript))).showGameOverMenu (true);
			((GameManagerScript)GameObject.Find ("GameManager").GetComponent (typeof(GameManagerScript))).checkScore ();

			dead = true;
			AudioSource.PlayClipAtPoint(playerdeadclip, transform.position);
			var psClone = (ParticleSystem)Instantiate (destructionPS, transform.position, Quaternion.identity);
			psClone.Play ();
			((LightOffScript)lightcore.GetComponent(typeof(LightOffScript))).offLight();
			// Unparenting the core light keeps it alive through the Destroy of this object below.
			lightcore.transform.parent = null;
			Destroy (psClone.gameObject, 5f);
			Destroy (transform.gameObject);
		}

		// Counts frame time while invulnerable and reopens damage once the total exceeds
		// DAMAGE_TIME, resetting the counter for the next hit.
		if (!canBeDamaged)
		{
			canBeDamagedTime += Time.deltaTime;
			if (canBeDamagedTime > DAMAGE_TIME)
			{
				canBeDamaged = true;
				canBeDamagedTime = 0;

			}
		}
	}
}
