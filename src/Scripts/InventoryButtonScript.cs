/*
 * Handles the item buttons of the inventory, the weapon shop and the consumables shop. The
 * button's GameObject name, parsed with int.Parse, is the item index; a name like "3" gives 3, and
 * a non-numeric name throws FormatException. Each handler finds its manager by object name
 * (InventoryUserInterface, WeaponsPanel or ConsumablesPanel) on every call. Selecting sends the
 * index, hovering sends it for both characteristics and description, and leaving sends −1 instead.
 */
using UnityEngine;

[System.Serializable]
public class InventoryButtonScript : MonoBehaviour
{
	public InventoryButtonScript()
	{
	}
	
	public virtual void  sendSelection()
	{
		((InventoryUIManager) GameObject.Find("InventoryUserInterface").GetComponent(typeof(InventoryUIManager))).setSelection(int.Parse(this.name));
	}
	
	/// <summary>
	/// Unity calls OnMouseOver on every frame the pointer is over this object's collider, so the
	/// text is resent each frame.
	/// </summary>
	public virtual void  OnMouseOver()
	{
		((InventoryUIManager) GameObject.Find("InventoryUserInterface").GetComponent(typeof(InventoryUIManager))).setCharacteristics(int.Parse(this.name));
		((InventoryUIManager) GameObject.Find("InventoryUserInterface").GetComponent(typeof(InventoryUIManager))).setDescription(int.Parse(this.name));
	}
	
	public virtual void  OnMouseExit()
	{
		((InventoryUIManager) GameObject.Find("InventoryUserInterface").GetComponent(typeof(InventoryUIManager))).setCharacteristics(- 1);
		((InventoryUIManager) GameObject.Find("InventoryUserInterface").GetComponent(typeof(InventoryUIManager))).setDescription(- 1);
	}
	
	/// <summary>
	/// The shop variants are not Unity message names, so Unity never calls them by itself; they run
	/// only when something invokes them.
	/// </summary>
	public virtual void  sendSelectionWeaponShop()
	{
		((WeaponsUIManager) GameObject.Find("WeaponsPanel").GetComponent(typeof(WeaponsUIManager))).setSelection(int.Parse(this.name));
	}
	
	public virtual void  OnMouseOverWeaponShop()
	{
		((WeaponsUIManager) GameObject.Find("WeaponsPanel").GetComponent(typeof(WeaponsUIManager))).setCharacteristics(int.Parse(this.name));
		((WeaponsUIManager) GameObject.Find("WeaponsPanel").GetComponent(typeof(WeaponsUIManager))).setDescription(int.Parse(this.name));
	}
	
	public virtual void  OnMouseExitWeaponShop()
	{
		((WeaponsUIManager) GameObject.Find("WeaponsPanel").GetComponent(typeof(WeaponsUIManager))).setCharacteristics(- 1);
		((WeaponsUIManager) GameObject.Find("WeaponsPanel").GetComponent(typeof(WeaponsUIManager))).setDescription(- 1);
	}
	
	public virtual void  sendSelectionConsumablesShop()
	{
		((ConsumablesUIManager) GameObject.Find("ConsumablesPanel").GetComponent(typeof(ConsumablesUIManager))).setSelection(int.Parse(this.name));
	}
	
	public virtual void  OnMouseOverConsumablesShop()
	{
		((ConsumablesUIManager) GameObject.Find("ConsumablesPanel").GetComponent(typeof(ConsumablesUIManager))).setCharacteristics(int.Parse(this.name));
		((ConsumablesUIManager) GameObject.Find("ConsumablesPanel").GetComponent(typeof(ConsumablesUIManager))).setDescription(int.Parse(this.name));
	}
	
	public virtual void  OnMouseExitConsumablesShop()
	{
		((ConsumablesUIManager) GameObject.Find("ConsumablesPanel").GetComponent(typeof(ConsumablesUIManager))).setCharacteristics(- 1);
		((ConsumablesUIManager) GameObject.Find("ConsumablesPanel").GetComponent(typeof(ConsumablesUIManager))).setDescription(- 1);
	}
}
