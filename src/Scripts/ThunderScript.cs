/*
 * Flashes the attached light on and off when the attached audio source's playback time is between
 * 40 and 42 seconds. Update starts a check coroutine every frame. The isplayingthunder flag blocks
 * a second flash sequence until the running one clears it.
 */
using System;
using System.Collections;

[Serializable]
public class ThunderScript : UnityEngine.MonoBehaviour
{
	private UnityEngine.Light thunderlight;
	private UnityEngine.AudioSource audiosrc;
	private bool isplayingthunder;

	public void Start()
	{
		thunderlight = GetComponent<UnityEngine.Light>();
		audiosrc = GetComponent<UnityEngine.AudioSource>();
		isplayingthunder = false;
	}

	private IEnumerator doThunder(int i)
	{
		int Size;
		for (Size = 0; Size < i; Size++)
		{
			// Odd steps set intensity 8 and even steps set 0, so doThunder(5) runs off, on, off,
			// on, off and ends dark, each step lasting 0.1 to 0.2 seconds.
			if (Size % 2 != 0)
			{
				thunderlight.intensity = 8;
			}
			else
			{
				thunderlight.intensity = 0;
			}
			yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
		}
		isplayingthunder = false;
	}

	private IEnumerator waitForThunder()
	{
		if (audiosrc.time > 40 && audiosrc.time < 42 && !isplayingthunder)
		{
			isplayingthunder = true;
			yield return StartCoroutine(doThunder(5));
		}
	}

	public void Update()
	{
		StartCoroutine(waitForThunder());
	}
}
