/*
 * Moves a UI element that carries an icon and a message toward a destination and destroys it once
 * it is within 1 unit. setIcon and setMessage fill the RawImage and Text, and setDestination sets
 * the target. Until setDestination is called, the target is the origin.
 */
using UnityEngine;

[System.Serializable]
public class IconMessageScript : MonoBehaviour
{
	private Vector3 destination;
	public float speed;
	public RectTransform icon;
	public RectTransform message;
	
	public IconMessageScript()
	{
	}
	
	public virtual void  setDestination(Vector3 v)
	{
		destination = v;
	}
	
	public virtual void  setIcon(Texture t)
	{
		((UnityEngine.UI.RawImage) icon.GetComponent(typeof(UnityEngine.UI.RawImage))).texture = t;
	}
	
	public virtual void  setMessage(string m)
	{
		((UnityEngine.UI.Text) message.GetComponent(typeof(UnityEngine.UI.Text))).text = m;
	}
	
	// Update is called once per frame
	public virtual void  Update()
	{
		if(!((destination - this.transform.position).magnitude <= 1f))
			this.transform.position = Vector3.Slerp(this.transform.position, destination, Time.deltaTime * speed);
		else
			Destroy(this.gameObject);
	}
}
