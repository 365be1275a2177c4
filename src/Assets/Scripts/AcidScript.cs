using UnityEngine;

public class AcidScript : MonoBehaviour
{
	public float tparam;
	// Use this for initialization
	public void Start () 
	{}
	
	// Update is called once per frame
	public void Update () 
	{
		// Dividing by 16 makes |sin| repeat about every 50 seconds, sliding the offset between 0
		// and 1 on both axes.
		tparam+=Time.deltaTime/16;
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(Mathf.Lerp(0,1,Mathf.Abs(Mathf.Sin(tparam))), Mathf.Lerp(0,1,Mathf.Abs(Mathf.Sin(tparam)))));
	}
}
