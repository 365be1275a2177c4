/*
 * Loads the player's attribute values and bank balance from a web server, keyed by the nickname
 * that GameManager returns, and passes them to the player's stats, weapon, controller and UI
 * components. Start reads the attributes first and applies them only if that read succeeded, then
 * reads the bank and hands the reply text to the UI. Saving the bank fetches the stored amount,
 * posts stored plus carried pocket dots, and on success removes the sent amount from the player.
 * The attributes array and the attributesread flag are the state shared between the read coroutine
 * and the setters.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerManagerScript : MonoBehaviour {

	private WWW www;
	private string nick;
	private int[] attributes;
	private bool attributesread;
	/// <summary>
	/// Positions in the attributes array follow the order of the server's comma-separated reply,
	/// e.g. "100,50,20,8" gives health 100, energy 50, resistance 20 and speed 8.
	/// </summary>
	private int MAXHEALTH_ATTRIBUTES_INDEX = 0;
	private int MAXENERGY_ATTRIBUTES_INDEX = 1;
	private int MAXRESISTANCE_ATTRIBUTES_INDEX = 2;
	private int MAXSPEED_ATTRIBUTES_INDEX = 3; 

	private string URL_read_attributes="http://game-server.example/unity/Dotalypse/attributes.php";
	private string URL_read_bank="http://game-server.example/unity/Dotalypse/readbank.php";
	private string URL_save_bank="http://game-server.example/unity/Dotalypse/savebank.php";
	private string URL_read_upgrades="http://game-server.example/unity/Dotalypse/upgrades.php";
	private string dbhash="YOUR_DB_HASH";
	
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so yielding on the attribute read makes sure
	/// the array is filled before setAttributes reads it.
	/// </summary>
	IEnumerator Start () 
	{
		attributes=new int[4];
		nick = GameObject.Find("GameManager").GetComponent<GameManagerScript>().getUser();
		yield return StartCoroutine("COReadAttributes_DB");
		COReadUpgrades_DB();
		// If the request failed, the array keeps its zero defaults, and this guard stops those
		// zeros from being applied as maximums.
		if(attributesread) setAttributes();
		setUpgrades();
		yield return StartCoroutine("COReadBank_DB");
	}
	
	public virtual void setMaxHealth()
	{
		GetComponent<PlayerStatsScript>().setMaxHealth(attributes[MAXHEALTH_ATTRIBUTES_INDEX]);
	}
	public virtual void setMaxEnergy()
	{
		GetComponent<WeaponControllerScript>().setMaxEnergy(attributes[MAXENERGY_ATTRIBUTES_INDEX]);
	}
	public virtual void setMaxResistance()
	{
		GetComponent<PlayerControllerScript>().setMaxResistance(attributes[MAXRESISTANCE_ATTRIBUTES_INDEX]);
	}
	public virtual void setMaxSpeed()
	{
		GetComponent<PlayerControllerScript>().setMaxSpeedRunning(attributes[MAXSPEED_ATTRIBUTES_INDEX]);
	}
	
	/// <summary>
	/// Fetches fresh values, waits one second, then applies a single attribute; callers must run it
	/// through StartCoroutine.
	/// </summary>
	public virtual IEnumerator setMaxHealth_DB()
	{
		yield return StartCoroutine(COReadAttributes_DB());
		yield return new WaitForSeconds(1);
		GetComponent<PlayerStatsScript>().setMaxHealth(attributes[MAXHEALTH_ATTRIBUTES_INDEX]);
	}
	public virtual IEnumerator setMaxEnergy_DB()
	{
		yield return StartCoroutine(COReadAttributes_DB());
		yield return new WaitForSeconds(1);
		GetComponent<WeaponControllerScript>().setMaxEnergy(attributes[MAXENERGY_ATTRIBUTES_INDEX]);
	}
	public virtual IEnumerator setMaxResistance_DB()
	{
		yield return StartCoroutine(COReadAttributes_DB());
		yield return new WaitForSeconds(1);
		GetComponent<PlayerControllerScript>().setMaxResistance(attributes[MAXRESISTANCE_ATTRIBUTES_INDEX]);
	}
	public virtual IEnumerator setMaxSpeed_DB()
	{
		yield return StartCoroutine(COReadAttributes_DB());
		yield return new WaitForSeconds(1);
		GetComponent<PlayerControllerScript>().setMaxSpeedRunning(attributes[MAXSPEED_ATTRIBUTES_INDEX]);
	}
	
	public virtual void setAttributes()
	{
		setMaxHealth();
		setMaxEnergy();
		setMaxResistance();
		setMaxSpeed();
	}
	public virtual void setUpgrades()
	{
	
	}
	
	public virtual IEnumerator COReadAttributes_DB()
	{
		WWWForm form = new WWWForm();
		form.AddField("db_nick", nick);
			
		WWW w = new WWW(URL_read_attributes,form);
		yield return w;
			
		if(w.error != null)
		{
			 Debug.Log(w.error);
		}
		else
		{
			string[] s = null;
			
			// The string indexer turns "," into the comma char for Split.
			s= w.text.Split(","[0]);
			
			for(int i=0;i<s.Length;i++)
				attributes[i]=int.Parse(s[i]);
			attributesread=true;
			
		}
		// Disposed on both the error and success paths.
		w.Dispose();
	}
	
	public virtual IEnumerator COReadBank_DB()
	{
		WWWForm form = new WWWForm();
		form.AddField("db_nick", nick);
			
		WWW w = new WWW(URL_read_bank,form);
		yield return w;
			
		if(w.error != null)
		{
			 Debug.Log(w.error);
		}
		else
		{
			GetComponent<UIScript>().setBankPocketDots(w.text);
		}
		w.Dispose();
	}
	
	public virtual void COReadUpgrades_DB()
	{
	
	}
	
	IEnumerator COSaveBank_DB()
	{
		WWWForm form = new WWWForm();
		form.AddField("db_nick", nick);
			
		WWW w = new WWW(URL_read_bank,form);
		yield return w;
			
		if(w.error != null)
		{
			 Debug.Log(w.error);
			 w.Dispose();
		}
		else
		{
			// The read-bank reply is treated as one integer, the stored amount.
			int bankpd=int.Parse(w.text);
			
			w.Dispose();
			
			form = new WWWForm();
			form.AddField("db_nick", nick);
			int sentpd=GetComponent<PlayerStatsScript>().getPocketDots();
			// Example: carrying 30 with 120 banked posts 150 as the new bank total.
			form.AddField("db_pocketdots",sentpd+bankpd);
			w = new WWW(URL_save_bank,form);
			yield return w;
			if(w.error != null)
			{
				 Debug.Log(w.error);
			}
			else
			{
				// Any reply text that contains "1" counts as a successful save.
				if(w.text.Contains("1"))
				{
					// The confirmation is shown only when no other message is already on screen.
					if(!GameObject.Find("MessageSystem").GetComponent<MessageSystemScript>().isShowingMessage())
						GameObject.Find("MessageSystem").GetComponent<MessageSystemScript>().showMessage(GameObject.Find("MessageSystem").GetComponent<MessageSystemScript>().makeMessage("PocketDots Saved !",GameObject.Find("MessageSystem").GetComponent<MessageSystemScript>().getIconByID(MessageSystemScript.ICON_VOLDAR)),MessageSystemScript.TOP,7.0f);
					// Only the amount that was sent is removed, so dots picked up while the
					// request ran stay with the player.
					GetComponent<PlayerStatsScript>().removePocketDots((uint)sentpd);
				}
			}
			w.Dispose();
		}
	}
	
	public virtual IEnumerator saveBank()
	{
		// Saving runs before the read, so the UI refresh gets the updated total.
		yield return StartCoroutine("COSaveBank_DB");
		yield return StartCoroutine("COReadBank_DB");
	}
}
