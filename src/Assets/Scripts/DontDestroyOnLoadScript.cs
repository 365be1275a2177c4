/*
 * Keeps this object alive across scene loads, from its first frame.
 */
using System;
using UnityEngine;

[Serializable]
public class DontDestroyOnLoadScript : MonoBehaviour
{
	public virtual void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}
}
