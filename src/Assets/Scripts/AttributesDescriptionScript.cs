/*
 * Shows an upgrade description in a UI text while the mouse is over an icon, matched by the
 * object's name. When the mouse leaves, the shop welcome text comes back.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttributesDescriptionScript : MonoBehaviour {

	public Text description_text;
	

	public void OnMouseEnter()
	{
		// Names that match no case leave the text unchanged.
		if(name.Equals("MaxHealthIcon"))
		{
			description_text.text="Increase 10 Health Points each upgrade";
		}
		else if(name.Equals("MaxEnergyIcon"))
		{
			description_text.text="Increase 10 Energy Points each upgrade";
		}
		else if(name.Equals("MaxResistanceIcon"))
		{
			description_text.text="Increase 20 Resistance Points each upgrade";
		}
		else if(name.Equals("MaxSpeedIcon"))
		{
			description_text.text="Increase your maximum running speed each upgrade";
		}
	}

	public void OnMouseExit()
	{
		description_text.text="Welcome to Dot Shop, please spend all your PocketDots here!";
	}

}
