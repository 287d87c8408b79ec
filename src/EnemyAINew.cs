/*
 * Runs one enemy soldier as a per-frame state machine: Update dispatches on enemyState to a logic
 * method, and each GoTo method switches state and sets the Animator's integer "state" parameter.
 * The NavMeshAgent moves the enemy either toward the target or toward a cover point reserved
 * through CoverPointsManager and CoverParent; that reservation is released when the enemy leaves
 * cover or dies. CanSeeTarget combines range, linecast and view-angle checks and, as a side
 * effect, sets aimTarget and the agent's stopping distance. Shooting runs in timed bursts driven
 * by the shared delay and wait timers, broadcasting Fire or firing a bazooka, and may throw
 * grenades. Start resolves the player, target and paths that Update relies on, and DieStats
 * records kill statistics and halts the state machine.
 */
using UnityEngine;
using UnityEngine.AI;

using Achievements;

// C#
public class EnemyAINew : MonoBehaviour
{
	// Variables

	public bool bazookaEnemy;

	/// <summary>
	/// Filled in by Start from the main camera's CameraKick, and again by CanSeeTarget if it is
	/// null when the player is within listenRange.
	/// </summary>
	[HideInInspector][Header("-Player Variables-")]
	public GameObject playerObj;
	[HideInInspector]
	public GameObject weaponObj;
	FPSRigidBodyWalker FPSWalker;
	PlayerWeapons PlayerWeaponsComponent;
	WeaponBehavior WeaponBehaviorComponent;

	public Transform target;
	float targetDistance;

	[Header("-Stats-")]
	public int hitHeadShotCount;
	public int hitBodyShotCount;
	public int hitKillPoints;
	/// <summary>
	/// Read by DieStats: a kill that is not a head kill earns 25 points when this is under 5
	/// seconds.
	/// </summary>
	public float timeTakenToKillFromFirstHit;
	public bool canThrowGrenade;
	GrenadeThrow grenadeThrowScript;
	[Header("-NPC Movement-")]
	public float walkSpeed = 1f;
	public float walkAnimSpeed = 1f;
	public float runAnimSpeed = 1f;
	float speedAmt = 1f;
	public float rotationSpeed = 5f;

	[Header("-Target Variables-")]
	public bool targetPlayer = true;
	public string targetTag = "Player";
	/// <summary>
	/// Angle in degrees between the enemy's forward and the vector from target to enemy, written by
	/// CanSeeTarget on each successful linecast.
	/// </summary>
	float targetAngle = 360.0f;

	[Header("-Plist variables-")]
	//shared
	public float attackRange = 30f;
	/// <summary>
	/// Multiplied by minCoverPercentage / 100 to get the distance below which cover is not sought;
	/// with 15 and 25 that is 3.75 units.
	/// </summary>
	public float deathRange = 15f;
	public float dontComeCloserRange = 5f;
	public float listenRange = 30f;
	public float runSpeed = 6f;
	public float shootRange = 15f;
	public float shootDurationMin = 0.8f;
	public float shootDurationMax = 1.7f;

	//coverPlist
	public int minBurstsInCover = 1;
	public int maxBurstsInCover = 3;
	public float coverTime = 2f;
	/// <summary>
	/// Percentage of shootRange; beyond that fraction of shootRange, AttackLogic looks for cover,
	/// and below it CoverMoveLogic gives up cover and shoots.
	/// </summary>
	public float minCoverPercentage = 25f;
	public bool canTakeCover = true;

	//All variables ungrouped
	[Header("-Grenade Capability-")]
	public EnemyAI.GrenadeConfig grenadeConfig = new EnemyAI.GrenadeConfig();
	public float grenadeGapTime = 4f;
	/// <summary>
	/// Accumulates burst durations while the target stays inside the grenade distance band; a
	/// grenade is thrown once it reaches grenadeConfig.throwTime, and Start resets it to 0.
	/// </summary>
	public float lastGrenadeTime = 2f;
	/// <summary>
	/// Used by CanSeeTarget as a field of view: 360 accepts every direction, smaller values narrow
	/// the cone around the enemy's forward.
	/// </summary>
	public float viewAngle = 360.0f;
	/// <summary>
	/// Maximum angle in degrees between the enemy's forward and the flattened direction to the
	/// target before AttackLogic switches to Shoot.
	/// </summary>
	private float shootAngle = 3f;

	/// <summary>
	/// Layers that block line of sight in CanSeeTarget; Start overwrites any Inspector value with a
	/// fixed two-layer mask.
	/// </summary>
	public LayerMask searchMask = new LayerMask();

	//new stuff
	public enum EnemyState
	{
		Idle,
		Attack,
		CoverMove,
		Cover,
		Shoot,
		CoverShoot
	}

