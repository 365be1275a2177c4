/*
 * Fades a material's alpha from one value toward another, using either a SkinnedMeshRenderer or a
 * plain Renderer. Update starts a new LerpAlpha coroutine every frame, and each one loops forever.
 */
using UnityEngine;
using System.Collections;

public class AlphaSlerpScript : MonoBehaviour {
	
	public float from;
	public float to;
	public float speed;
	public float delay_min;
	public float delay_max;
	public bool isSkinnedMeshRenderer;
	private float delay;
	private bool increasing;
	private float tolerance=0.05f;
			
	private IEnumerator LerpAlpha(bool b)
	{	
		Color objectColor;
		float fade;
		while (true)
		{
			
			if(b)
			{	
				SkinnedMeshRenderer thisMaterial = GetComponent<SkinnedMeshRenderer>();
				fade=1;
				// Fade starts at 1, so this loop runs only when delay_min is below 1 and delay_max
				// is above 1. Mathf.Lerp clamps fade to 1, so alpha stays at to.
				while (delay_min < fade && fade < delay_max)
				{
					objectColor = thisMaterial.material.color;
					objectColor.a =Mathf.Clamp01(Mathf.Lerp(from, to, fade));
					thisMaterial.material.color = objectColor;
					fade += speed*Time.deltaTime;
					yield return new WaitForEndOfFrame();
				}
				yield return null;
			}
			else
			{	
				Renderer thisMaterial = GetComponent<Renderer>();
				fade=1;
				while (delay_min < fade && fade < delay_max)
				{
					objectColor = thisMaterial.material.color;
					objectColor.a =Mathf.Clamp01(Mathf.Lerp(from, to, fade));
					thisMaterial.material.color = objectColor;
					fade += speed*Time.deltaTime;
					yield return new WaitForEndOfFrame();
				}
				yield return null;			
			}
		}
		
	}
	
	// Update is called once per frame
	public void Update () {
		StartCoroutine(LerpAlpha(isSkinnedMeshRenderer));
	}
	
	
}
