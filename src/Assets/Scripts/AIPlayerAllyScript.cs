/*
 * Drives an allied companion that follows the player, carries out move and attack orders, shoots
 * at a target, and picks up energy and health spheres for the player. OnTriggerEnter picks a
 * target when an enemy enters and can be seen, and moveTo and attackTo set new orders. Update
 * follows the player, chases and fires at the target, and marks orders as done. These methods
 * share the target, attacking, ordercompleted and the two timers. Start must run before Update,
 * because the player reference is only set in Start.
 */
using UnityEngine;
using System.Collections;

public class AIPlayerAllyScript : MonoBehaviour {
	
	private Transform player;
	public ParticleSystem orderPS;
	public ParticleSystem attackorderPS;
	/// <summary>
	/// Once an order is done and the player is more than 5 units away, Update sends the ally back
	/// toward the player.
	/// </summary>
	private float FAR_DISTANCE=5.0f;
	private Transform head;
	private float nextFire;
	private float attackingTime;
	
	public float fireRate=0.3f;	
	public float MINFIRERATE=0.3f;
	public float MAXFIRERATE=0.6f;
	private bool attacking=false;
	/// <summary>
	/// Checked only right after a shot, so an attack stops on the first shot fired after 30 seconds
	/// have passed.
	/// </summary>
	private float ATTACKING_TIME=30.0f;
	
	//bullet object
	public Transform bullet;
	public AudioClip energysphereclip;
	public AudioClip healthsphereclip;
	public NavMeshAgent agent;
	private bool ordercompleted=false;
	private ArrayList enemyarray;
	private Transform target;
	public float IA_VIEW_DISTANCE=8.0f;
	
	
	public void OnTriggerEnter(Collider other)
	{
		// A current target is never replaced here, so an enemy is only picked when the ally has
		// none.
		if(other.tag.Contains("Enemy") && !target)
		{
			RaycastHit hit=new RaycastHit();
			Vector3 fwd;
			fwd=other.transform.position-transform.position;
			// Zeroing y makes the ray horizontal, and only the first collider within
			// IA_VIEW_DISTANCE counts, so anything that is not an Enemy in between blocks the
			// pick.
			fwd.y=0;
			if(Physics.Raycast(transform.position,fwd, out hit, IA_VIEW_DISTANCE) == true)
			{
				if(hit.transform.tag.Contains("Enemy"))
				{
					target=other.transform;
					attackEnemy();
				}
			}
			
			
		}
		
		// Sphere rewards go to the object named Player and not to the ally. Each pickup destroys
		// the sphere, plays its clip at the player and toggles the player's light.
		if(other.gameObject.tag.Equals("EnergySphere"))
        {
        	Destroy(other.gameObject);
        	((WeaponControllerScript)GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).addEnergy(20);
        	AudioSource.PlayClipAtPoint(energysphereclip, GameObject.Find("Player").transform.position);
        	((LightOffScript)GameObject.Find("Player").GetComponentInChildren(typeof(LightOffScript))).onoffLight();
        }
        else if(other.gameObject.tag.Equals("HealthSphere"))
        {
        	Destroy(other.gameObject);
        	((PlayerStatsScript)GameObject.Find("Player").GetComponent(typeof(PlayerStatsScript))).addHealth(15);
        	AudioSource.PlayClipAtPoint(healthsphereclip, GameObject.Find("Player").transform.position);
        	((LightOffScript)GameObject.Find("Player").GetComponentInChildren(typeof(LightOffScript))).onoffLight();
        }
	}
	
	private bool isPlayerNear()
	{
		// Uses full 3D distance, so a height difference also counts toward the 5-unit limit.
		return ((player.position-transform.position).magnitude<=FAR_DISTANCE);
	}
	
	public void followPlayer()
	{
		// Picks a random point in a 4 by 4 square centred on the player, up to 2 units off on both
		// x and z.
		agent.destination=player.position+new Vector3(Random.Range(-2.0f,2.0f),0,Random.Range(-2.0f,2.0f));			
	}
	
	/// <summary>
	/// Clears any attack, then waits one frame at a time until the path is computed. If no path
	/// exists, it falls back to following the player. Otherwise it reopens the order and shows a
	/// marker 0.2 above the point for 5 seconds.
	/// </summary>
	public IEnumerator moveTo(Vector3 v)
	{		
		attacking=false;
		target=null;
		agent.destination=v;
		while(agent.pathPending) yield return null;
		if(!agent.hasPath)
		{
			followPlayer();
		}
		else
		{
			ordercompleted=false; 
			ParticleSystem clone;
			clone=Instantiate(orderPS, v+new Vector3(0,0.2f,0), Quaternion.Euler(90,0,0)) as ParticleSystem;			
			Destroy(clone.gameObject, 5.0f);
		}
	}
	
	/// <summary>
	/// Resetting attackingTime restarts the 30-second attack window for every new attack order.
	/// </summary>
	public void attackTo(Transform t)
	{		
		target=t;
		attacking=true;
		ordercompleted=false;
		attackingTime=0;
		ParticleSystem clone;
		clone=Instantiate(attackorderPS, t.position+new Vector3(0,0.2f,0), Quaternion.Euler(90,0,0)) as ParticleSystem;			
		Destroy(clone.gameObject, 5.0f);
	}
	
	/// <summary>
	/// Leaves target unchanged, so the caller must set it first, as OnTriggerEnter does.
	/// </summary>
	public void attackEnemy()
	{
		attacking=true;
		attackingTime=0;
	}
	
	private void setFireRate()
	{
		// A new random gap between shots is drawn after each shot, e.g. 0.45 s for a range of 0.3
		// to 0.6.
		fireRate=Random.Range(MINFIRERATE, MAXFIRERATE);
	}
	// Use this for initialization
	public void Start () {
		player=GameObject.Find("Player").transform;	
		enemyarray=new ArrayList();
		head=transform.FindChild("Head");
		
	}
	
	// Update is called once per frame
	public void Update () {
		// If the player object has been destroyed, the ally removes itself too.
		if(!player)
		{
			Destroy(gameObject);
			return;
		}
		// Clears any physics velocity every frame, so only the NavMeshAgent moves the ally.
		GetComponent<Rigidbody>().velocity=new Vector3(0,0,0);
		nextFire+=Time.deltaTime;
		attackingTime+=Time.deltaTime;
		
		// This uses the ordercompleted value from earlier frames, before the check below can
		// change it this frame.
		if(ordercompleted && !isPlayerNear())
		{
			followPlayer();
		}
		if(!ordercompleted)
		{
			// An order counts as done once less than 0.2 units of path remain.
			if(agent.remainingDistance<0.2f)
			{
				ordercompleted=true;
			}
		}
		if(attacking && target)
		{
			// Bullets leave from the head and travel along the body's forward direction, not
			// straight at the target. nextFire counts seconds since the last shot.
			agent.destination=target.position;
			if(nextFire > fireRate)
		    {
				Transform bullet_clone;
				bullet_clone = Instantiate(bullet, head.transform.position, Quaternion.identity) as Transform;
				((BulletScript)bullet_clone.GetComponent(typeof(BulletScript))).setDirection(transform.forward);
				((BulletScript)bullet_clone.GetComponent(typeof(BulletScript))).setDamage(10);		
				setFireRate();
				nextFire=0;
				
				if(attackingTime>ATTACKING_TIME)
				{
					attacking=false;
				}
		    }
		}
		// A destroyed target reads as false here, which ends the attack.
		if(!target)
		{
			attacking=false;
		}
	}
}
