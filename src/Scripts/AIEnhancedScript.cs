/*
 * Navigation-mesh enemy running a six-state machine (stop, patrol, chase, avoid, flee, last seen),
 * held as boolean flags that setState keeps mutually exclusive. Trigger callbacks pick a state
 * from the ray distance to the player, and Update runs the behaviour of whichever flag is set: it
 * moves the agent, turns the body and fires bullets from the head transforms. Timed locks
 * scheduled with Invoke stop setState from entering chase or avoid and stop attack from firing. It
 * registers with the spawn manager in Start and, when destroyed, deregisters and adds a
 * difficulty-scaled score.
 */
using UnityEngine;
[System.Serializable]
public class AIEnhancedScript : MonoBehaviour {
	private Transform gamemanager;
	/// <summary>
	/// Score multipliers indexed by the game manager's difficulty. They are filled in Start.
	/// </summary>
	private float[] scoredifficultyratio;
	public AudioClip enemysound;
	public float ENEMY_LASER_DAMAGE = 10.0f;	
	public float ENEMY_SPEED_CHASE = 3.0f;
	public float ENEMY_SPEED_PATROL = 1.0f;
	public float DAMAGE_BRAKING_TIME = 0.25f;
	public float PARALYZE_BRAKING_TIME = 5.0f;
	public float ENEMY_STOPPING_DISTANCE = 1.0f;
	public float ENEMY_AVOID_DISTANCE = 10.0f;
	public float ENEMY_CHASE_DISTANCE = 4.0f;     
	public float IA_VIEW_DISTANCE = 12.0f;
	public float MIN_NEAR_AVOID_DISTANCE = 3.0f;
	public float MAX_NEAR_AVOID_DISTANCE = 5.0f;
	public float AIM_SPEED = 6.0f;
	public float FEAR_TIME = 10.0f;
	public int ENEMY_SCORE;
	/// <summary>
	/// State codes accepted by setState, whose switch uses the same numbers as literals.
	/// </summary>
	private int INDEX_STOP = 0;
	private int INDEX_PATROL = 1;
	private int INDEX_CHASE = 2;			
	private int INDEX_AVOID = 3;
	private int INDEX_FLEE = 4;
	private int INDEX_LASTSEEN = 5;
	private float ENEMY_SOUND_TIME;
	private float nextEnemySound;
	public Transform body;
	public Transform [] head;
	public ParticleSystem ParalyzePS;
	public Collider proximityradar;
	public Collider viewradar;
	private float [] nextFire;
	private int currenthead;
	/// <summary>
	/// Seconds between checks that switch the view radar on or off by distance to the player.
	/// </summary>
	float CHECKPLAYERDISTANCETIME = 0.5f;
	float nextCheckPlayerDistance;
	/// <summary>
	/// Seconds between refreshes of nearplacepos while chasing, stopped or fleeing.
	/// </summary>
	float NEARPOSREFRESHTIME = 1.0f; 
	float nextNearPosRefresh;	
	public float minfireRate;
	public float maxfireRate;
	public float fireRate;
	public Transform bullet;
	public Transform goal;
	public Transform score;
	public NavMeshAgent agent;
	public Vector3 nearplacepos;
	public Vector3 lastseenpos;
	private bool lock_avoid = false;
	private bool lock_chase = false;
	private bool lock_attack = false;
	public bool patrol = false;		
	public bool chase = false;			
	public bool avoid = false;			
	public bool flee = false;
	public bool lastseen = false;		
	public bool stopped = false;
	
	/// <summary>
	/// Scales a base score by the current difficulty's ratio and rounds it: 100 points give 75 at
	/// difficulty 1 and 150 at difficulty 4. The difficulty must be 0 to 5 to index the six-entry
	/// table.
	/// </summary>
	int applyScoreDifficulty (int s) {
		return Mathf.RoundToInt(s*scoredifficultyratio[((GameManagerScript)gamemanager.GetComponent(typeof(GameManagerScript))).getDifficulty()]);
	}
	
