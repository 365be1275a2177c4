using System;
using UnityEngine;

[Serializable]
public class DotShopScript : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other)
	{
		if( other.tag.Equals("Player") ){
			((ShopUIManager)(object)GameObject.Find("ShopUserInterface").GetComponent(typeof(ShopUIManager))).enableAttibutesPanel();
			((WeaponControllerScript)(object)other.GetComponent(typeof(WeaponControllerScript))).setWeaponsLock(true);
		}
	}
	
	public virtual void OnTriggerExit(Collider other)
	{
		if( other.tag.Equals("Player") ){
			((ShopUIManager)(object)GameObject.Find("ShopUserInterface").GetComponent(typeof(ShopUIManager))).disableAllPanels();
			((WeaponControllerScript)(object)other.GetComponent(typeof(WeaponControllerScript))).setWeaponsLock(false);
		}
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
}
