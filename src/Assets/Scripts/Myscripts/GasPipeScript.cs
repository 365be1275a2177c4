/*
 * Cycles a gas vent between bursts and idle periods and damages players inside its trigger while a
 * burst runs. Start begins with a burst and picks a random interval of 20–45 seconds. After each
 * burst the gas stops once 15 seconds have passed.
 */
using UnityEngine;

[System.Serializable]
public class GasPipeScript : MonoBehaviour
{
	private float tparam;
	private float tdparam;
	public ParticleSystem IdleGasPS;
	public ParticleSystem RoomGasPS;
	public ParticleSystem StartGasPS;
	public Collider gascollider;
	public AudioClip gassound;
	private float gasrate;
	public float gasdamagerate;
	public int gasdamage;
	private float gasduration = 15;
	
	public void OnTriggerStay ( Collider other )
	{
		// tdparam holds the seconds since the last hit, so a player in the gas takes damage at
		// most once per gasdamagerate seconds.
		if ( ( (other.tag).Contains("Player") ) & !(tdparam <= gasdamagerate) )
		{
			other.SendMessage("doDamage", gasdamage, SendMessageOptions.DontRequireReceiver);
			tdparam = 0;
		}
	}

	public void Start ( )
	{
		tdparam = 0;
		tparam = 0;
		IdleGasPS.Stop();
		RoomGasPS.Play();
		StartGasPS.Play();
		gascollider.enabled = true;
		gasrate = UnityEngine.Random.Range(20.0f, 45.0f);
	}

	public void Update ( )
	{
		tparam += Time.deltaTime;
		tdparam += Time.deltaTime;
		if ( !(tparam <= gasrate) )
		{
			IdleGasPS.Stop();
			RoomGasPS.Play();
			StartGasPS.Play();
			AudioSource.PlayClipAtPoint(gassound, transform.position);
			gascollider.enabled = true;
			tparam = 0;
		}
		if ( !(tparam <= gasduration) )
		{
			// Idle particles start only on the frame the burst ends, while the collider is still
			// on.
			if ( gascollider.enabled )
			{
				IdleGasPS.Play();
			}
			gascollider.enabled = false;
			RoomGasPS.Stop();
			StartGasPS.Stop();
		}
	}
}