				[Header("-Movement Dependencies-")]
	public NavMeshAgent agent;
	/// <summary>
	/// path is the route actually given to the agent; updatePath is scratch space for reachability
	/// checks so they do not overwrite the active route.
	/// </summary>
	NavMeshPath path;
	NavMeshPath updatePath;
	/// <summary>
	/// The cover object this enemy has reserved; it must be released through ReleaseCoverPoint
	/// before being replaced or dropped.
	/// </summary>
	public CoverParent coverPoint;
	public Vector3 coverPosition;
	/// <summary>
	/// Target position at the most recent frame where a complete NavMesh path to it existed; used
	/// as a fallback destination when the target becomes unreachable.
	/// </summary>
	Vector3 lastValidPostion;
	public Vector3 lastVisiblePlayerPosition;
	float lastSearchTime;
	/// <summary>
	/// Seconds that must accumulate in delay before each burst starts in Shoot and CoverShoot.
	/// </summary>
	public float delayShootTime = 0.2f;
	public Animator objectWithAnims;
	public float randomWait = 1.2f;
	public Vector3 aimTarget;
	public TargetScript targetScript;
	public CarDamage carDamageScript;
	/// <summary>
	/// Current state read by Update; change it only through the GoTo methods so the Animator
	/// parameter and timers stay consistent.
	/// </summary>
	public EnemyState enemyState;
	//Timers
	public float delay;
	public bool inShoot;
	public float wait;
	float shootDuration;
	/// <summary>
	/// Seconds spent in Cover, reset by GoToCover and compared with coverTime in CoverLogic.
	/// </summary>
	public float coverCount;

	void OnDisable()
	{
		// Dropping the reference makes the agent != null guards in this class skip NavMesh calls
		// afterward.
		agent = null;
	}

	public void Start()
	{
		// Start resets any Inspector value, so the first grenade needs a full throwTime of
		// accumulated bursts.
		lastGrenadeTime = 0;
		searchMask = ((1 << 10) | (1 << 19));

		//Move related
		if (objectWithAnims == null) {
			objectWithAnims = GetComponent<Animator> ();
		}
			
		// Requires an object tagged MainCamera carrying CameraKick with both playerObj and
		// weaponObj set; otherwise these lookups throw.
		playerObj = GameObject.FindWithTag ("MainCamera").GetComponent<CameraKick> ().playerObj;
		PlayerWeaponsComponent = GameObject.FindWithTag ("MainCamera").GetComponent<CameraKick>().weaponObj.GetComponentInChildren<PlayerWeapons> ();;
		FPSWalker = playerObj.GetComponent<FPSRigidBodyWalker> ();
		agent = GetComponent<NavMeshAgent> ();
		if (agent != null)
		{
			// Initial values; CanSeeTarget and CoverMoveLogic change stoppingDistance later
			// depending on visibility and state.
			agent.stoppingDistance = dontComeCloserRange;
			agent.speed = runSpeed;
		}

		// An Inspector-assigned target is kept; otherwise the player is chosen when targetPlayer
		// is set, and the first object carrying targetTag is chosen in every other case.
		if (target == null && playerObj) {
			if (targetPlayer) {
				target = playerObj.transform;
			} else {
				target = GameObject.FindWithTag (targetTag).transform;
			}
		} else if (target == null) {
			target = GameObject.FindWithTag (targetTag).transform;
		}
		// Any tag other than "Player" overrides both ranges to 12.
		if (targetTag != "Player") {
			dontComeCloserRange = 12f;
			shootRange = 12f;
		}
		if(target)
			aimTarget = target.position;

		path = new NavMeshPath ();
		updatePath = new NavMeshPath ();
		// Needs a non-null target: if no object carries targetTag, the lookup above throws first.
		lastValidPostion = target.position;

		if (GetComponent<GrenadeThrow>()) {
			grenadeThrowScript = GetComponent<GrenadeThrow> ();
		}

	}

