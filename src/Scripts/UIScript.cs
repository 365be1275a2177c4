/*
 * Refreshes the in-game HUD every frame from the player stat and weapon components on the same
 * GameObject. Start binds every text and bar by scene object name. Update then writes the values
 * as text and sets each bar's x scale to a current-over-maximum ratio, capping the cooldown bars
 * at 1. The cursor cycles through five textures, and the spawn-point count appears only once a
 * SpawnManager object exists.
 */
using System;

[Serializable]
public class UIScript : UnityEngine.MonoBehaviour
{
	public UnityEngine.RectTransform ui;

	public UnityEngine.UI.Text healthText;

	public UnityEngine.UI.Text resistanceText;

	public UnityEngine.UI.Text foodText;

	public UnityEngine.UI.Text energyText;

	public UnityEngine.UI.Text nitrogenText;

	public UnityEngine.UI.Text primaryAmmoText;

	public UnityEngine.UI.Text secondaryAmmoText;

	public UnityEngine.UI.Text NSpawnPointsText;

	public UnityEngine.UI.Text NPocketDotsText;

	private UnityEngine.UI.Text NBankPocketDotsText;

	/// <summary>
	/// Seconds gathered since the last cursor texture change. It resets to 0 on each change.
	/// </summary>
	private float tparam;

	/// <summary>
	/// Seconds each cursor texture stays up. Because showCursor runs once per Update, the texture
	/// can change at most once per frame.
	/// </summary>
	private float nextframe;

	/// <summary>
	/// Counts cursor changes. Its value modulo 5 picks the texture.
	/// </summary>
	private uint framecounter;

	public UnityEngine.RectTransform healthbar;

	public UnityEngine.RectTransform foodbar;

	public UnityEngine.RectTransform resistancebar;

	public UnityEngine.RectTransform energybar;

	public UnityEngine.RectTransform nitrogenbar;

	public UnityEngine.RectTransform PrimaryCooldownBar;

	public UnityEngine.RectTransform SecondaryCooldownBar;

	public UnityEngine.RectTransform SpecialCooldownBar;

	/// <summary>
	/// Indexed with framecounter % 5, so this array needs at least five textures.
	/// </summary>
	public UnityEngine.Texture2D[] cursorTexture;

	public UnityEngine.CursorMode cursorMode = UnityEngine.CursorMode.Auto;

	private UnityEngine.Transform spawnmanager;


	public void Start()
	{
		tparam = 0;
		nextframe = 0.05f;
		framecounter = 0;
		// These lookups replace any Inspector assignments. Each named object must exist with the
		// given component, or Start throws on a null lookup.
		ui = UnityEngine.GameObject.Find("UserInterface").GetComponent<UnityEngine.RectTransform>();
		healthText = UnityEngine.GameObject.Find("HealthText").GetComponent<UnityEngine.UI.Text>();
		resistanceText = UnityEngine.GameObject.Find("ResistanceText").GetComponent<UnityEngine.UI.Text>();
		foodText = UnityEngine.GameObject.Find("FoodText").GetComponent<UnityEngine.UI.Text>();
		energyText = UnityEngine.GameObject.Find("EnergyText").GetComponent<UnityEngine.UI.Text>();
		nitrogenText = UnityEngine.GameObject.Find("NitrogenText").GetComponent<UnityEngine.UI.Text>();
		primaryAmmoText = UnityEngine.GameObject.Find("PrimaryWeaponAmmo").GetComponent<UnityEngine.UI.Text>();
		secondaryAmmoText = UnityEngine.GameObject.Find("SecondaryWeaponAmmo").GetComponent<UnityEngine.UI.Text>();
		healthbar = UnityEngine.GameObject.Find("HealthBar").GetComponent<UnityEngine.RectTransform>();
		foodbar = UnityEngine.GameObject.Find("FoodBar").GetComponent<UnityEngine.RectTransform>();
		resistancebar = UnityEngine.GameObject.Find("ResistanceBar").GetComponent<UnityEngine.RectTransform>();
		energybar = UnityEngine.GameObject.Find("EnergyBar").GetComponent<UnityEngine.RectTransform>();
		nitrogenbar = UnityEngine.GameObject.Find("NitrogenBar").GetComponent<UnityEngine.RectTransform>();
		NSpawnPointsText = UnityEngine.GameObject.Find("NSpawnPointsText").GetComponent<UnityEngine.UI.Text>();
		NPocketDotsText = UnityEngine.GameObject.Find("PocketDotsText").GetComponent<UnityEngine.UI.Text>();
		// This private field is assigned only here, so setBankPocketDots works only after Start
		// has run.
		NBankPocketDotsText = UnityEngine.GameObject.Find("BankPocketDotsText").GetComponent<UnityEngine.UI.Text>();
		PrimaryCooldownBar = UnityEngine.GameObject.Find("PrimaryCooldownBar").GetComponent<UnityEngine.RectTransform>();
		SecondaryCooldownBar = UnityEngine.GameObject.Find("SecondaryCooldownBar").GetComponent<UnityEngine.RectTransform>();
		SpecialCooldownBar = UnityEngine.GameObject.Find("SpecialCooldownBar").GetComponent<UnityEngine.RectTransform>();
	}

