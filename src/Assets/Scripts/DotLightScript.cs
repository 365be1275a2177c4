/*
 * Switches a light on at intensity 2.5 or off at 0; it starts off.
 */
using System;
using UnityEngine;

[Serializable]
public class DotLightScript : MonoBehaviour
{
	public virtual void powerOn(bool b)
	{
		if( b )l.intensity = 2.5f;
		else l.intensity = 0;
	}
	
	public virtual void Start()
	{
		l.intensity = 0;
	}
	
	public Light l;
}