	/// <summary>
	/// Called when the enemy is killed; updates level statistics and achievements, releases any
	/// cover reservation and sets dead so Update stops running the state machine.
	/// </summary>
	public void DieStats()
	{
		GameStatisticsManager.Instance.killsCurrentLevel++;
		Achievements.AchievementsManager.GetInstance.UpdateTotalKills ();
		Achievements.AchievementsManager.GetInstance.UpdateWeaponKills ();
		// Example: 3 head hits and 1 body hit gives a head kill and 50 points; 1 and 1 with
		// timeTakenToKillFromFirstHit of 4 gives 25 points; 1 and 1 taking 6 seconds gives no
		// bonus.
		if (hitHeadShotCount > hitBodyShotCount)
		{
			GameStatisticsManager.Instance.headKillsCurrentLevel++;
			Achievements.AchievementsManager.GetInstance.UpdateHeadKills ();
			GameStatisticsManager.Instance.GiveKillPoints (50, true);
		}
		else if (timeTakenToKillFromFirstHit < 5f)
		{
			GameStatisticsManager.Instance.GiveKillPoints (25, false);
		}

		GameStatisticsManager.Instance.UpdateCurrentLevelAccuracy ();
		
		// Distance between this enemy and its current target, kept as the level's longest shot
		// when it beats the stored record.
		float distance = Vector3.Distance (transform.position, target.position);
		if (distance > GameStatisticsManager.Instance.longestShotDistanceCurrentLevel) {
			GameStatisticsManager.Instance.longestShotDistanceCurrentLevel = distance;
		}

		if (coverPoint != null) {
			coverPoint.ReleaseCoverPoint ();
			coverPoint = null;
		}

		dead = true;

		// Bazooka kills are counted only in this mission; objective 0 completes when the count
		// equals the mission's bazooka total.
		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemyBazookas) {
			if (bazookaEnemy) {
				ObjectivesManager.Instance.bazookasDied++;

				string s = GameState.GetInstance.GetLocalizedString("Bazooka Enemies Killed", I2.Loc.LocalizationManager.CurrentLanguage);
				ObjectivesManager.Instance.ShowNotificiationAlert (s + " " + ObjectivesManager.Instance.bazookasDied + "/" + ObjectivesManager.Instance.bazookas, 0.0f);

				if (ObjectivesManager.Instance.bazookasDied == ObjectivesManager.Instance.bazookas) {
					if( GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemyBazookas ){
						ObjectivesManager.Instance.ObjectiveCompleted (0);
					}
				}
			}
		}
	}

	bool dead;
	public GameObject enemyMarker;
	public GameObject bazookaTip;

	//Functions
	void Update()
	{
		// Nothing runs after DieStats sets dead or when no target exists.
		if (dead || target == null) {
			return;
		}
		// Records the target's position whenever a complete path to it exists, so later states can
		// fall back to the last reachable point.
		if (agent != null && agent.isActiveAndEnabled && agent.CalculatePath (target.position, updatePath) && updatePath.status == NavMeshPathStatus.PathComplete) {
			lastValidPostion = target.position;
		}

		// Once the game has failed, speed is forced to 0 every frame, though the state logic below
		// still runs.
		if (agent != null && GUIManagerInGame.Instance.stateGame == GUIManagerInGame.GamePlayState.FAILED) {
			agent.speed = 0.0f;
			agent.acceleration = 60f;//Ignore acceleration
		}

		switch (enemyState)
		{
		case EnemyState.Idle:
			IdleLogic();
			break;
		case EnemyState.Attack:
			AttackLogic();
			break;
		case EnemyState.CoverMove:
			CoverMoveLogic();
			break;
		case EnemyState.Cover:
			CoverLogic();
			break;
		case EnemyState.Shoot:
			ShootLogic();
			break;
		case EnemyState.CoverShoot:
			CoverShootLogic();
			break;
		}
	}

	/// <summary>
	/// Waits for the target to become visible or for a grenade to land nearby, then chooses between
	/// moving to cover and attacking directly.
	/// </summary>
	void IdleLogic()
	{
		// A dead player keeps the enemy stopped in Idle.
		if (targetTag == "Player" && target.GetComponent<FPSPlayer>().hitPoints < 1) {
			if (agent != null) {
				agent.acceleration = 60f;
				agent.speed = 0f;
			}
			return;
		} 

		// For the "Target1" tag, a destroyed or disabled TargetScript, or a CarDamage with no
		// health left, stops the enemy and returns to Idle.
		if (targetTag == "Target1") {
			if (targetScript) {
				if (targetScript.health < 1f || (targetScript.enabled == false)) {
					if (agent != null) {
						agent.acceleration = 60f;
						agent.speed = 0f;
					}
					this.GoToIdle ();
					speedAmt = walkSpeed;
					return;
				}
			}

			if (carDamageScript) {
				if (carDamageScript.Health <= 0f) {
					if (agent != null) {
						agent.acceleration = 60f;
						agent.speed = 0f;
					}
					this.GoToIdle ();
					speedAmt = walkSpeed;
					return;
				}
			}
		} 

		//Reduce number of calculations, adding intervals
		float distance = Vector3.Distance(transform.position, target.position);
		// Vision and cover checks run at most once every 0.75 seconds.
		if ((lastSearchTime + 0.75f) < Time.time)
		{
			lastSearchTime = Time.time;

			if (CanSeeTarget(false) || GrenadeDetected())
			{
				// Stores the target's position when it is reachable, otherwise the last reachable
				// position recorded by Update.
				if (agent != null && agent.CalculatePath (target.position, updatePath)) {
					if (updatePath.status != NavMeshPathStatus.PathComplete) {
						lastVisiblePlayerPosition = lastValidPostion;
					} else {
						lastVisiblePlayerPosition = target.position;
					}
				}

				CoverParent coverPointComponent = null;
				if (canTakeCover) {
					coverPointComponent = CoverPointsManager.Instance.CoverValidAndAvailable (transform.position, target.position, shootRange);
				}

				// A free cover point is taken only if a complete path reaches the cover spot
				// chosen for the target's position; otherwise the enemy attacks in the open.
				if (coverPointComponent != null && agent.CalculatePath (coverPointComponent.GetValidChild (target.position), updatePath)) {
					if (updatePath.status == NavMeshPathStatus.PathComplete) {
						coverPoint = coverPointComponent;
						// OccupyCoverPoint reserves the cover and returns the world position the
						// enemy should move to.
						coverPosition = coverPointComponent.OccupyCoverPoint (target.position);
						GoToCoverMove ();
					} else {
						GoToAttack ();
					}
				}
				else
				{
					GoToAttack();
				}

			}
		}
	}

	/// <summary>
	/// Chases the target, looks for cover on the way, and switches to Shoot once the target is in
	/// range, visible and in front.
	/// </summary>
	void AttackLogic() {

		if (targetTag == "Player" && target.GetComponent<FPSPlayer>().hitPoints < 1) {
			if (agent != null) {
				agent.acceleration = 60f;
				agent.speed = 0f;
			}
			this.GoToIdle ();
			speedAmt = walkSpeed;
			return;
		} 

		//Check for closer cover
		float distance = Vector3.Distance(transform.position, target.position);
		// Cover is considered only while the target is farther than the cover threshold; with the
		// defaults, more than 3.75 units.
		if ( distance > shootRange * (minCoverPercentage / 100f)) {
			CoverParent coverPointComponent = null;
			if (canTakeCover) {
				coverPointComponent = CoverPointsManager.Instance.CoverValidAndAvailable (transform.position, target.position, shootRange);
			}

			if (coverPointComponent != null && agent.CalculatePath (coverPointComponent.GetValidChild (target.position), updatePath) && updatePath.status == NavMeshPathStatus.PathComplete)
			{
				// The previous reservation is released before the new one is taken, so an enemy
				// holds at most one cover point at a time.
				if (coverPoint != null) {
					coverPoint.ReleaseCoverPoint ();
				}
				coverPoint = coverPointComponent;
				coverPosition = coverPointComponent.OccupyCoverPoint (target.position);
				GoToCoverMove ();
				return;
			}
		}

		// path ends up holding whichever of the two routes was computed last and is handed to the
		// agent either way.
		if (agent != null && agent.CalculatePath (target.position, path)) {
			if (path.status == NavMeshPathStatus.PathComplete) {
				lastVisiblePlayerPosition = target.position;
			} else if (agent.CalculatePath (lastVisiblePlayerPosition, path)) {
				lastVisiblePlayerPosition = lastValidPostion;
			}
			agent.SetPath (path);
		}

		// Lowers the stored point by 0.25 before it is used as a destination below.
		lastVisiblePlayerPosition.y -= 0.25f;

		// Runs toward the last known position while the target is out of shootRange or hidden;
		// otherwise it stops to turn and aim.
		if (distance > shootRange || !CanSeeTarget())
		{
			if (agent != null) {
				agent.SetDestination (lastVisiblePlayerPosition);
				agent.speed = runSpeed;
				agent.acceleration = 8f;
			}
		}
		else
		{
			RotateTowards(target.position);


			Vector3 forwardResult = transform.TransformDirection(Vector3.forward);
			Vector3 directionVector = target.position - transform.position;
			directionVector.y = 0;
			// The target direction is flattened to the horizontal plane, so height differences do
			// not affect the aim check; below shootAngle (3 degrees) the enemy halts and enters
			// Shoot.
			float angle = Vector3.Angle(directionVector, forwardResult);
			if (angle < shootAngle)
			{
				if (agent != null) {
					agent.speed = 0f;
					agent.acceleration = 60f;//Ignore acceleration
				}
				RotateTowards(target.position);
				this.GoToShoot();
			}
		}
	}

	/// <summary>
	/// Moves to the reserved cover position, then decides whether the spot actually hides the enemy
	/// from the target.
	/// </summary>
	void CoverMoveLogic()
	{
		// Arrival is within 0.5 units; the agent's stoppingDistance is set to 0 below so it can
		// get this close.
		if (Vector3.Distance (transform.position, coverPosition) < 0.5f) {
			if (agent != null) {
				agent.acceleration = 60f;
				agent.speed = 0f;
			}

			// Visibility is tested from coverPosition: a hidden spot leads to Cover, a visible one
			// releases the reservation and returns to Attack.
			if (!CanSeeTarget (true)) {
				RotateTowards (target.position);
				this.GoToCover ();
			} else {
				this.GoToAttack ();
				coverPoint.ReleaseCoverPoint ();
				coverPoint = null;
			}
			speedAmt = walkSpeed;
		} else {
			//Check if target is in shootable range and stop and shoot
			float distance = Vector3.Distance(transform.position, target.position);
			// If the target comes within the cover threshold (3.75 units with the defaults) while
			// moving, the enemy gives up the cover and shoots at once.
			if (distance < shootRange * (minCoverPercentage / 100f)) {

				RotateTowards (target.position);
				Vector3 forwardResult = transform.TransformDirection(Vector3.forward);
				Vector3 directionVector = target.position - transform.position;
				directionVector.y = 0;
				float angle = Vector3.Angle(directionVector, forwardResult);

				if (agent != null) {
					agent.speed = 0.0f;
					agent.acceleration = 60f;//Ignore acceleration
				}
				RotateTowards(target.position);
				this.GoToShoot();
				coverPoint.ReleaseCoverPoint ();
				coverPoint = null;

			} else {
				if (agent != null) {
					// The route to cover is recomputed every frame while moving.
					if (agent.CalculatePath (coverPosition, path)) {
						agent.speed = runSpeed;
						agent.stoppingDistance = 0f;
						agent.SetPath (path);
						lastVisiblePlayerPosition = target.position;
					} else {
						lastVisiblePlayerPosition = target.position;
					}
				}
			}

		}
	}

	/// <summary>
	/// Fires in bursts while the target stays visible, falling back to Attack once it is lost.
	/// </summary>
	void ShootLogic()
	{
		if (targetTag == "Target1") {
			if (targetScript) {
				if (targetScript.health < 1f || (targetScript.enabled == false)) {
					if (agent != null) {
						agent.acceleration = 60f;
						agent.speed = 0f;
					}
					this.GoToIdle ();
					speedAmt = walkSpeed;
					return;
				}
			}

			if (carDamageScript) {
				if (carDamageScript.Health <= 0f) {
					if (agent != null) {
						agent.acceleration = 60f;
						agent.speed = 0f;
					}
					this.GoToIdle ();
					speedAmt = walkSpeed;
					return;
				}
			}
		} 

		if ( targetTag == "Player" && target.GetComponent<FPSPlayer>().hitPoints < 1) {
			if (agent != null) {
				agent.acceleration = 60f;
				agent.speed = 0f;
			}
			this.GoToIdle ();
			speedAmt = walkSpeed;
			return;
		} 

		if (!CanSeeTarget()) {
			GoToAttack ();
			return;
		}

		// Bursts begin only after delay reaches delayShootTime; delay keeps growing every frame at
		// the bottom of this method.
		if (delay >= delayShootTime) {
			RotateTowards (target.position);

			float y_diff = target.position.y - GetComponent<NPCAttack> ().shootPointObject.position.y;
			float distanceTarget = Vector3.Distance (GetComponent<NPCAttack> ().shootPointObject.position, target.position);
			// Elevation of the target as seen from the shoot point: the arcsine of the height
			// difference over the straight-line distance, scaled by the constant. Low values
			// select animation state 15 and high values 25 unless the matching alternate state
			// (115 or 125) is already set; otherwise 5. Targets within 2 units always use 5.
			float degreeAngle = Mathf.Asin (y_diff / distanceTarget) * 57.32484f;
			if (degreeAngle < -22f && distanceTarget > 2f) {
				if (objectWithAnims.GetInteger ("state") != 15 && objectWithAnims.GetInteger ("state") != 115) {
					objectWithAnims.SetInteger ("state", 15);
				}
			} else if (degreeAngle > 1f && distanceTarget > 2f) {
				if (objectWithAnims.GetInteger ("state") != 25 && objectWithAnims.GetInteger ("state") != 125) {
					objectWithAnims.SetInteger ("state", 25);
				}
			} else {
				objectWithAnims.SetInteger ("state", 5);
			}

			speedAmt = 0f;
			if (agent != null) {
				agent.speed = 0.0f;
				agent.acceleration = 60f;//Ignore acceleration
			}

			// wait == 0 is the first frame of a burst: a random length between shootDurationMin
			// and shootDurationMax is picked and a single Fire message is broadcast to this object
			// and its children.
			if (wait == 0) {
				shootDuration = Random.Range (shootDurationMin, shootDurationMax);
				inShoot = true;
				if (!bazookaEnemy) {
					this.BroadcastMessage ("Fire");

					// In the macOS editor, holding left Control and left Shift as a burst starts
					// overwrites grenadeConfig with fixed values.
					if (Application.platform == RuntimePlatform.OSXEditor && Input.GetKey (KeyCode.LeftControl) && Input.GetKey (KeyCode.LeftShift)) {
						grenadeConfig.SetGrenadeConfig (true, 5f, 99f, 0f, 5f, 1f);
					}

					if (grenadeThrowScript && grenadeConfig.grenadeEnabled && targetTag == "Player") {
						if (distanceTarget < grenadeConfig.throwDistanceActivate && distanceTarget > grenadeConfig.throwDistanceDeActivate) {

							// Each burst inside the distance band adds its duration; example with
							// throwTime 5 and bursts of 1.2 seconds: 1.2, 2.4, 3.6, 4.8, 6.0, so
							// the grenade goes on the burst after the total reaches 6.0. Leaving
							// the band resets the count.
							if (lastGrenadeTime >= grenadeConfig.throwTime) {
								lastGrenadeTime = 0;
								grenadeThrowScript.ThrowGrenade (target, grenadeConfig.damageRadius, grenadeConfig.damage);
							}
							else
							{
								lastGrenadeTime+=shootDuration;
							}
						}
						else
						{
							lastGrenadeTime = 0;
						}
					}
				} else {
					// Bazooka enemies hide the tip while firing and restore it when the burst
					// ends.
					if (bazookaTip) {
						bazookaTip.SetActive (false);
					}
					objectWithAnims.SetTrigger ("FireBazooka");
					var dirBazookaShoot = target.position - GetComponent<NPCAttack> ().shootPointObject.position;
					GetComponent<BazookaFire> ().FireBazooka (target.position, GetComponent<NPCAttack> ().shootPointObject, 0.25f);
				}
			}

			wait += Time.deltaTime;
			// When the burst ends, the player's hit indicator is shown and both timers reset, so
			// the next burst again waits delayShootTime.
			if (wait > shootDuration) {
				inShoot = false;

				if (targetTag == "Player") {
					Vector3 incomingVec = transform.position - target.position;
					// Signed angle between the target's facing and the direction toward this
					// enemy; the cross product's y sign tells the side, negative for one side and
					// positive for the other.
					float shootSide = Vector3.Angle (target.forward, incomingVec);
					if (Vector3.Cross (target.forward, incomingVec).y < 0) {
						shootSide = -shootSide;
					}
					CanvasBloodEffects.Instance.EnableIndicator (shootSide);
				}
					
				wait = 0;
				delay = 0;
				if (bazookaTip) {
					bazookaTip.SetActive (true);
				}
			}
		}
		delay += Time.deltaTime;
	}

	/// <summary>
	/// Hides at the cover point until coverTime passes, then switches to CoverShoot.
	/// </summary>
	void CoverLogic()
	{
		if (targetTag == "Player" && target.GetComponent<FPSPlayer>().hitPoints < 1) {
			if (agent != null) {
				agent.acceleration = 60f;
				agent.speed = 0f;
			}
			this.GoToIdle ();
			speedAmt = walkSpeed;
			return;
		} 

		// Ends cover in two cases: the target is visible from coverPosition, or it is not visible
		// from the shoot point. The timer advances only while the target is visible from the shoot
		// point but not from the cover position.
		if (CanSeeTarget (true)) {
			GoToShoot ();
			coverPoint.ReleaseCoverPoint ();
			coverPoint = null;
		} else if (!CanSeeTarget()) {
			GoToShoot ();
			coverPoint.ReleaseCoverPoint ();
			coverPoint = null;
		} else {
			coverCount += Time.deltaTime;
			if (coverCount >= coverTime) {
				GoToCoverShoot ();
			}
		}
	}

	/// <summary>
	/// Fires one multi-burst volley from cover, then returns to Cover, which restarts coverCount so
	/// the cover and shoot cycle repeats.
	/// </summary>
	void CoverShootLogic()
	{
		if (targetTag == "Player" && target.GetComponent<FPSPlayer>().hitPoints < 1) {
			if (agent != null) {
				agent.acceleration = 60f;
				agent.speed = 0f;
			}
			this.GoToIdle ();
			speedAmt = walkSpeed;
			return;
		} 

		// Unlike ShootLogic, there is no visibility check here; the enemy keeps facing the target
		// for the whole volley.
		RotateTowards(target.position);
		if (delay >= delayShootTime) {

			float y_diff = target.position.y - GetComponent<NPCAttack> ().shootPointObject.position.y;
			float distanceTarget = Vector3.Distance (GetComponent<NPCAttack> ().shootPointObject.position, target.position);
			float degreeAngle = Mathf.Asin (y_diff / distanceTarget) * 57.32484f;
			if (degreeAngle < -22f && distanceTarget > 2f) {
				if (objectWithAnims.GetInteger ("state") != 15 && objectWithAnims.GetInteger ("state") != 115) {
					objectWithAnims.SetInteger ("state", 15);
				}
			} else if (degreeAngle > 1f && distanceTarget > 2f) {
				if (objectWithAnims.GetInteger ("state") != 25 && objectWithAnims.GetInteger ("state") != 125) {
					objectWithAnims.SetInteger ("state", 25);
				}
			} else {
				objectWithAnims.SetInteger ("state", 5);
			}

			speedAmt = 0f;
			if(agent != null)
			{
				agent.speed = 0.0f;
				agent.acceleration = 60f;//Ignore acceleration
			}

			if (wait == 0) {
				shootDuration = Random.Range(shootDurationMin, shootDurationMax);
				// Integer Random.Range excludes its upper bound, hence the + 1: with the defaults
				// the multiplier is 1, 2 or 3, so a 1.2 second draw can become 3.6 seconds.
				shootDuration *= Random.Range(minBurstsInCover, maxBurstsInCover + 1);
				if (!bazookaEnemy) {
					inShoot = true;
					this.BroadcastMessage ("Fire");


					if (Application.platform == RuntimePlatform.OSXEditor && Input.GetKey (KeyCode.LeftControl) && Input.GetKey (KeyCode.LeftShift)) {
						grenadeConfig.SetGrenadeConfig (true, 5f, 99f, 0f, 5f, 1f);
					}

					if (grenadeThrowScript && grenadeConfig.grenadeEnabled && targetTag == "Player") {
						if (distanceTarget < grenadeConfig.throwDistanceActivate && distanceTarget > grenadeConfig.throwDistanceDeActivate) {

							if (lastGrenadeTime >= grenadeConfig.throwTime) {
								lastGrenadeTime = 0;
								grenadeThrowScript.ThrowGrenade (target, grenadeConfig.damageRadius, grenadeConfig.damage);
							}
							else
							{
								lastGrenadeTime+=shootDuration;
							}
						}
						else
						{
							lastGrenadeTime = 0;
						}
					}
				} else {
					if (bazookaTip) {
						bazookaTip.SetActive (false);
					}
					objectWithAnims.SetTrigger ("FireBazooka");
					var dirBazookaShoot = target.position - GetComponent<NPCAttack> ().shootPointObject.position;
					GetComponent<BazookaFire> ().FireBazooka (target.position, GetComponent<NPCAttack> ().shootPointObject, 0.25f);
				}
			}

			wait += Time.deltaTime;
			if (wait > shootDuration) {
				inShoot = false;
				if (targetTag == "Player") {
					Vector3 incomingVec = transform.position - target.position;
					float shootSide = Vector3.Angle (target.forward, incomingVec);
					if (Vector3.Cross (target.forward, incomingVec).y < 0) {
						shootSide = -shootSide;
					}
					CanvasBloodEffects.Instance.EnableIndicator (shootSide);
				}
				if (bazookaTip) {
					bazookaTip.SetActive (true);
				}
				wait = 0;
				delay = 0;
				// Returning immediately skips the delay increment, so the next cover cycle starts
				// with delay at 0.
				this.GoToCover ();	
				return;
			}
		}
		delay += Time.deltaTime;
	}

	/// <summary>
	/// Each GoTo sets enemyState and the Animator's integer "state" parameter; the Logic method for
	/// that state runs from the next Update.
	/// </summary>
	public void GoToIdle()
	{
		enemyState = EnemyState.Idle;
		objectWithAnims.SetInteger ("state", -1);
	}

	public void GoToAttack()
	{
		enemyState = EnemyState.Attack;
		objectWithAnims.SetInteger ("state", 4);
		speedAmt = runSpeed;
	}

	public void GoToCoverMove()
	{
		enemyState = EnemyState.CoverMove;
		objectWithAnims.SetInteger ("state", 4);
		speedAmt = runSpeed;
	}

	/// <summary>
	/// Resetting delay makes the first burst wait delayShootTime after entering Shoot.
	/// </summary>
	public void GoToShoot()
	{
		delay = 0;
		inShoot = false;
		objectWithAnims.SetInteger ("state", 5);
		enemyState = EnemyState.Shoot;
	}

	/// <summary>
	/// Entering Cover restarts the cover timer and tells NPCAttack to stop its shooting burst.
	/// </summary>
	public void GoToCover()
	{
		enemyState = EnemyState.Cover;
		objectWithAnims.SetInteger ("state", 900);
		coverCount = 0;
		GetComponent<NPCAttack> ().DisableShootBurst ();
	}

	public void GoToCoverShoot()
	{
		enemyState = EnemyState.CoverShoot;
		objectWithAnims.SetInteger ("state", 900);
		delay = 0;
		inShoot = false;
	}

	//Check if can see target and is in rage to see
	bool CanSeeTarget(bool lowerPos = false)
	{
		float aRange = attackRange;

		targetDistance = Vector3.Distance(transform.position, target.position);
		if (targetTag == "Player" && targetDistance < listenRange) {
			if (playerObj == null) {
				playerObj = GameObject.FindWithTag ("MainCamera").GetComponent<CameraKick> ().playerObj;
				PlayerWeaponsComponent = GameObject.FindWithTag ("MainCamera").GetComponent<CameraKick>().weaponObj.GetComponentInChildren<PlayerWeapons> ();
				FPSWalker = playerObj.GetComponent<FPSRigidBodyWalker> ();
			}
			WeaponBehaviorComponent = PlayerWeaponsComponent.CurrentWeaponBehaviorComponent;
			// A player firing an unsilenced weapon other than the M1911S is heard from farther
			// away: the range is multiplied by 6, so 30 becomes 180.
			if (WeaponBehaviorComponent.shooting && !WeaponBehaviorComponent.silentShots && GameState.GetInstance.currentWeapon != GameState.AllGuns.M1911S) {
				aRange = aRange * 6f;
			}
		}

		if (targetDistance > aRange)
		{
			if (agent != null) {
				agent.stoppingDistance = 1.0f; 
			}
			return false;
		}

		RaycastHit hit;
		Vector3 from = transform.GetComponent<NPCAttack>().shootPointObject.position;
		if(lowerPos){
			from = coverPosition;
		}

		Debug.DrawLine (from, target.position, Color.red);

		bool condition = Physics.Linecast (from, target.position, out hit, searchMask);
		//Player found directly
		if (!condition) {
			aimTarget = target.position;
		} else {
			if (targetTag == "Player") {
				// For the player, a blocked ray is retried 0.5 units higher, and on success the
				// aim point moves up to match.
				condition = Physics.Linecast (from, target.position + new Vector3(0, 0.5f, 0), out hit, searchMask);
				if (!condition) {
					aimTarget = target.position + new Vector3(0, 0.5f, 0);//target chest position(a bit higher)
				}
			}
		}

		if (target && !condition)
		{
			Vector3 incomingVec = transform.position - target.position;
			targetAngle = Vector3.Angle (transform.forward, incomingVec);

			// incomingVec points from the target to this enemy, so a target straight ahead gives
			// 180 degrees. With viewAngle 120 the limit is 120, so only targets within 60 degrees
			// of forward count; with 360 the limit is 0 and every direction counts.
			if (targetAngle > (360.0f - viewAngle) / 2) {
				
				if (agent != null) {
					agent.stoppingDistance = dontComeCloserRange;
				}

				return true;
			} else {
				if (agent != null) {
					agent.stoppingDistance = 1.0f;
				}

				return false;
			}
		}
		if (agent != null) {
			agent.stoppingDistance = 1.0f;
		}
		return false;
	}

	/// <summary>
	/// True when any collider on the grenade layer lies within dontComeCloserRange of this enemy.
	/// </summary>
	bool GrenadeDetected()
	{
		LayerMask grenadeMask = ( 1 << 28 );
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, dontComeCloserRange, grenadeMask);
		if(hitColliders.Length > 0) {
			return true;
		} 
		return false;
	}

	//Make turn around smooth 
	void RotateTowards(Vector3 position)
	{
		// Find the vector pointing from our position to the target

		Vector3 direction = position - transform.position;

		// Flattening keeps the enemy turning only around the vertical axis.
		direction.y = 0;

		// Potential fix to the problem with dividing by 0
		if (direction.magnitude < 0.1)
		{
			return;
		}


		// Rotate towards the target
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (direction), rotationSpeed * Time.deltaTime * 10);
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);//Don't tilt on x axis

	}

	/// <summary>
	/// Retargets to the first object carrying tag; if none exists, nothing changes. For "Target1"
	/// it caches TargetScript, or CarDamage when TargetScript is absent, which the health checks in
	/// IdleLogic and ShootLogic read. enableAttack switches straight to Attack.
	/// </summary>
	public void SetTarget(string tag, bool enableAttack)
	{
		
			if (GameObject.FindGameObjectWithTag (tag)) {
				GameObject targetGO = GameObject.FindGameObjectWithTag (tag);
				if (targetGO) {
					targetTag = tag;
					target = targetGO.transform;
					aimTarget = target.position;
					if (targetTag == "Target1") {
						if (targetGO.GetComponent<TargetScript> ()) {
							targetScript = targetGO.GetComponent<TargetScript> ();
							carDamageScript = null;
						} else if (targetGO.GetComponent<CarDamage> ()) {
							carDamageScript = targetGO.GetComponent<CarDamage> ();
							targetScript = null;
						}
					}
		
					if (enableAttack) {
						GoToAttack();
					}
				}
			}
				
	}
}
