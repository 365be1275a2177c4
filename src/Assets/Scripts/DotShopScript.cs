/*
 * When the player enters this trigger, it opens the shop's attributes panel and locks the player's
 * weapons; on exit, it closes all shop panels and unlocks them. Start and Update are empty.
 */
using System;
using UnityEngine;

[Serializable]
public class DotShopScript : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other)
	{
		if( other.tag.Equals("Player") ){
			((ShopUIManager)GameObject.Find("ShopUserInterface").GetComponent(typeof(ShopUIManager))).enableAttibutesPanel();
			((WeaponControllerScript)other.GetComponent(typeof(WeaponControllerScript))).setWeaponsLock(true);
		}
	}
	
	public virtual void OnTriggerExit(Collider other)
	{
		if( other.tag.Equals("Player") ){
			((ShopUIManager)GameObject.Find("ShopUserInterface").GetComponent(typeof(ShopUIManager))).disableAllPanels();
			((WeaponControllerScript)other.GetComponent(typeof(WeaponControllerScript))).setWeaponsLock(false);
		}
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
}
