/*
 * Drives an upgrade shop panel for four player attributes: health, energy, resistance and speed,
 * indexed 0 to 3 in every array here. On enable or refresh it fetches the current levels from the
 * server and then, using those levels, the cost of each next level. A purchase disables the button
 * and starts two coroutines at once: buyAttribute posts the request and records the result, while
 * waitStatusAttributeSync polls the shared bought and pending flags. When a purchase succeeds, the
 * poller applies the upgrade through the player, clears the flag, re-enables the button and
 * refreshes the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class AttributesUIManager : MonoBehaviour {

	private string URL_attributesmanager;

	public Text desc_text;
	public Text maxhealthlvl_text;
	public Text maxenergylvl_text;
	public Text maxresistancelvl_text;
	public Text maxspeedlvl_text;
	
	public Text maxhealthcost_text;
	public Text maxenergycost_text;
	public Text maxresistancecost_text;
	public Text maxspeedcost_text;
	
	public Button maxhealth_button;
	public Button maxenergy_button;
	public Button maxresistance_button;
	public Button maxspeed_button;
	
	//Array con los niveles de objetos reales
	private int[] attributeslvl;
	
	/// <summary>
	/// Reaching one of these caps makes the cost request send level 1 for that attribute and show
	/// "MAX LEVEL!" in place of a cost.
	/// </summary>
	private int MAXLVLHEALTH = 10;
	private int MAXLVLENERGY = 10;
	private int MAXLVLRESISTANCE = 10;
	private int MAXLVLSPEED = 3;
		
	public bool[] STATUS_attribute_bought; //MAXHEALT:0,MAXENERGY:1,MAXRESISTANCE:2,MAXSPEED:3
	/// <summary>
	/// Set when a purchase starts and cleared by buyAttribute once the server answers, which is
	/// what stops the wait loop in waitStatusAttributeSync.
	/// </summary>
	private bool[] attribute_pending = new bool[4];
	
	public AttributesUIManager(){
		URL_attributesmanager = "http://www.gameserver.example/unity/Dotalypse/attributesmanager.php";
	}
	
	public virtual void OnEnable(){
		// Re-created on each enable, so a failed level fetch leaves zeros and the cost request
		// then asks for level 1.
		attributeslvl = new int[4];
		StartCoroutine(COgetAttributesAndCostLvl());
	}
	
	
	public virtual void refreshAttributesPanel(){
		StartCoroutine(COgetAttributesAndCostLvl());
	}
	
	public virtual bool isAttributeBought(int index){
		return STATUS_attribute_bought[index]; 
	}
	
	public virtual void setAttributeBought(int index,bool b){
		STATUS_attribute_bought[index] = b;
	}
	
	
	/// <summary>
	/// s names the server method to run. The reply codes are checked in order, so a reply holding
	/// both "0" and "1" counts as success. Code "2" re-enables the button here. On success the
	/// button is re-enabled by waitStatusAttributeSync instead.
	/// </summary>
	private IEnumerator buyAttribute(int index,string s){
		WWWForm form = new WWWForm ();
		form.AddField("db_nick",((GameManagerScript) GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).getUser());
		form.AddField("db_method",s); //Each function executes the correct function using this variable
		
		WWW w = new WWW(URL_attributesmanager,form);
		yield return w;
		
		if(w.error != null){
			desc_text.text = w.error;
		}else{
			if(w.text.Contains("0")){ //Correcto
				desc_text.text = "Thanks for purchasing this upgrade!";
				STATUS_attribute_bought[index] = true;
			}else if(w.text.Contains("1")){//Ya es max
				desc_text.text = "You have the maximum level already!";
			}else if(w.text.Contains("2")){//No pasta
				desc_text.text = "You can't afford this!";
				setButtonInteractable(index); //Si no pasta, no bloqueamos el boton
			}else{
				desc_text.text = "Transaction Error, check your Internet connection or reset the game.";//Incorrecto
			}
		}
		// Cleared after the bought flag is set, so the poller sees either success or a finished
		// failure, never a half state.
		attribute_pending[index] = false;
		// The bank is read again after every answer, whatever its outcome.
		StartCoroutine(((PlayerManagerScript) GameObject.Find("Player").GetComponent(typeof(PlayerManagerScript))).COReadBank_DB());
		w.Dispose();
	}
	
	private IEnumerator waitStatusAttributeSync(int i){
		//Si no hay sincronizacion se espera (sin conexion por ejemplo)
		while(STATUS_attribute_bought[i] == false && attribute_pending[i]){
			yield return new WaitForSeconds(0.1f);
		}
		// Not bought after pending cleared means the purchase failed, so nothing is applied.
		if(!STATUS_attribute_bought[i]) yield break;
		
		if(i == 0){
			StartCoroutine(((PlayerManagerScript) GameObject.Find("Player").GetComponent(typeof(PlayerManagerScript))).setMaxHealth_DB());
			// Resetting the flag lets the same attribute be bought again later.
			setAttributeBought(0,false);
			maxhealth_button.interactable = true;
		}else if(i == 1){
			StartCoroutine(((PlayerManagerScript) GameObject.Find("Player").GetComponent(typeof(PlayerManagerScript))).setMaxEnergy_DB());
			setAttributeBought(1,false);
			maxenergy_button.interactable = true;
		}else if(i == 2){
			StartCoroutine(((PlayerManagerScript) GameObject.Find("Player").GetComponent(typeof(PlayerManagerScript))).setMaxResistance_DB());
			setAttributeBought(2,false);
			maxresistance_button.interactable = true;
		}else if(i == 3){
			StartCoroutine(((PlayerManagerScript) GameObject.Find("Player").GetComponent(typeof(PlayerManagerScript))).setMaxSpeed_DB());
			setAttributeBought(3,false);
			maxspeed_button.interactable = true;
		}
		refreshAttributesPanel();
	}
	
	private void setButtonInteractable(int index){
		if(index == 0){
			maxhealth_button.interactable = true;
		}else if(index == 1){
			maxenergy_button.interactable = true;
		}else if(index == 2){
			maxresistance_button.interactable = true;
		}else if(index == 3){
			maxspeed_button.interactable = true;
		}
	}

	/// <summary>
	/// Any index outside 0 to 3 only marks it pending and starts nothing.
	/// </summary>
	public virtual void buyAttributeUpgrade(int i){
		attribute_pending[i] = true;
		if(i == 0){
			maxhealth_button.interactable = false;
			StartCoroutine(buyAttribute(i,"buyMaxHealthUpgrade"));
			StartCoroutine(waitStatusAttributeSync(0));
		}else if(i == 1){
			maxenergy_button.interactable = false;
			StartCoroutine(buyAttribute(i,"buyMaxEnergyUpgrade"));
			StartCoroutine(waitStatusAttributeSync(1));
		}else if(i == 2){
			maxresistance_button.interactable = false;
			StartCoroutine(buyAttribute(i,"buyMaxResistanceUpgrade"));
			StartCoroutine(waitStatusAttributeSync(2));
		}else if(i == 3){
			maxspeed_button.interactable = false;
			StartCoroutine(buyAttribute(i,"buyMaxSpeedUpgrade"));
			StartCoroutine(waitStatusAttributeSync(3));
		}
	}
	
	
	//Puedo unificar en una primera porque es un paso intermedio a la primera
	private IEnumerator COgetAttributesAndCostLvl(){
		// The cost request depends on attributeslvl, so it waits here for the level request to
		// finish.
		yield return StartCoroutine(COgetAttributesLvl());
		StartCoroutine(COgetAttributesCost());
	}
	
	//Primero nos bajamos el NIVEL de los atributos para mostrarlos
	private IEnumerator COgetAttributesLvl(){
		WWWForm form = new WWWForm ();
		form.AddField("db_nick",((GameManagerScript) GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).getUser());
		form.AddField("db_method","getAttributesLvl"); //Execute the right function


		WWW w = new WWW(URL_attributesmanager,form);
		yield return w;

		if(w.error != null){
			desc_text.text = w.error;
		}else{
			string[] s = null;
			// The reply is split on commas and read as four values in index order. For example,
			// "3,5,10,1" gives health 3, energy 5, resistance 10 and speed 1.
			s = w.text.Split(","[0]);
			maxhealthlvl_text.text = s[0];
			maxenergylvl_text.text = s[1];
			maxresistancelvl_text.text = s[2];
			// Parsing and re-printing the speed value trims any whitespace around it, such as a
			// trailing newline at the end of the reply.
			maxspeedlvl_text.text = int.Parse(s[3]).ToString();
			
			attributeslvl[0] = int.Parse(s[0]);
			attributeslvl[1] = int.Parse(s[1]);
			attributeslvl[2] = int.Parse(s[2]);
			attributeslvl[3] = int.Parse(s[3]);
		}
		w.Dispose();
	
	}
	
	//Nos bajamos el COSTO de la siguiente mejora
	private IEnumerator COgetAttributesCost(){
		WWWForm form = new WWWForm ();
		bool[] ismax=new bool[4];
		
		form.AddField("db_nick",((GameManagerScript) GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).getUser());
		form.AddField("db_method","getAttributesCost");
		// With levels 3,5,10,1 this sends 4, 6, 1 and 2. Resistance is at its cap of 10, so it
		// sends 1 and is flagged as max.
		int nextlvl;
		if(attributeslvl[0] != MAXLVLHEALTH){//Primero miramos si es el MAXLVL al que no puede subir
			nextlvl = attributeslvl[0]+1;
		}else{//Si es el MAXLVL ponemos el coste a 1 para que no falle el algoritmo del servidor
			nextlvl = 1;
			ismax[0]=true;
		}
		form.AddField("db_maxhealthlvl",nextlvl.ToString());
		
		if(attributeslvl[1] != MAXLVLENERGY){
			nextlvl = attributeslvl[1]+1;
		}else{
			nextlvl = 1;
			ismax[1]=true;
		}
		form.AddField("db_maxenergylvl",nextlvl.ToString());
		
		if(attributeslvl[2] != MAXLVLRESISTANCE){
			nextlvl = attributeslvl[2]+1;
		}else{
			nextlvl = 1;
			ismax[2]=true;
		}
		
		form.AddField("db_maxresistancelvl",nextlvl.ToString());
		
		if(attributeslvl[3] != MAXLVLSPEED){
			nextlvl = attributeslvl[3]+1;
		}else{
			nextlvl = 1;
			ismax[3]=true;
		}
		form.AddField("db_maxspeedlvl",nextlvl.ToString());
		
		WWW w = new WWW(URL_attributesmanager,form);
		yield return w;
		
		if(w.error != null){
			desc_text.text = w.error;
		}else{
			string[] s = null;
			s = w.text.Split(","[0]);
			// Attributes flagged as max ignore their returned cost and show "MAX LEVEL!" instead.
			if(!ismax[0]){
				maxhealthcost_text.text = s[0];
			}else{
				maxhealthcost_text.text = "MAX LEVEL!";
			}
			
			if(!ismax[1]){
				maxenergycost_text.text = s[1];
			}else{
				maxenergycost_text.text = "MAX LEVEL!";
			}
			
			if(!ismax[2]){
				maxresistancecost_text.text = s[2];
			}else{
				maxresistancecost_text.text = "MAX LEVEL!";
			}
			
			if(!ismax[3]){
				maxspeedcost_text.text = s[3];
			}else{
				maxspeedcost_text.text = "MAX LEVEL!";
			}
		}
		w.Dispose();
	
	}
}
