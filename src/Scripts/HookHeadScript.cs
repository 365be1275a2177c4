/*
 * Forwards events from a hook part to the HookScriptv2 on hookparent. A broken joint or a
 * middle-mouse press detaches the hook and destroys it. When the part is the head and is not yet
 * attached, hitting a Powercube-tagged object attaches to it, and hitting anything else destroys
 * the hook.
 */
using UnityEngine;

[System.Serializable]
public class HookHeadScript : MonoBehaviour
{
	public Transform hookparent;
	public bool isHead;
	
	public HookHeadScript()
	{
		// This defaults to true; parts with isHead false ignore collisions but still react to
		// joint breaks and the mouse.
		isHead = true;
	}
	
	public virtual void  OnJointBreak(float force)
	{
		((HookScriptv2) hookparent.GetComponent(typeof(HookScriptv2))).detachJoint();
		((HookScriptv2) hookparent.GetComponent(typeof(HookScriptv2))).Destruction();
	}
	
	public virtual void  OnCollisionEnter(Collision other)
	{
		if(isHead)
		{
			// setAttached runs first so isAttached is true before the joint is created; any later
			// collision then takes neither branch.
			if(!other.transform.tag.Contains("Terrain") && other.transform.tag.Contains("Powercube") && !((HookScriptv2) hookparent.GetComponent(typeof(HookScriptv2))).isAttached())
			{
				((HookScriptv2) hookparent.GetComponent(typeof(HookScriptv2))).setAttached(true);
				((HookScriptv2) hookparent.GetComponent(typeof(HookScriptv2))).attachTo(other.transform);
			}
			else if(!((HookScriptv2) hookparent.GetComponent(typeof(HookScriptv2))).isAttached())
				((HookScriptv2) hookparent.GetComponent(typeof(HookScriptv2))).Destruction();
		}
	}
	
	public virtual void  Update()
	{
		// Button 2 is the middle mouse button, and GetMouseButtonDown fires only on the frame it
		// is pressed.
		if(Input.GetMouseButtonDown(2))
		{
			((HookScriptv2) hookparent.GetComponent(typeof(HookScriptv2))).detachJoint();
			((HookScriptv2) hookparent.GetComponent(typeof(HookScriptv2))).Destruction();
		}
	}
}
