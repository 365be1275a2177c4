using UnityEngine;

/// <summary>
/// Clips are indexed by the FX_UI_* constants.
/// </summary>
[System.Serializable]
public class AudioUIManagerScript : MonoBehaviour {
	
	[System.NonSerialized]
	private static int FX_UI_ACCEPT = 0;
		
	[System.NonSerialized]
	private static int FX_UI_SCROLLUP = 1;
	[System.NonSerialized]
	private static int FX_UI_SCROLLDOWN = 2;
	[System.NonSerialized]
	private static int FX_UI_HIGHLIGHT = 3;
	
	[System.NonSerialized]
	private static int FX_UI_BACK = 4;
	[System.NonSerialized]
	private static int FX_UI_SELECT = 5;
	[System.NonSerialized]
	private static int FX_UI_CHANGEWEAPON = 6;
	[System.NonSerialized]
	private static int FX_UI_PURCHASE = 7;
	
	public AudioClip[] clips;
	
	//Funcion que reproduce un clip, metiendo al finl la referencia de que clip queremos reproducir
	public virtual void playClip(int index){
		// Plays at the main camera position, so the sound is heard at the listener. An index
		// outside clips throws.
		AudioSource.PlayClipAtPoint(clips[index],Camera.main.transform.position);
	}
	
	// Use this for initialization
	public virtual void Start() { }
	
	// Update is called once per frame
	public virtual void Update() { }
}
