/*
 * Runs a shop panel for buying consumables. On enable it fetches per-item costs and amounts from a
 * web endpoint and lists the player's unlocked secondary weapons as buttons; the UI can then
 * select an item, show its data and buy it. Ids from 0 upward are weapon indexes into the fetched
 * lists, -11 and -12 stand for food and nitrogen with fixed prices and amounts, and -1 means
 * nothing is selected. A purchase posts to the same endpoint, grants the item on the player's
 * components on success, then starts a bank reread on PlayerManagerScript. OnDisable clears the
 * list and destroys the buttons, so the next enable rebuilds them.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class ConsumablesUIManager : MonoBehaviour
{
	public ConsumablesUIManager()
	{
		secondaryunlocked = new UnityScript.Lang.Array();
		// -1 is the no-selection value tested by setCharacteristics, setDescription and
		// CObuyConsumable.
		selecteditemindex = -1;
		consumablescost = new UnityScript.Lang.Array();
		consumablesamount = new UnityScript.Lang.Array();
		URL_weaponmanager = "http://www.gameserver.example/unity/Dotalypse/weaponmanager.php";
	}

	public virtual void OnEnable()
	{
		// Resets the flags set by the fetch and buy coroutines, so each opening of the panel
		// starts from unset status.
		STATUS_COgetConsumablesCost = false;
		STATUS_COgetConsumablesAmount = false;
		STATUS_consumable_bought = false;
		selecteditemindex = -1;
		initConsumablesPanel();
	}
	
	public virtual void OnDisable()
	{
		disposeConsumablesPanel();
	}
	
	/// <summary>
	/// Polls every 0.1 seconds and ends once COgetConsumablesCost has parsed a response; a request
	/// error leaves the flag false, so the loop keeps running.
	/// </summary>
	private IEnumerator syncCOgetConsumablesCost()
	{
		while (!STATUS_COgetConsumablesCost)
		{
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	private IEnumerator syncCOgetConsumablesAmount()
	{
		while (!STATUS_COgetConsumablesAmount)
		{
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	private void initConsumablesPanel()
	{
		// Each fetch runs as its own coroutine. The button list built below uses only local player
		// data, and the fetched lists are read later, when an item is selected or bought.
		StartCoroutine_Auto(COgetConsumablesCost());
		StartCoroutine_Auto(syncCOgetConsumablesCost());
		StartCoroutine_Auto(COgetConsumablesAmount());
		StartCoroutine_Auto(syncCOgetConsumablesAmount());
		getWeapons();
		fillContents();
	}
	
	private void fillWeaponsContent()
	{
		int i = default(int);
		// Buttons are laid out left to right, starting at x = -200 and 50 units apart, so the
		// third button sits at -100.
		int diff = -200;
		bool[] unlockedweapons = ((GameManagerScript)GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).getUnlockedWeapons();
		RectTransform weapon;
		for (diff = -200,i = 0; i < secondaryunlocked.length; i++)
		{
			weapon = (RectTransform)UnityEngine.Object.Instantiate(inventorybutton, Vector3.zero, Quaternion.identity);
			((RawImage)weapon.GetComponentInChildren(typeof(RawImage))).texture = ((WeaponControllerScript)GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getTexture(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(secondaryunlocked[i]));
			weapon.SetParent(secondarycontent);
			// The button's name holds the weapon index as text.
			weapon.name = secondaryunlocked[i].ToString();
			weapon.localScale = Vector3.one;
			Vector3 pos = weapon.localPosition;
			pos.x = diff;
			pos.y = 0;
			weapon.localPosition = pos;
			// Unlocked weapons get a green normal color. ColorBlock is a struct, so it is copied,
			// edited and assigned back.
			if ( unlockedweapons[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(secondaryunlocked[i])] )
			{
				Color b = Color.green;
				ColorBlock cb = ((Button)weapon.GetComponent(typeof(Button))).colors;
				cb.normalColor = b;
				((Button)weapon.GetComponent(typeof(Button))).colors = cb;
			}	
			diff += 50;
		}
	}
	
	private void fillContents()
	{
		fillWeaponsContent();
	}
	
	private void getWeapons()
	{
		int i = default(int);
		int nroweapons = ((WeaponControllerScript)GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getNumberOfWeapons();
		bool[] unlockedweapons = ((GameManagerScript)GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).getUnlockedWeapons();
		for (i = 0; i < nroweapons; i++)
		{
			// Keeps only weapons of type 2 that the game manager marks unlocked, excluding index
			// 7.
			if ( ((WeaponControllerScript)GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getWeaponType(i) == 2 && unlockedweapons[i] && i != 7 )
				secondaryunlocked.Add(i);
		}
	}
	
	private void clearChildren(RectTransform r)
	{
		int i = default(int);
		int children = default(int);
		// Destroy takes effect at the end of the frame, so the child count and the indexes stay
		// valid during the loop.
		children = r.GetChildCount();
		for (i = 0; i < children; i++)
		{
			UnityEngine.Object.Destroy(r.GetChild(i).gameObject);
		}
	}
	
	private void disposeConsumablesPanel()
	{
		secondaryunlocked.Clear();
		clearChildren(secondarycontent);
	}
	
	private IEnumerator COgetConsumablesCost()
	{
		WWWForm form = new WWWForm();
		// The response is read as comma-separated integers, one per weapon index. int.Parse throws
		// on any other token, which leaves the status flag unset.
		form.AddField("db_method", "getConsumablesCost");
		WWW w = new WWW(URL_weaponmanager, form);
		yield return w;
		
		if( w.error != null )
		{
			((Text)desctext.GetComponent(typeof(Text))).text = w.error;
		}else
		{
			string[] s = null;
			s = w.text.Split(new char[1]{','});
			int i = default(int);
			for (i = 0; i < s.Length; i++)
			{
				// Values are appended in order, so index i of consumablescost is the cost of
				// weapon i.
				consumablescost.Add(int.Parse(s[i]));
			}
			STATUS_COgetConsumablesCost = true;
		}
		w.Dispose();
	}
	
	private IEnumerator COgetConsumablesAmount()
	{
		WWWForm form = new WWWForm();
		form.AddField("db_method", "getConsumablesAmount");
		WWW w = new WWW(URL_weaponmanager, form);
		yield return w;
		
		if( w.error != null )
		{
			((Text)desctext.GetComponent(typeof(Text))).text = w.error;
		}else
		{
			string[] s = null;
			s = w.text.Split(new char[1]{','});
			int i = default(int);
			for (i = 0; i < s.Length; i++)
			{
				// Appended the same way, so consumablesamount[i] is the ammo that one purchase of
				// weapon i grants.
				consumablesamount.Add(int.Parse(s[i]));
			}
			STATUS_COgetConsumablesAmount = true;
		}
		w.Dispose();
	}
	
	public virtual void setSelection(int id)
	{
		// Food and nitrogen show fixed prices, 20 and 30, matching the costs sent in
		// CObuyConsumable; other ids read the fetched cost list.
		if( id != (-11) && id != (-12) ){
			selecteditemindex = id;
			selectedimage.texture = ((WeaponControllerScript)GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getTexture(id);
			((Text)consumablecost.GetComponent(typeof(Text))).text = consumablescost[id].ToString();
		}else if( id == (-11) ){
			selecteditemindex = id;
			selectedimage.texture = foodicon;
			((Text)consumablecost.GetComponent(typeof(Text))).text = "20";
		}else if( id == (-12) ){
			selecteditemindex = id;
			selectedimage.texture = nitrogenicon;
			((Text)consumablecost.GetComponent(typeof(Text))).text = "30";
		}
	}
	
	public virtual void setCharacteristics(int id)
	{
		// -1 shows dashes. -11 shows the current food and a pack size of 5, and -12 the current
		// nitrogen and a pack size of 100, the same amounts granted on purchase.
		if( id != (-1) && id != (-11) && id != (-12) ){
			((Text)ammotext.GetComponent(typeof(Text))).text = ((WeaponControllerScript)GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getAmmo(id).ToString();
			((Text)amounttext.GetComponent(typeof(Text))).text = consumablesamount[id].ToString();
		}else if( id == (-11) ){
			((Text)ammotext.GetComponent(typeof(Text))).text = ((PlayerStatsScript)GameObject.Find("Player").GetComponent(typeof(PlayerStatsScript))).getFood().ToString();
			((Text)amounttext.GetComponent(typeof(Text))).text = "5";
		}else if( id == (-12) ){
			((Text)ammotext.GetComponent(typeof(Text))).text = ((WeaponControllerScript)GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getNitrogen().ToString();
			((Text)amounttext.GetComponent(typeof(Text))).text = "100";
		}else{
			((Text)ammotext.GetComponent(typeof(Text))).text = "-";
			((Text)amounttext.GetComponent(typeof(Text))).text = "-";
		}
	}
	
	public virtual void setDescription(int id)
	{
		if( id != (-1) && id != (-11) && id != (-12) ){
			
			((Text)desctext.GetComponent(typeof(Text))).text = ((WeaponControllerScript)GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getDescription(id).ToString();
		}else if( id == (-11) ){
			((Text)desctext.GetComponent(typeof(Text))).text = "Dot you feel hungry?";
		}else if( id == (-12) ){
			((Text)desctext.GetComponent(typeof(Text))).text = "Buying nitrogen is your best decision (I think not)";
		}else{
			int randInt = default(int);
			string dialog = null;
			// Random.Range with integers excludes the upper bound, so randInt runs from 0 to 4 and
			// each of the five lines can appear.
			randInt = UnityEngine.Random.Range(0, 5);
			if ( 0 == randInt )
			{
				dialog = "Spend pocket dots here!";
			}
			else if ( 1 == randInt )
			{
				dialog = "Choose a weapon then pay me!";
			}
			else if ( 2 == randInt )
			{
				dialog = "Do you need more weapons?";
			}
			else if ( 3 == randInt )
			{
				dialog = "War times makes me rich";
			}
			else if ( 4 == randInt )
			{
				dialog = "Please free this world, but pay me";
			}
			((Text)desctext.GetComponent(typeof(Text))).text = dialog;
		}
	}
	
	public virtual void buyConsumable()
	{
		StartCoroutine_Auto(CObuyConsumable());
	}
	
	private IEnumerator CObuyConsumable()
	{
		WWWForm form = null;
		WWW w = null;
		// The button stays disabled for the whole request, so a second purchase cannot start
		// before this one ends.
		buybutton.interactable = false;
		// Weapons are bought by index and the server applies the price; food and nitrogen send
		// their cost directly through the buyItem method.
		if( selecteditemindex != (-1) && selecteditemindex != (-11) && selecteditemindex != (-12) )
		{
			form = new WWWForm();
			form.AddField("db_nick", ((GameManagerScript)GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).getUser());
			form.AddField("db_index", selecteditemindex.ToString());
			form.AddField("db_method", "buyConsumable");
			w = new WWW(URL_weaponmanager, form);
			yield return w;
			
			// A response containing "0" means success and one containing "1" means too few funds.
			// "0" is tested first, so a reply containing both digits counts as success.
			if( w.error != null )
			{
				((Text)desctext.GetComponent(typeof(Text))).text = w.error;
			}else if( w.text.Contains("0") )
			{
				((Text)desctext.GetComponent(typeof(Text))).text = "Thanks for buying this consumable!";
				((WeaponControllerScript)GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).addAmmo(selecteditemindex, Boo.Lang.Runtime.RuntimeServices.UnboxInt32(consumablesamount[selecteditemindex]));
				STATUS_consumable_bought = true;
			}else if( w.text.Contains("1") )
			{
				((Text)desctext.GetComponent(typeof(Text))).text = "You can't afford this!";
			}else
			{
				((Text)desctext.GetComponent(typeof(Text))).text = "Transaction Error, check your Internet connection or reset the game.";
			}
			w.Dispose();
		}else if( selecteditemindex == (-11) || selecteditemindex == (-12) )
		{
			int cost = default(int);
			//food = 20, nitrogen = 30
			if( selecteditemindex == (-11) )cost = 20;
			else if( selecteditemindex == (-12) )cost = 30;
			// The branch above has already set cost to 20 for food or 30 for nitrogen.
			form = new WWWForm();
			form.AddField("db_nick", ((GameManagerScript)GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).getUser());
			form.AddField("db_cost", cost.ToString());
			form.AddField("db_method", "buyItem");
			w = new WWW(URL_weaponmanager, form);
			yield return w;
			
			if( w.error != null )
			{
				((Text)desctext.GetComponent(typeof(Text))).text = w.error;
			}else if( w.text.Contains("0") )
			{
				((Text)desctext.GetComponent(typeof(Text))).text = "Thanks for buying this consumable!";
				// Food grants 5 and nitrogen 100, the same figures setCharacteristics shows.
				if( selecteditemindex == (-11) )((PlayerStatsScript)GameObject.Find("Player").GetComponent(typeof(PlayerStatsScript))).addFood(5);
				else if( selecteditemindex == (-12) )((WeaponControllerScript)GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).addNitrogen(100);
				STATUS_consumable_bought = true;
			}else if( w.text.Contains("1") )
			{
				((Text)desctext.GetComponent(typeof(Text))).text = "You can't afford this!";
			}else
			{
				((Text)desctext.GetComponent(typeof(Text))).text = "Transaction Error, check your Internet connection or reset the game.";
			}
			w.Dispose();
		}else
		{
			((Text)desctext.GetComponent(typeof(Text))).text = "You need to select one item first!";
		}
		
		buybutton.interactable = true;
		// Rereads the player's bank after every attempt, including failed ones and the
		// no-selection case.
		StartCoroutine_Auto(((PlayerManagerScript)GameObject.Find("Player").GetComponent(typeof(PlayerManagerScript))).COReadBank_DB());
	}
	
	public RectTransform inventorybutton;
	
	public Button buybutton;
	
	public RectTransform secondarycontent;
	
	private UnityScript.Lang.Array secondaryunlocked;
	
	private int selecteditemindex;
	
	public UnityScript.Lang.Array consumablescost;
	
	public UnityScript.Lang.Array consumablesamount;
	
	public RawImage selectedimage;
	
	public Texture foodicon;
	
	public Texture nitrogenicon;
	
	public RectTransform amounttext;
	
	public RectTransform ammotext;
	
	public RectTransform consumablecost;
	
	public RectTransform desctext;
	
	private string URL_weaponmanager;
	
	private bool STATUS_COgetConsumablesCost;
	
	private bool STATUS_COgetConsumablesAmount;
	
	private bool STATUS_consumable_bought;
}
