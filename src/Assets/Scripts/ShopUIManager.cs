/*
 * Shows one shop panel at a time: enableAttibutesPanel first hides all three panels through
 * disableAllPanels, then turns the attributes panel back on.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopUIManager : MonoBehaviour
{
	public GameObject attributespanel;
	public GameObject weaponspanel;
	public GameObject consumablespanel;

	public virtual void enableAttibutesPanel()
	{
		disableAllPanels();
		attributespanel.active = true;
	}

	public virtual void disableAllPanels()
	{
		attributespanel.active = false;
		weaponspanel.active = false;
		consumablespanel.active = false;
	}
}