	public UnityEngine.RectTransform getUserInterface()
	{
		return ui;
	}

	public void setBankPocketDots(string s)
	{
		NBankPocketDotsText.text = s;
	}

	public void showCursor()
	{
		// The counter goes up before the first texture is set, so the cycle starts at index 1. The
		// hotspot sits at the texture's center: a 32x32 texture gives (16,16).
		tparam += UnityEngine.Time.deltaTime;
		if (tparam > nextframe)
		{
			framecounter++;
			UnityEngine.Cursor.SetCursor(cursorTexture[framecounter % 5], new UnityEngine.Vector2(cursorTexture[framecounter % 5].width / 2, cursorTexture[framecounter % 5].height / 2), cursorMode);
			// Resetting to 0 instead of subtracting nextframe drops any leftover time, so each
			// texture stays up at least nextframe seconds.
			tparam = 0;
		}
	}

	/// <summary>
	/// Each value is reread through GetComponent every frame, so PlayerStatsScript,
	/// PlayerControllerScript and WeaponControllerScript must all sit on this GameObject.
	/// </summary>
	public void Update()
	{
		// Searches each frame until a SpawnManager object exists, then caches it. Unity's bool
		// check treats a destroyed cached object as missing, so the search resumes.
		if (!spawnmanager && UnityEngine.GameObject.Find("SpawnManager"))
		{
			spawnmanager = UnityEngine.GameObject.Find("SpawnManager").transform;
		}

		showCursor();
		UnityEngine.Vector3 scale;

		healthText.text = "Health: " + GetComponent<PlayerStatsScript>().getHealth();
		scale = healthbar.localScale;
		// The bar's x scale becomes health over max health, and the y and z scale keep their
		// values.
		scale.x = GetComponent<PlayerStatsScript>().getHealth() / GetComponent<PlayerStatsScript>().getMaxHealth();
		healthbar.localScale = scale;

		// The text shows resistance rounded, while the bar below uses the unrounded value.
		resistanceText.text = "Resistance: " + UnityEngine.Mathf.Round(GetComponent<PlayerControllerScript>().getResistance());
		scale = resistancebar.localScale;
		scale.x = GetComponent<PlayerControllerScript>().getResistance() / GetComponent<PlayerControllerScript>().getMaxResistance();
		resistancebar.localScale = scale;

		float nitrogen;
		nitrogen = GetComponent<WeaponControllerScript>().getNitrogen();
		nitrogenText.text = "Nitrogen: " + GetComponent<WeaponControllerScript>().getNitrogen();
		scale = nitrogenbar.localScale;
		scale.x = nitrogen / 100; // 100 es el max nitrogeno que puede tener
		nitrogenbar.localScale = scale;

		float food;
		food = GetComponent<PlayerStatsScript>().getFood();
		scale = foodbar.localScale;
		// Food uses a fixed maximum of 100, so food 75 gives a scale of 0.75.
		scale.x = food / 100f;
		foodbar.localScale = scale;
		foodText.text = "Food: " + GetComponent<PlayerStatsScript>().getFood();

		energyText.text = "Energy: " + GetComponent<WeaponControllerScript>().getEnergy();
		float energy;
		energy = GetComponent<WeaponControllerScript>().getEnergy();
		scale = energybar.localScale;
		// Unlike nitrogen and food, energy is divided by the weapon controller's own maximum.
		scale.x = energy / GetComponent<WeaponControllerScript>().getMaxEnergy();
		energybar.localScale = scale;

		primaryAmmoText.text = GetComponent<WeaponControllerScript>().getPrimaryAmmo().ToString();
		// A primary ammo value of -1 is shown as a dash, while secondary ammo is always shown as a
		// number.
		if (primaryAmmoText.text.Equals("-1"))
		{
			primaryAmmoText.text = "-";
		}
		secondaryAmmoText.text = GetComponent<WeaponControllerScript>().getSecondaryAmmo().ToString();

		// Until a SpawnManager is found, the spawn count text keeps its previous content.
		if (spawnmanager)
		{
			NSpawnPointsText.text = spawnmanager.GetComponent<SpawnManagerScript>().getSpawnCount().ToString();
		}

		NPocketDotsText.text = GetComponent<PlayerStatsScript>().getPocketDots().ToString();

		// Each cooldown bar divides the selected weapon's cooldown by its fire rate for slots 1, 2
		// and 3, capped at 1. For example, cooldown 0.3 with fire rate 0.6 gives 0.5, and 0.9 over
		// 0.6 gives 1.
		float cooldown;

		// PRIMARY WEAPON COOLDOWN BAR
		cooldown = GetComponent<WeaponControllerScript>().getCooldownByIndex(GetComponent<WeaponControllerScript>().getSelectedWeaponIndex(1)) / GetComponent<WeaponControllerScript>().getFirerate(GetComponent<WeaponControllerScript>().getSelectedWeaponIndex(1));
		scale = PrimaryCooldownBar.localScale;
		// Only the top is capped, and ratios below 1 pass straight to the bar.
		if (cooldown < 1)
		{
			scale.x = cooldown;
		}
		else
		{
			scale.x = 1;
		}
		PrimaryCooldownBar.localScale = scale;

		// SECONDARY WEAPON COOLDOWN BAR
		cooldown = GetComponent<WeaponControllerScript>().getCooldownByIndex(GetComponent<WeaponControllerScript>().getSelectedWeaponIndex(2)) / GetComponent<WeaponControllerScript>().getFirerate(GetComponent<WeaponControllerScript>().getSelectedWeaponIndex(2));
		// Same ratio and cap for the slot 2 weapon.
		scale = SecondaryCooldownBar.localScale;
		if (cooldown < 1)
		{
			scale.x = cooldown;
		}
		else
		{
			scale.x = 1;
		}
		SecondaryCooldownBar.localScale = scale;

		// SPECIAL WEAPON COOLDOWN BAR
		cooldown = GetComponent<WeaponControllerScript>().getCooldownByIndex(GetComponent<WeaponControllerScript>().getSelectedWeaponIndex(3)) / GetComponent<WeaponControllerScript>().getFirerate(GetComponent<WeaponControllerScript>().getSelectedWeaponIndex(3));
		// Same ratio and cap for the slot 3 weapon.
		scale = SpecialCooldownBar.localScale;
		if (cooldown < 1)
		{
			scale.x = cooldown;
		}
		else
		{
			scale.x = 1;
		}
		SpecialCooldownBar.localScale = scale;
	}
}
