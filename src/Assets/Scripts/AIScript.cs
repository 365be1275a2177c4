/*
 * Runs an enemy that patrols random patrol points and switches to chasing the player once it sees
 * them. While chasing within range, it fires bullets at random intervals. Damage calls doBrake,
 * which slows the enemy for a moment. When the enemy is destroyed, its score goes to the
 * scoreboard. The chase flag is shared by the triggers, setChase, restartSpeed and Update.
 */
using UnityEngine;

public class AIScript : MonoBehaviour {
	
	private Transform head;
	private float nextFire;
	public float minfireRate;
	public float maxfireRate;
	public float fireRate;
	public Transform bullet;
	public Transform goal;
	public Transform score;
	
	public NavMeshAgent agent;
	private bool chase;	
	
	//Magic numbers ez2change
	public float ENEMY_LASER_DAMAGE=10.0f;
	public float ENEMY_SPEED_CHASE=3.0f;
	public float ENEMY_SPEED_PATROL=1.0f;
	/// <summary>
	/// Seconds after the first hit before restartSpeed restores the normal speed.
	/// </summary>
	public float DAMAGE_BRAKING_TIME=0.25f;
	public float ENEMY_STOPPING_DISTANCE=2.0f;
	public float IA_VIEW_DISTANCE=12.0f;
	public int ENEMY_SCORE;
	//***************
	
	
	
	public void OnDestroy()
	{
		// Adds ENEMY_SCORE only if an object named Score exists. CancelInvoke drops any
		// restartSpeed that is still pending.
		if(GameObject.Find("Score"))
		{
			score=(Transform)GameObject.Find("Score").GetComponent(typeof(Transform));
			((ScoreScript)score.GetComponent(typeof(ScoreScript))).addScore(ENEMY_SCORE);
		}
		CancelInvoke();
	}
	
	public void OnTriggerStay(Collider other)
	{
		RaycastHit hit=new RaycastHit();
		if(other.tag.Equals("Player"))
		{
			goal=other.transform;
			
			Vector3 fwd;
			fwd=GameObject.Find("Player").transform.position-transform.position;
			fwd.y=0;
			
			// The ray is horizontal and may hit either the player or an EnergyShield. Chase is
			// only ever set true here, and OnTriggerExit, setChase or a missing player clear it.
			if(Physics.Raycast(transform.position,fwd, out hit, IA_VIEW_DISTANCE) == true)
			{
				if(hit.transform.tag.Equals("Player")|| hit.transform.tag.Equals("EnergyShield"))
					chase=true;
			}
		}
	}
	
	public void setChase(bool b)
	{
		chase=b;
	}
	
	public void restartSpeed()
	{	
		if(chase)
			agent.speed=ENEMY_SPEED_CHASE;
		else
			agent.speed=ENEMY_SPEED_PATROL;						
	}
	
	public void doBrake()
	{
		// Each hit divides the current speed by 1.3 (3.0 to about 2.31, then about 1.78). Only one
		// restore is scheduled, so hits stack until it fires.
		agent.speed=agent.speed/1.3f;
		if(!IsInvoking("restartSpeed"))
		{
			Invoke("restartSpeed", DAMAGE_BRAKING_TIME);	
		}
		
	}
	
	public void OnTriggerExit(Collider other)
	{
		if(other.tag.Equals("Player"))
			chase=false;		
	}
	
	// Use this for initialization
	public void Start () {
		chase=false;
		fireRate=Random.Range(minfireRate,maxfireRate);
		// A random start between -1 and 1 staggers the first shot, delaying it by up to one extra
		// second.
		nextFire=Random.Range(-1.0f,1.0f);
		head=transform.FindChild("Head");
	}
	
	// Update is called once per frame
	public void Update () {
		GetComponent<Rigidbody>().velocity=new Vector3(0,0,0);
		nextFire+=Time.deltaTime;
		
		//Chase Player
		if(chase)
		{
			if(GameObject.Find("Player"))
			{
				goal=GameObject.Find("Player").transform;
			}
			// Does not overwrite a braked speed while a restore is still pending.
			if(!IsInvoking("restartSpeed"))
			{
				agent.speed=ENEMY_SPEED_CHASE;
			}
			if(GameObject.Find("Player"))
			{
				agent.destination=goal.position;
			}
			else
			{
				chase=false;
			}
			
		}
		//Patrol 
		else
		{			
			// Picks a new patrol point once within 1 unit of the current one. The integer
			// Random.Range leaves out the upper bound, so the index stays valid.
			if (agent.remainingDistance <= 1) {				
				agent.speed=ENEMY_SPEED_PATROL;
				agent.destination=((EnemyPPGeneratorScript)GameObject.Find("EnemyPPGenerator").GetComponent(typeof(EnemyPPGeneratorScript))).getPatrolPoint(Random.Range(0, ((EnemyPPGeneratorScript)GameObject.Find("EnemyPPGenerator").GetComponent(typeof(EnemyPPGeneratorScript))).getPatrolPointLength())).position;
		    }
		}
		
		// Fires only while chasing and with less than 12 units of path left. The bullet travels
		// along the body's forward direction.
		if(nextFire > fireRate && chase && agent.remainingDistance < 12)
	    {
			Transform bullet_clone;
			bullet_clone = Instantiate(bullet, head.transform.position, Quaternion.identity) as Transform;
			((BulletScript)bullet_clone.GetComponent(typeof(BulletScript))).setDirection(transform.forward);
			((BulletScript)bullet_clone.GetComponent(typeof(BulletScript))).setDamage(ENEMY_LASER_DAMAGE);
			nextFire=0;
			fireRate=Random.Range(minfireRate,maxfireRate);
	    }
	}
}
