/*
 * Acts as a recharge station that feeds the Player while they stand in its trigger. OnTriggerEnter
 * records the player's transform and starts the audio; OnTriggerStay relies on that reference.
 * While the player stays inside, the core particles are steered toward the player, and at
 * intervals one food is given through PlayerStatsScript.addFood, with the emission and light
 * dimmed by one step each time. When charge runs down, the torch goes dark and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class HealthTorchScript : MonoBehaviour
{
	private float nextcharge;
	public float charge;
	public Transform player;
	private float tparam;
	public ParticleSystem PSCore;
	public Light lightcore;
	
	public HealthTorchScript()
	{
	}
	
	public virtual void  Start()
	{
		tparam = 0;
		// This overrides any inspector value, so every torch starts with charge 6.
		charge = 6;
		nextcharge = 1;
	}
	
	public virtual void  OnTriggerEnter(Collider other)
	{
		if(other.tag.Equals("Player") && !(charge <= 0))
		{
			player = other.transform;
			((AudioSource) this.GetComponent(typeof(AudioSource))).Play();
		}
	}
	
	public virtual void  OnTriggerExit(Collider other)
	{
		if(other.tag.Equals("Player"))
			((AudioSource) this.GetComponent(typeof(AudioSource))).Stop();
	}
	
	public virtual void  OnTriggerStay(Collider other)
	{
		// Audio stops once charge is 1 or less, which is the final phase before the torch shuts
		// off.
		if(!(charge > 1))
			((AudioSource) this.GetComponent(typeof(AudioSource))).Stop();
		if(other.tag.Equals("Player"))
		{
			ParticleSystem.Particle[] m_Particles = new ParticleSystem.Particle[PSCore.particleCount];
			int particleCount = PSCore.GetParticles(m_Particles);
			for(int i = 0; i < particleCount; i++)
			{
				PSCore.transform.rotation = Quaternion.identity;
				m_Particles[i].velocity = player.transform.position - PSCore.transform.position;
			}
			PSCore.SetParticles(m_Particles, particleCount);
			// tparam advances at half of real time, so one unit of tparam takes 2 seconds.
			tparam = tparam + (Time.deltaTime / 2);
			// Food is given when tparam passes nextcharge (1) while still below charge. Each gift
			// takes about 2 seconds of contact and resets tparam. Charge goes from 6 down to 1, so
			// five food are given in total.
			if(!(tparam <= nextcharge || tparam >= charge))
			{
				tparam = 0;
				charge--;
				((PlayerStatsScript) player.GetComponent(typeof(PlayerStatsScript))).addFood(1);
				PSCore.emissionRate = PSCore.emissionRate - 20;
				lightcore.intensity = lightcore.intensity - 0.4f;
			}
			// This is reached only after charge has dropped to 1: tparam then passes 1 without
			// giving food, so the torch shuts off and is destroyed a second later.
			if(!(tparam <= charge))
			{
				lightcore.intensity = 0;
				PSCore.emissionRate = 0;
				Destroy(transform.gameObject, 1);
			}
		}
	}
	
	// Update is called once per frame
	public virtual void  Update()
	{
	}
}
