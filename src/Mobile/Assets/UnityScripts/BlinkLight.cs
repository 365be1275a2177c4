/*
 * Pulses a light's intensity back and forth between min and max, at a rate set by blinkspeed.
 */
using UnityEngine;

[System.Serializable]
public class BlinkLight : MonoBehaviour {
	
	public float blinkspeed;
	public float min_intensity;
	public float max_intensity;
	
	private bool increasing;
	private Light l;
	private float TOLERANCE;
	
	public BlinkLight(){
		increasing = true; //El primer movimiento es ascendente
		TOLERANCE = 0.05f;
	}
	
	// Use this for initialization
	public virtual void Start () {
		l = (Light) GetComponent(typeof(Light));
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(increasing){
			// Lerp only moves toward the target and never reaches it exactly, so TOLERANCE decides
			// when the direction flips.
			l.intensity = Mathf.Lerp(l.intensity,max_intensity,Time.deltaTime*blinkspeed);
			if(l.intensity >= max_intensity-TOLERANCE){
				increasing = false;
			}
		}else{
			l.intensity = Mathf.Lerp(l.intensity,min_intensity,Time.deltaTime*blinkspeed);
			
			if(l.intensity <= min_intensity+TOLERANCE){
				increasing = true;
			}
		}
	}
}