	void OnDestroy () {
        if (GameObject.Find("SpawnManager"))
			((SpawnManagerScript)GameObject.Find("SpawnManager").GetComponent(typeof(SpawnManagerScript))).removeEnemy();
        if (GameObject.Find("Score")) {
            score = (Transform)GameObject.Find("Score").GetComponent(typeof(Transform));
		    ((ScoreScript)score.GetComponent(typeof(ScoreScript))).addScore(applyScoreDifficulty(ENEMY_SCORE));
        }
		// Cancels every pending Invoke on this component, including lock releases and speed
		// restores.
		CancelInvoke();
	}
	
	/// <summary>
	/// On first contact, picks a random spot around the player as the initial avoid destination.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (other.tag.Equals("Player"))
			nearplacepos = nearPlaceOfTarget(other.transform);
	}
	
	void OnTriggerStay (Collider other) {
		RaycastHit hittarget = new RaycastHit();
		if (other.tag.Equals("Player")) {
			Vector3 targetdir = new Vector3();
			targetdir = other.transform.position - transform.position;
			targetdir.y = 0;
			// The ray is flattened to the horizontal plane and reaches IA_VIEW_DISTANCE. A hit on
			// the player or an energy shield counts as line of sight; anything else in between
			// blocks it.
			if (Physics.Raycast(transform.position, targetdir, out hittarget, IA_VIEW_DISTANCE))
				if (hittarget.transform.tag.Equals("Player") || hittarget.transform.tag.Equals("EnergyShield")) {
					// With the default distances the bands are: under 1 stop, 1 to 4 chase, 4 to
					// 10 avoid, and beyond that avoid, or chase if avoid is locked. A locked avoid
					// in the 4 to 10 band leaves the state unchanged, and setState still refuses
					// chase while lock_chase is set.
					if (hittarget.distance >= 0 && hittarget.distance < ENEMY_STOPPING_DISTANCE)
						setState(INDEX_STOP);
					else if (hittarget.distance >= ENEMY_STOPPING_DISTANCE && hittarget.distance < ENEMY_CHASE_DISTANCE)   
						setState(INDEX_CHASE);
					else if (hittarget.distance >= ENEMY_CHASE_DISTANCE && hittarget.distance < ENEMY_AVOID_DISTANCE) {
						if (!lock_avoid)
							setState(INDEX_AVOID);
					} else
						if (!lock_avoid)
							setState(INDEX_AVOID);
						else
							setState(INDEX_CHASE);
					// The goal is updated only after the player has been seen, so Update's
					// behaviours follow that transform.
					goal = other.transform;
				}
		}
	}

	/// <summary>
	/// Losing the player while patrolling or fleeing returns to patrol. From any other state the
	/// enemy heads for lastseenpos.
	/// </summary>
	void OnTriggerExit (Collider other) {
		if (other.tag.Equals("Player"))
			if (patrol || flee)
				setState(INDEX_PATROL); 
			else if (other.tag.Equals("Player"))
				setState(INDEX_LASTSEEN); 
	}

	private void setProximityRadar (bool b) {
		proximityradar.enabled = b;
	}
	
	private void setLockAvoidTrue () {
		lock_avoid = true; 
	}
	private void setLockAvoidFalse () {
		lock_avoid = false;
	}
	private void setLockChaseTrue () {
		lock_chase = true; 
	}
	private void setLockChaseFalse () {
		lock_chase = false;
	}
	 private void setLockAttackTrue () {
		 lock_attack = true;
	 }

	 private void setLockAttackFalse () {
		 lock_attack = false;
	 }

	/// <summary>
	/// The three lock methods set the flag now and schedule the opposite value after t seconds.
	/// Each call adds another scheduled reversal rather than replacing an earlier one.
	/// </summary>
	public void lockAttack (float t, bool b) {
		lock_attack = b;
		if (b)
            Invoke("setLockAttackFalse",t);
		else
			Invoke("setLockAttackTrue",t);
	}
	
	public void lockAvoidState (float t, bool b) {
		lock_avoid = b;
		if (b)
			Invoke("setLockAvoidFalse",t);
		else
			Invoke("setLockAvoidTrue",t);
	}
	
	public void lockChaseState (float t, bool b) {
		lock_chase = b;
		if (b)
			Invoke("setLockChaseFalse",t);
		else
			Invoke("setLockChaseTrue",t);
	}
	
	/// <summary>
	/// Uses the same flattened ray test as OnTriggerStay. A successful view also locks avoid for
	/// 1.5 seconds, during which the trigger code cannot re-enter avoid.
	/// </summary>
	public bool isViewingTarget (Transform t) {
		RaycastHit hittarget = new RaycastHit();
		Vector3 targetdir = new Vector3();
		targetdir = t.position - transform.position;
		targetdir.y = 0;
		if (Physics.Raycast(transform.position, targetdir, out hittarget, IA_VIEW_DISTANCE))
			if (hittarget.transform.tag.Equals("Player") || hittarget.transform.tag.Equals("EnergyShield")) {
				lockAvoidState(1.5f,true);
				return true;
			} else {
				return false;
			} else {
				return false;
			}
	}
	
	public void restartSpeed () {
		if (chase)
			agent.speed = ENEMY_SPEED_CHASE;
		else
		    agent.speed = ENEMY_SPEED_PATROL;
		ParalyzePS.Stop();
	}
	
	/// <summary>
	/// Each hit divides the current speed by 1.3, so hits compound (3 becomes about 2.31, then
	/// about 1.78). Only one restore is scheduled while one is pending.
	/// </summary>
	public void doBrake () {
		agent.speed = agent.speed / 1.3f;
		if (!(IsInvoking("restartSpeed")))
			Invoke("restartSpeed",DAMAGE_BRAKING_TIME);
	}
	
	/// <summary>
	/// Divides speed by 8 and blocks firing for PARALYZE_BRAKING_TIME.
	/// </summary>
	public void doParalyze () {
		ParalyzePS.Play();
		agent.speed = agent.speed / 8.0f;
		lockAttack(PARALYZE_BRAKING_TIME,true);
		// Replaces any pending restore, so a shorter damage brake cannot end the paralysis early.
		CancelInvoke("restartSpeed");
		Invoke("restartSpeed",PARALYZE_BRAKING_TIME);
	}
	
	public void attack () {
		// Fires only if there are heads, the current head's timer exceeds fireRate, the agent's
		// remaining path is shorter than the view distance, and attacks are not locked.
		if (head.Length != 0 && nextFire[currenthead] > fireRate && agent.remainingDistance < IA_VIEW_DISTANCE && !lock_attack) {
			Transform o = (Transform)Instantiate(bullet,head[currenthead].transform.position,Quaternion.identity);
			((BulletScript)o.GetComponent(typeof(BulletScript))).setDirection(head[currenthead].transform.up);
			((BulletScript)o.GetComponent(typeof(BulletScript))).setDamage(ENEMY_LASER_DAMAGE);
			// Update advances only the current head's timer, so the next chosen head starts from
			// whatever value it last held.
			nextFire[currenthead] = 0;
			fireRate = Random.Range(minfireRate,maxfireRate);
			// Integer Random.Range excludes the upper bound, giving 0 to head.Length minus 1.
			currenthead = Random.Range(0,head.Length);
		}
	}
	
	public void doPatrol () {
		agent.speed = ENEMY_SPEED_PATROL;
		// Within 1 unit of its destination, picks a random point from the patrol point generator
		// as the next destination.
		if (agent.remainingDistance <= 1)
			agent.destination = ((EnemyPPGeneratorScript) GameObject.Find("EnemyPPGenerator").GetComponent(typeof(EnemyPPGeneratorScript))).getPatrolPoint(Random.Range(0,((EnemyPPGeneratorScript) GameObject.Find("EnemyPPGenerator").GetComponent(typeof(EnemyPPGeneratorScript))).getPatrolPointLength())).position;
	}
	
	public void avoidTarget (Transform t) {
		// A new spot is chosen only on arrival; otherwise the agent keeps the cached nearplacepos.
		if (agent.remainingDistance < 1)
			agent.destination = nearPlaceOfTarget(t);
		else				
			agent.destination = nearplacepos;
		lastseenpos = goal.position;
	}
	
	public void fleeTarget (Transform t) {
		Vector3 escape = new Vector3();
		escape = t.position - transform.position;
		escape *= -1;			
		escape = escape.normalized;			
		// Aims at a point twice the view distance straight away from the target, which is 24 units
		// with the default 12.
		escape = escape * 2 * (IA_VIEW_DISTANCE);			
		goTo(transform.position + escape);
	}

	public void chaseTarget (Transform t) {
		agent.destination = goal.position;
		lastseenpos = goal.position;
	}

	public void setGoalPlayer () {
        if (GameObject.Find("Player"))
            goal = GameObject.Find("Player").transform;
	}

	public void goTo (Vector3 t) {
		agent.destination = t;
	}	
	
	public void restartAim () {
			body.rotation = Quaternion.Slerp(body.rotation,transform.rotation,Time.deltaTime*6.0f);
	}
	
	/// <summary>
	/// Turns only the body transform toward the target's horizontal position, easing by
	/// Time.deltaTime times AIM_SPEED each frame. restartAim eases the body back to the root's
	/// rotation.
	/// </summary>
	public void aimTarget (Transform t) {
		Vector3 targetdir = new Vector3();
		Quaternion target = new Quaternion();
		Vector3 targetcorrection = new Vector3();
		targetcorrection = t.position;
		targetcorrection.y = 0;
		targetdir = targetcorrection - transform.position;
		targetdir.y = 0;
		target = Quaternion.LookRotation(targetdir.normalized);
		body.rotation = Quaternion.Slerp(body.rotation,target,Time.deltaTime*AIM_SPEED);
	}

	/// <summary>
	/// Offsets the target's x and z by a random distance between the MIN and MAX values, each with
	/// a random sign. A target at (10, 0, 10) with the defaults 3 and 5 could give (13.7, 0, 6.2).
	/// </summary>
	private Vector3 nearPlaceOfTarget (Transform t) {
		Vector3 nearplace = new Vector3();
		int numpos;
		nearplace = t.position;
		numpos = Random.Range(0,2);
		if (numpos == 0)
			nearplace.x += Random.Range(MIN_NEAR_AVOID_DISTANCE,MAX_NEAR_AVOID_DISTANCE);		
		else
			nearplace.x -= Random.Range(MIN_NEAR_AVOID_DISTANCE,MAX_NEAR_AVOID_DISTANCE);
		numpos = Random.Range(0,2);
		if (numpos == 0)
			nearplace.z += Random.Range(MIN_NEAR_AVOID_DISTANCE,MAX_NEAR_AVOID_DISTANCE);	
		else
			nearplace.z -= Random.Range(MIN_NEAR_AVOID_DISTANCE,MAX_NEAR_AVOID_DISTANCE);
		// Caches the result, which avoidTarget reuses until arrival.
		nearplacepos = nearplace;
		return nearplace;
	}
	
	/// <summary>
	/// Sets exactly one of the six flags. Cases 2 and 3 do nothing while their lock is set, and
	/// unknown codes are ignored. The proximity radar is on in stop, chase, avoid and last seen,
	/// and off in patrol and flee.
	/// </summary>
	public void setState (int i) {
		switch (i) {
			case 0 :
			{
				patrol = false;
				chase = false;
				avoid = false;
				flee = false;
				lastseen = false;				
				stopped = true;
				setProximityRadar(true);
				break;
			}
			case 1 :
			{
				patrol = true;
				chase = false;
				avoid = false;
				flee = false;
				lastseen = false;				
				stopped = false;
				setProximityRadar(false);
				break;
			}
			case 2 : 
			{
				if (!lock_chase) {
					patrol = false;
					chase = true;
					avoid = false;
					flee = false;
					lastseen = false;					
					stopped = false;
					setProximityRadar(true);
				}
				break;
			}
			case 3 : 
			{
				if (!lock_avoid) {
					patrol = false;
					chase = false;
					avoid = true;
					flee = false;
					lastseen = false;					
					stopped = false;
					setProximityRadar(true);
				}
				break;
			}
			case 4 : 
			{
				patrol = false;
				chase = false;
				avoid = false;
				flee = true;
				lastseen = false;				
				stopped = false;
				setProximityRadar(false);
				break;
			}
			case 5 : 
			{
				patrol = false;
				chase = false;
				avoid = false;
				flee = false;
				lastseen = true;			
				stopped = false;
				setProximityRadar(true);
				break;
			}
		}
	}

	void Start () {
		gamemanager = GameObject.Find("GameManager").transform;
		setState(INDEX_PATROL);
		currenthead = 0;
		fireRate = Random.Range(minfireRate,maxfireRate);
		// One fire timer per head.
		nextFire = new float[head.Length];
		if (head.Length != 0)
			nextFire[currenthead] = Random.Range(-1.0f,1.0f);
		ENEMY_SOUND_TIME = Random.Range(5.0f,12.0f);
		((SpawnManagerScript) GameObject.Find("SpawnManager").GetComponent(typeof(SpawnManagerScript))).addEnemy();
		scoredifficultyratio = new float[] {
			0.4f,
			0.75f,
			0.85f,
			1.0f,
			1.5f,
			1.75f
		};
	}
	
	void Update () {
		nextEnemySound += Time.deltaTime;
		// Plays the sound on a random 5 to 12 second cycle, silent while patrolling.
		if (nextEnemySound > ENEMY_SOUND_TIME && !patrol) {
			AudioSource.PlayClipAtPoint(enemysound,transform.position);
			ENEMY_SOUND_TIME = Random.Range(5.0f,12.0f);
			nextEnemySound = 0.0f;
			}
		// Clears any velocity the rigidbody picked up each frame; movement comes from the agent.
		GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);

		if (head.Length != 0)
			nextFire[currenthead] = nextFire[currenthead] + Time.deltaTime;
		nextNearPosRefresh += Time.deltaTime;
		
		nextCheckPlayerDistance += Time.deltaTime;
		// Every half second, enables the view radar only while the player instance exists and is
		// within IA_VIEW_DISTANCE.
		if (nextCheckPlayerDistance > CHECKPLAYERDISTANCETIME) {
			Transform p = null;
			p = ((GameManagerScript)gamemanager.GetComponent(typeof(GameManagerScript))).getPlayerInstance();
			if (p != null && !(p.Equals(null))) {
				Vector3 targetdir = new Vector3();
				targetdir = p.position - transform.position;
				if (targetdir.magnitude <= IA_VIEW_DISTANCE)
					viewradar.enabled = true;
				else
					viewradar.enabled = false;
			} else
				viewradar.enabled = false;
			nextCheckPlayerDistance = 0;
		}
		
		// If the goal is destroyed or unset, any target-driven state falls back to patrol.
		if (chase || avoid || flee || lastseen || stopped)
			if (!goal)
				setState(INDEX_PATROL);
		if (chase || stopped || flee) {
			if (nextNearPosRefresh > NEARPOSREFRESHTIME) {
				nearplacepos = nearPlaceOfTarget(goal);
				nextNearPosRefresh = 0;
			}
		}
		if (patrol) {
			agent.Resume();
			restartAim();
			doPatrol();
		} else if (chase) {
			agent.Resume();
			chaseTarget(goal);
			restartAim();
			attack();
			// Chase speed is applied only when no speed restore is pending, so braking and
			// paralysis keep their reduced speed.
			if (!IsInvoking("restartSpeed"))
				agent.speed = ENEMY_SPEED_CHASE;
		} else if (avoid) {
			agent.Resume();
			avoidTarget(goal);
			aimTarget(goal);
			attack();
			// Losing line of sight while avoiding switches to chase, unless chase is locked.
			if (!isViewingTarget(goal))
				setState(INDEX_CHASE);
			if (!IsInvoking("restartSpeed"))
				agent.speed = ENEMY_SPEED_CHASE;
		} else if (flee) {
			agent.Resume();
			// Re-locks avoid and chase on every fleeing frame, each call scheduling another
			// release FEAR_TIME later.
			lockAvoidState(FEAR_TIME,true);
			lockChaseState(FEAR_TIME,true);
			fleeTarget(goal);
			aimTarget(goal);
			attack();
			if (!IsInvoking("restartSpeed"))
				agent.speed = ENEMY_SPEED_CHASE;
		} else if (lastseen) {
			agent.Resume();
			goTo(lastseenpos);
			// Reaching the last seen position goes back to patrol.
			if (agent.remainingDistance < 1)
				setState(INDEX_PATROL);
			if (!IsInvoking("restartSpeed"))
				agent.speed = ENEMY_SPEED_CHASE;
		} else if (stopped) {
			// Stopped is the only state that halts the agent; every other state calls Resume.
			agent.Stop();
			aimTarget(goal);
			attack();
	    }
    }
}
