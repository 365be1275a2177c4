/*
 * Opens a chest by playing its animation and sound, freeing its two lid bodies and then throwing
 * rewards out after a delay. Start waits for the GameManager's unlocked-weapons data and keeps a
 * copy, which spawnReward checks before assigning a weapon to an ammo crystal. Locked chests drop
 * pocket dots and don't open on contact. Unlocked chests open when the Player-tagged object
 * touches them and drop ammo crystals. Both triggers check the opened flag first, so neither opens
 * the chest twice.
 */
using System;
using System.Collections;

[Serializable]
public class TreasureChestScript : UnityEngine.MonoBehaviour
{
	private UnityEngine.Animator anim;

	private bool opened;

	public bool lockedchest;

	public UnityEngine.AudioClip openchestclip;

	public UnityEngine.Rigidbody rbcover1;

	public UnityEngine.Rigidbody rbcover2;

	public UnityEngine.Transform[] pocketdots;

	public UnityEngine.Transform ammocrystal;

	public int POCKETDOTS_QTT = 30;

	public int CRYSTALS_QTT = 3;

	public int[] weaponIDs;

	private bool[] uweapons;

	public IEnumerator Start()
	{
		anim = GetComponent<UnityEngine.Animator>();

		// Polls every 0.1 seconds until the GameManager reports that the unlocked-weapons data is
		// ready.
		while (!UnityEngine.GameObject.Find("GameManager").GetComponent<GameManagerScript>().isUnlockedWeaponsLoaded())
		{
			yield return new UnityEngine.WaitForSeconds(0.1f);
		}

		uweapons = new bool[UnityEngine.GameObject.Find("GameManager").GetComponent<GameManagerScript>().getUnlockedWeaponsLength()];
		uweapons = UnityEngine.GameObject.Find("GameManager").GetComponent<GameManagerScript>().getUnlockedWeapons();
	}

	/// <summary>
	/// Picks one of the two ranges with equal odds, then a value inside it. With (-5,-2) and (2,5)
	/// the result never falls between -2 and 2, so items always fly out sideways.
	/// </summary>
	private float getRandomNumber2Range(float min1, float max1, float min2, float max2)
	{
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			return UnityEngine.Random.Range(min1, max1);
		}
		else
		{
			return UnityEngine.Random.Range(min2, max2);
		}
	}

	/// <summary>
	/// r 0 throws POCKETDOTS_QTT randomly chosen pocket dot prefabs, r 1 throws CRYSTALS_QTT ammo
	/// crystals, and any other r spawns nothing. It waits 1.5 seconds first, then 0.2 seconds
	/// before each item, and spawns each item 1 unit above the chest.
	/// </summary>
	private IEnumerator spawnReward(int r)
	{
		yield return new UnityEngine.WaitForSeconds(1.5f);
		UnityEngine.Transform clone;
		if (r == 0)
		{
			int Size;
			for (Size = 0; Size < POCKETDOTS_QTT; Size++)
			{
				yield return new UnityEngine.WaitForSeconds(0.2f);
				int dice;
				dice = UnityEngine.Random.Range(0, pocketdots.Length);
				clone = UnityEngine.Object.Instantiate(pocketdots[dice], transform.position + new UnityEngine.Vector3(0, 1, 0), UnityEngine.Quaternion.identity) as UnityEngine.Transform;
				clone.GetComponent<UnityEngine.Rigidbody>().velocity = new UnityEngine.Vector3(getRandomNumber2Range(-5f, -2f, 2f, 5f), UnityEngine.Random.Range(2f, 5f), getRandomNumber2Range(-5f, -2f, 2f, 5f));
			}
		}
		else if (r == 1)
		{
			int Size;
			for (Size = 0; Size < CRYSTALS_QTT; Size++)
			{
				yield return new UnityEngine.WaitForSeconds(0.2f);
				clone = UnityEngine.Object.Instantiate(ammocrystal, transform.position + new UnityEngine.Vector3(0, 1, 0), UnityEngine.Quaternion.identity) as UnityEngine.Transform;
				clone.GetComponent<UnityEngine.Rigidbody>().velocity = new UnityEngine.Vector3(getRandomNumber2Range(-4f, -2f, 2f, 4f), UnityEngine.Random.Range(2f, 5f), getRandomNumber2Range(-4f, -2f, 2f, 4f));
				int ammoreward;
				ammoreward = UnityEngine.Random.Range(0, weaponIDs.Length);
				// For example, with weaponIDs {2, 5} and index 1 drawn, the crystal gets ID 5 only
				// if uweapons[5] is true. Otherwise setCrystalID is skipped.
				if (uweapons[weaponIDs[ammoreward]])
				{
					clone.GetComponent<CrystalAmmoScript>().setCrystalID(weaponIDs[ammoreward]);
				}
			}
		}
	}

	// Método que abre el cofre
	public void openChest()
	{
		// Set before anything else so the guards in OnCollisionEnter and powerOn reject later
		// calls.
		opened = true;
		anim.Play("OpenChest");
		UnityEngine.AudioSource.PlayClipAtPoint(openchestclip, transform.position);
		rbcover1.isKinematic = false;
		rbcover2.isKinematic = false;
		if (lockedchest)
		{
			// Starting the coroutine by name passes the int as its single argument.
			StartCoroutine("spawnReward", 0);
		}
		else
		{
			StartCoroutine("spawnReward", 1);
		}
	}

	public void OnCollisionEnter(UnityEngine.Collision other)
	{
		if (!lockedchest && other.transform.tag.Equals("Player") && !opened)
		{
			openChest();
		}
	}

	public void powerOn(bool b)
	{
		if (b && !opened)
		{
			openChest();
		}
	}
}
