/*
 * Moves a creature across the x–z plane at speed and changes its direction at random times. Each
 * new direction is held for a random interval between CHANGE_DIR_MINTIME and CHANGE_DIR_MAXTIME.
 * The creature damages any Player-tagged collider it overlaps. Start schedules Destruction after
 * lifetime seconds. Destruction sets destroyed, which stops Update from moving it, hides the mesh
 * and collider, plays diePS, and removes the object 10 seconds later.
 */
using UnityEngine;

[System.Serializable]
public class GrubScript : MonoBehaviour
{
	private float nextDir;
	
	public float speed;
	public float lifetime;
	public float damage;
	public float CHANGE_DIR_MINTIME;
	public float CHANGE_DIR_MAXTIME;
	/// <summary>
	/// Length of the current direction interval; it is rerolled each time the direction changes.
	/// </summary>
	private float CHANGE_DIR_TIME;
	/// <summary>
	/// Current direction code from 0 to 7; it starts at the int default 0, so the grub walks toward
	/// −x until the first reroll.
	/// </summary>
	private int dice;
	private bool destroyed;
	public ParticleSystem diePS;
	
	public GrubScript()
	{
	}
	
	/// <summary>
	/// Directions 0–3 move along one axis: 0 is −x, 1 is +x, 2 is +z, 3 is −z. Directions 4–7 are
	/// diagonals: 4 is −x+z, 5 is −x−z, 6 is +x+z, 7 is +x−z. A diagonal moves the full step on
	/// both axes, so with speed 2 and deltaTime 0.02 each axis moves 0.04 and the total step is
	/// about 0.057. Codes outside 0–7 leave the grub still.
	/// </summary>
	void moveToDir(int d)
	{
		if(d == 0)
		{
			float newX = (transform.position.x - (speed * Time.deltaTime));
			Vector3 posX = transform.position;
			posX.x = newX;
			transform.position = posX;
		}
		else if(d == 1)
		{
			float newX = transform.position.x + speed * Time.deltaTime;
			Vector3 posX = transform.position;
			posX.x = newX;
			transform.position = posX;
		}
		else if(d == 2)
		{
			float newZ = transform.position.z + speed * Time.deltaTime;
			Vector3 posZ = transform.position;
			posZ.z = newZ;
			transform.position = posZ;
		}
		else if(d == 3)
		{
			float newZ = transform.position.z - speed * Time.deltaTime;
			Vector3 posZ = transform.position;
			posZ.z = newZ;
			transform.position = posZ;
		}
		else if(d == 4)
		{
			float newX = transform.position.x - speed * Time.deltaTime;
			Vector3 posX = transform.position;
			posX.x = newX;
			transform.position = posX;
			
			float newZ = transform.position.z + speed * Time.deltaTime;
			Vector3 posZ = transform.position;
			posZ.z = newZ;
			transform.position = posZ;
		}
		else if(d == 5)
		{
			float newX = transform.position.x - speed * Time.deltaTime;
			Vector3 posX = transform.position;
			posX.x = newX;
			transform.position = posX;
			
			float newZ = transform.position.z - speed * Time.deltaTime;
			Vector3 posZ = transform.position;
			posZ.z = newZ;
			transform.position = posZ;
		}
		else if(d == 6)
		{
			float newX = transform.position.x + speed * Time.deltaTime;
			Vector3 posX = transform.position;
			posX.x = newX;
			transform.position = posX;
			
			float newZ = transform.position.z + speed * Time.deltaTime;
			Vector3 posZ = transform.position;
			posZ.z = newZ;
			transform.position = posZ;
		}
		else if(d == 7)
		{
			float newX = transform.position.x + speed * Time.deltaTime;
			Vector3 posX = transform.position;
			posX.x = newX;
			transform.position = posX;
			
			float newZ = transform.position.z - speed * Time.deltaTime;
			Vector3 posZ = transform.position;
			posZ.z = newZ;
			transform.position = posZ;
		}
	}
	
	public virtual void  Destruction()
	{
		destroyed = true;
		((ParticleSystem) this.GetComponentInChildren(typeof(ParticleSystem))).Stop();
		diePS.Play();
		((MeshRenderer) this.GetComponentInChildren(typeof(MeshRenderer))).enabled = false;
		((BoxCollider) this.GetComponent(typeof(BoxCollider))).enabled = false;
		// The 10-second delay keeps the object alive while diePS plays; the grub is already
		// invisible and cannot collide.
		Destroy(this.gameObject, 10);
	}
	
	public virtual void  OnTriggerStay(Collider other)
	{
		// The tag only has to contain "Player". Because OnTriggerStay runs on every physics step
		// of overlap, damage is dealt once per step. DontRequireReceiver avoids an error if the
		// target has no doDamage.
		if(other.transform.tag.Contains("Player"))
			other.transform.SendMessage("doDamage", damage, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void  OnDestroy()
	{
	}
	
	// Use this for initialization
	public virtual void  Start()
	{
		diePS.Stop();
		nextDir = 0;
		Invoke("Destruction", lifetime);
		CHANGE_DIR_TIME = Random.Range(CHANGE_DIR_MINTIME, CHANGE_DIR_MAXTIME);
	}
	
	// Update is called once per frame
	public virtual void  Update()
	{
		// The timer keeps running after destroyed is set, but only the movement branch below reads
		// it.
		nextDir = nextDir + Time.deltaTime;
		if((!destroyed))
		{
			// The integer overload Random.Range(0, 8) excludes 8, giving exactly the codes 0–7
			// that moveToDir handles.
			if(!(nextDir <= CHANGE_DIR_TIME))
			{
				nextDir = 0;
				CHANGE_DIR_TIME = Random.Range(CHANGE_DIR_MINTIME, CHANGE_DIR_MAXTIME);
				dice = Random.Range(0, 8);
			}
			moveToDir(dice);
		}
	}
}
