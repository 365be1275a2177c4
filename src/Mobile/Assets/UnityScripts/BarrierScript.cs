/*
 * Makes a temporary barrier that scrolls its texture and breaks apart when a player touches it or
 * when TTL seconds have passed. Breaking plays a sound and particles, lets its rigidbodies fall,
 * disables its collider and destroys the object once the particles finish.
 */
using UnityEngine;

[System.Serializable]
public class BarrierScript : MonoBehaviour {
	
	public MeshRenderer[] meshrenderers;
	public Rigidbody[] rbs;
	public ParticleSystem PS;
	public AudioClip destructionclip;
	public float TTL;
	
	/// <summary>
	/// Guards against running twice, since the timer and a collision can both call Destruction.
	/// </summary>
	private bool destroyed;
	
	public BarrierScript(){
		TTL = 15f;
	}
	
	
	public virtual void Destruction(){
		if(!destroyed){
			destroyed = true;
			AudioSource.PlayClipAtPoint(destructionclip,transform.position);
			((AudioSource) GetComponent(typeof(AudioSource))).Stop();
			PS.Play();
			foreach(Rigidbody b in rbs){
				// Turning off kinematic hands the pieces to physics, so they fall.
				b.isKinematic = false;
			}
			((BoxCollider) GetComponent(typeof(BoxCollider))).enabled = false;
			Destroy(gameObject,PS.duration); //Destruimos el GameObject y deja de renderizar en el Observer
		
		}
	}
	
	public virtual void OnCollisionEnter(Collision other){
		if(other.transform.tag.Contains("Player")){
			Destruction();
		}
	}
	
	
	// Update is called once per frame
	public virtual void Update () {
		
		foreach(MeshRenderer m in meshrenderers){
			Vector2 offset = m.material.mainTextureOffset;
			offset.x += Time.deltaTime*5;
			m.material.mainTextureOffset = offset;
		}
	}
	
	// Use this for initialization
	public virtual void Start () {
		PS.Stop();
		// Breaks the barrier after TTL seconds, 15 unless the inspector sets another value.
		Invoke("Destruction",TTL);
	}
}
