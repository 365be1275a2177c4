/*
 * Runs a fixed turret whose head sweeps around while idle and turns toward the player while chase
 * is set. While chasing, it fires bullets from the cannon along the head's facing at random
 * intervals. The trigger raycast, setChase and OnTriggerExit set chase, and Update clears it if
 * the player is gone. When the turret is destroyed, its score goes to the scoreboard.
 */
using UnityEngine;

public class AIScript_EnemyTurret : MonoBehaviour {
	
	//Turret mechanisms
	public Transform head;
	public Transform cannon;
	private float nextFire;
	public float minfireRate;	
	public float maxfireRate;
	public float fireRate;
	//bullet object
	public Transform bullet;
	public Transform player;
	public bool chase;
	public Transform score;
	private float angle;
	
	//Magic numbers ez2change
	public float ENEMY_LASER_DAMAGE=10.0f;
	public float ENEMY_SPEED_CHASE=3.0f;
	public float ENEMY_SPEED_PATROL=1.0f;	
	public float ENEMY_STOPPING_DISTANCE=2.0f;
	public int ENEMY_SCORE;
	//***************	
	
	public void OnDestroy()
	{
		if(GameObject.Find("Score"))
		{
			score=(Transform)GameObject.Find("Score").GetComponent(typeof(Transform));
			((ScoreScript)score.GetComponent(typeof(ScoreScript))).addScore(ENEMY_SCORE);
		}
	}
	
	public void OnTriggerStay(Collider other)
	{
		RaycastHit hit=new RaycastHit();
		if(other.tag.Equals("Player"))
		{
			player=other.transform;
			
			Vector3 fwd;
			fwd=player.position-transform.position;
			fwd.y=0;
			
			// The view range is fixed at 12. If the first hit is not the player, chase becomes
			// false, and if nothing is hit, chase stays as it was.
			if(Physics.Raycast(transform.position,fwd, out hit, 12) == true)
			{
				if(hit.transform.tag.Equals("Player"))
					chase=true;
				else
					chase=false;
			}
		}
	}
	
		
	/// <summary>
	/// Turning chase on also refreshes the player reference, if the player exists.
	/// </summary>
	public void setChase(bool b)
	{
		
		if(b)
		{
			if(GameObject.Find("Player"))
			{
				player=(Transform)GameObject.Find("Player").GetComponent(typeof(Transform));
			}
		}
		chase=b;
		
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
		nextFire=Random.Range(-1.0f,1.0f);
		angle=0;
	}
	
	// Update is called once per frame
	public void Update () {		
		nextFire+=Time.deltaTime;
		if(chase)
		{
			if(GameObject.Find("Player"))
			{
				player=(Transform)GameObject.Find("Player").GetComponent(typeof(Transform));
				// LookAt aims in 3D, so the head also tilts toward the player's height.
				head.transform.LookAt(player.position);
			}
			else
			{
				chase=false;
			}
		}
		else
		{
			angle=30;
			// While idle, the head turns about the y axis at 30 degrees per second.
			head.transform.Rotate(0, angle * Time.deltaTime, 0);
		}
		
		// nextFire starts between -1 and 1, which staggers the first shot.
		if(nextFire > fireRate && chase)
	    {
			Transform bullet_clone;
			bullet_clone = Instantiate(bullet, cannon.transform.position, Quaternion.identity) as Transform;
			((BulletScript)bullet_clone.GetComponent(typeof(BulletScript))).setDirection(head.transform.forward);
			((BulletScript)bullet_clone.GetComponent(typeof(BulletScript))).setDamage(ENEMY_LASER_DAMAGE);
			nextFire=0;
			fireRate=Random.Range(minfireRate,maxfireRate);			
	    }
	}
}
