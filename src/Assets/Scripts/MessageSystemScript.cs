/*
 * Shows timed pop-up messages with an icon on the "UserInterface" object, one at a time.
 * makeMessage builds a message from the prefab and parents it to the interface, and showMessage
 * places it at an edge or the center and schedules its removal. The showingmsg flag acts as a
 * lock: showMessage sets it, a delayed call to unlockShowingMsg clears it, and any message offered
 * while it is set is destroyed at once rather than queued. The tutorial coroutines chain messages
 * with waits slightly longer than each display, so the lock is free again before the next step.
 * Start must run first, since it finds the interface object and publishes the static instance.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

[Serializable]
public class MessageSystemScript : MonoBehaviour
{
	/// <summary>
	/// Set in Start to the instance that started last; it stays null until some instance has
	/// started.
	/// </summary>
	static public MessageSystemScript instance;
	
	/// <summary>
	/// Looked up in Start; every message is parented to it and positioned against its rect size.
	/// </summary>
	private GameObject ui;
	/// <summary>
	/// True from the moment a message is accepted until unlockShowingMsg runs after that message's
	/// display time; while true, new messages are discarded.
	/// </summary>
	private bool showingmsg;
	
	/* ICONS */
	public RectTransform message;
	public Texture defaulticon;
	/// <summary>
	/// Indexed directly by the ICON_ constants below, so the entries must stay in that order.
	/// </summary>
	public Texture[] icons;
	
	// ICON IDs
	static public int ICON_DOT = 0;
	static public int ICON_SPAWNPOINT = 1;
	static public int ICON_ENERGY = 2;
	static public int ICON_HEALTH = 3;
	static public int ICON_RESISTANCE = 4;
	static public int ICON_FOOD = 5;
	static public int ICON_VOLDAR = 6;
	static public int ICON_NITROGEN = 7;
	static public int ICON_MINE = 8;
	static public int ICON_ENEMYDOT = 9;
	static public int ICON_EXIT = 10;
	static public int ICON_BANK = 11;
	
	// MESSAGE POSITIONS
	static public int LEFT = 1;
	static public int RIGHT = 2;
	static public int CENTER = 3;
	static public int TOP = 0;
	static public int BOTTOM = 4;
	
	/// <summary>
	/// TUTORIAL_TIME is how long each tutorial message stays, and TUTORIAL_TIME_2 is the wait
	/// before the next one. The extra 0.1 s lets the unlock Invoke fire first; otherwise the next
	/// showMessage would find the lock set and destroy its message.
	/// </summary>
	static public float TUTORIAL_TIME = 7.0f;
	static public float TUTORIAL_TIME_2 = 7.1f;
	
	/// <summary>
	/// Called only by name through Invoke in showMessage, so renaming it breaks that string
	/// reference.
	/// </summary>
	void unlockShowingMsg() {
		showingmsg = false;
	}
	
	public bool isShowingMessage() {
		return showingmsg;
	}
	
	/// <summary>
	/// There is no bounds check, so an id outside icons throws IndexOutOfRangeException.
	/// </summary>
	public Texture getIconByID( int id ) {
		return icons[id];
	}
		
	/// <summary>
	/// Unlike the tutorials, it does not check the lock; if a message is already on screen,
	/// showMessage destroys this one, and the coroutine still waits the full 7.1 s.
	/// </summary>
	public IEnumerator showNextLevelMessage() {
		showMessage( makeMessage( "Go to next level through 'Exit Portal', look at map!", getIconByID(ICON_EXIT) ), TOP, TUTORIAL_TIME );				
		yield return new WaitForSeconds(TUTORIAL_TIME_2);
	}
	
	public IEnumerator showTutorial_ENG() {
		// The lock is checked only once, at the start; if another message takes it during a later
		// wait, that tutorial step is dropped while the sequence carries on. Fourteen steps at 7.1
		// s each make a run last about 99.4 s.
		if (showingmsg == false) {
			showMessage( makeMessage( "Welcome to Dotalypse!", getIconByID(ICON_VOLDAR) ), TOP, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Your primary objective is to survive", getIconByID(ICON_DOT) ), TOP, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "All colored with blue is FRIENDLY", getIconByID(ICON_DOT) ), TOP, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Those Dots are infected and they are HOSTILE", getIconByID(ICON_ENEMYDOT) ), TOP, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "so.. you should freeze SpawnPoints with 'F Key' in order to save the world of Dots", getIconByID(ICON_SPAWNPOINT) ), TOP, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Nitrogen is limited, but you can refill it with the extinguishers placed over the map", getIconByID(ICON_NITROGEN) ), TOP, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Down here you have a Health bar, if it reaches to zero you will die", getIconByID(ICON_HEALTH) ), LEFT, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Food can be obtained with blue torches hidden in rooms", getIconByID(ICON_FOOD) ), LEFT, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Resistance is used for Run 'Shift Key' or FlashLight 'E Key'", getIconByID(ICON_RESISTANCE) ), LEFT, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Down here you have an Energy bar which is used by primary weapons 'LMB'", getIconByID(ICON_ENERGY) ), RIGHT, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "You can swap primary weapons using the scroll or '1 Key'", getIconByID(ICON_ENERGY) ), RIGHT, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Secondary Weapons can be used with 'RMB' and swapped with 'Q Key'", getIconByID(ICON_MINE) ), RIGHT, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Finally, down here you have the number of SpawnPoints placed in map, freeze all and gain the higher HighScore!", getIconByID(ICON_SPAWNPOINT) ), BOTTOM, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Enjoy Dotalypse! See you in hall of fame!", getIconByID(ICON_VOLDAR) ), TOP, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
		}
	}
	
	/// <summary>
	/// Same fourteen steps, positions and timing as showTutorial_ENG, with Spanish text.
	/// </summary>
	public IEnumerator showTutorial_ESP() {
		if (showingmsg == false) {
			showMessage( makeMessage( "Bienvenido a Dotalypse!", getIconByID(ICON_VOLDAR) ), TOP, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Tu objetivo principal es sobrevivir", getIconByID(ICON_DOT) ), TOP, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Todo lo que este coloreado de azul es AMISTOSO", getIconByID(ICON_DOT) ), TOP, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Los Dots estan infectados y son HOSTILES", getIconByID(ICON_ENEMYDOT) ), TOP, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "deberas congelar los barriles radioactivos con 'Tecla F' para salvar el mundo de los Dots", getIconByID(ICON_SPAWNPOINT) ), TOP, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "El nitrogeno es limitado, pero puedes recargarlo en los extintores que hay repartidos por el mapa siempre que lo necesites", getIconByID(ICON_NITROGEN) ), TOP, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Aqui debajo se encuentra la vida, si llega a cero estas muerto", getIconByID(ICON_HEALTH) ), LEFT, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "La comida se recolecta de las antorchas azules escondidas en las habitaciones", getIconByID(ICON_FOOD) ), LEFT, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "La resistencia se usa para correr 'Tecla SHIFT' o para usar la linterna 'Tecla E'", getIconByID(ICON_RESISTANCE) ), LEFT, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Aqui debajo se encuentra la barra de energia, usada por las armas primarias 'Click Izquierdo'", getIconByID(ICON_ENERGY) ), RIGHT, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Puedes cambiar de arma primaria usando el scroll o 'Tecla 1'", getIconByID(ICON_ENERGY) ), RIGHT, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Las armas secundarias se usan con 'Click Derecho' y se pueden cambiar con 'Tecla Q' o 'Tecla 2'", getIconByID(ICON_MINE) ), RIGHT, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Finalmente, este numero indica cuantos Barriles quedan por congelar en el mapa, congela todos y gana la mayor puntuacion!", getIconByID(ICON_SPAWNPOINT) ), BOTTOM, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
			showMessage( makeMessage( "Divierte en Dotalypse! Nos vemos en el salon de la fama!", getIconByID(ICON_VOLDAR) ), TOP, TUTORIAL_TIME );				
			yield return new WaitForSeconds(TUTORIAL_TIME_2);
		}
	}
	
	/// <summary>
	/// The text goes to the first Text found in the prefab's hierarchy and the icon to the RawImage
	/// on child index 1, so the prefab must keep that child layout. The message is created and
	/// parented even if showMessage later rejects it.
	/// </summary>
	public RectTransform makeMessage( String text, Texture icon ) {
	    Transform t = Instantiate(message, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
		Text textcomp = t.GetComponentInChildren(typeof(Text)) as Text;
		RawImage iconcomp = t.GetChild(1).GetComponent(typeof(RawImage)) as RawImage;
		
		textcomp.text = text;
		iconcomp.texture = icon;

		// With worldPositionStays set to false, the prefab's local layout is kept relative to the
		// interface instead of its world placement being preserved.
		t.transform.SetParent(ui.transform,false);
		
		return t as RectTransform;
	}
	
	/// <summary>
	/// Positions are in the interface's local space, whose origin is its center.
	/// </summary>
	public void showMessage( RectTransform m, int location, float time ) {
		if (showingmsg == false) {
			showingmsg = true;
			
			// Resets the message to the center first, so a location outside the switch cases still
			// gets a defined place.
			m.localPosition = new Vector3(0, 0, 0);
			
			float width = (ui.GetComponent(typeof(RectTransform)) as RectTransform).rect.width;				
			float height = (ui.GetComponent(typeof(RectTransform)) as RectTransform).rect.height;
			
			// Case values match the TOP/LEFT/RIGHT/CENTER/BOTTOM constants. With an interface 600
			// high and a message 40 high, TOP gives y = 300 - 60 = 240, which leaves one message
			// height of gap above the message. With an interface 800 wide and a message 200 wide,
			// LEFT gives x = -400 + 100 = -300, flush with the left edge.
			switch (location) {
				case 0 : // TOP
					m.localPosition = new Vector3(0, height/2 - m.rect.height*1.5f, 0);
				break;
				
				case 1 : // LEFT
					m.localPosition = new Vector3(-width/2 + m.rect.width/2, 0, 0);
				break;
				
				case 2 : // RIGHT
					m.localPosition = new Vector3(width/2 - m.rect.width/2, 0, 0);
				break;
				
				case 3 : // CENTER
					m.localPosition = new Vector3(0, 0, 0);
				break;
				
				case 4 : // BOTTOM
					m.localPosition = new Vector3(0, -height/2 + m.rect.height*1.5f, 0);
				break;
				
			}
			
			// The destroy and the unlock use the same delay, so the lock is released when the
			// message disappears.
			Destroy( m.gameObject, time );
			
			Invoke( "unlockShowingMsg", time );
		}
		else Destroy( m.gameObject );
		
	}

	// Use this for initialization
	public void Start() {
		// If no active object has this name, Find returns null, and both makeMessage and
		// showMessage then throw when they use ui.
		ui = GameObject.Find("UserInterface");
		instance = this;
		showingmsg = false;
	}
}
