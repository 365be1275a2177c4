using UnityEngine;
using System.Collections;

/// <summary>
/// After the delay given to scaleLerp, shrinks the object each frame by a deltaTime fraction of its
/// current scale, so it approaches zero without reaching it.
/// </summary>
public class ScaleLerpScript : MonoBehaviour {

	private bool activated;
	private float _sleeptime;

	private IEnumerator COactivate ()
	{
		yield return new WaitForSeconds(_sleeptime);
		activated = true;
	}

	public void scaleLerp (float sleeptime)
	{
		_sleeptime = sleeptime;
		StartCoroutine ("COactivate");
	}
	
	// Update is called once per frame
	public void Update () {
		if (activated) transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (0, 0, 0), Time.deltaTime);
	}
}
