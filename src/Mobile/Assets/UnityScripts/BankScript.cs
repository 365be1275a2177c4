using UnityEngine;
using System.Collections;

/// <summary>
/// Banks what the player carries on contact, then stays locked for LOCKTIME seconds and shows a
/// countdown.
/// </summary>
[System.Serializable]
public class BankScript : MonoBehaviour {
	
	public bool locked; //Si esta bloqueado se desactiva trigger
	public Transform pocketdot; //Objeto que hace referencia a la porqueria que rota en medio distraendo al jugaodr
	private float speed;
	private float tparam;
	public TextMesh textscreen;
	
	private float LOCKTIME = 90f;
	private float NORMAL_SPEED = 25f;
	private float FAST_SPEED = 750f;
	private float EFFECT_TIME = 3f;

	private void showTimer(){
		tparam -= Time.deltaTime;
		if(tparam >= 0){
			textscreen.text = Mathf.RoundToInt(tparam).ToString();
		}else{
			textscreen.text = "Ready!";
		}
	}
	
	private IEnumerator saveEffect(){
		// Spins at 750 degrees per second for 3 s, then returns to 25.
		speed = FAST_SPEED;
		yield return new WaitForSeconds(EFFECT_TIME);
		speed = NORMAL_SPEED;
	}
	
	
	public virtual void OnTriggerEnter(Collider other){
		if(other.tag.Equals("Player") && !locked){
			// Locked before anything else, so further trigger entries during the lock do nothing.
			locked = true;
			// Reset together with the Invoke, so the countdown reaches zero when the bank unlocks.
			// It shows 90 down to 0, then "Ready!".
			tparam = LOCKTIME;
			StartCoroutine(((PlayerManagerScript) other.GetComponent(typeof(PlayerManagerScript))).saveBank());//Guardamos lo que lleva encima el player, incrementando el banco en DB.
			StartCoroutine(saveEffect());
			Invoke("unlockBank",LOCKTIME); //Bloqueamos la funcion durante LOCKTIME
			
		}
	}
	
	private void unlockBank(){
		locked = false;
	}

	// Use this for initialization
	public virtual void Start () {
		// The bank starts locked, so its first use comes only after 90 s.
		locked = true;
		speed = NORMAL_SPEED;
		Invoke("unlockBank",LOCKTIME);
		tparam = LOCKTIME; //El countdown
		((MiniMapScript)GameObject.Find("MiniMap").transform.FindChild("Map").GetComponent(typeof(MiniMapScript))).renderBankAt(transform.position);
	}
	
	// Update is called once per frame
	public virtual void Update () {
		
		
		pocketdot.transform.Rotate(0,Time.deltaTime*speed,0,Space.World);
		showTimer();
		
	}
}
