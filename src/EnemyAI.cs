/*
 * The soldier GameController spawns: EnemyAINew's soldier logic (targeting, ranges, sight, cover, shooting, grenades)
 * with the kinds GameController makes of it. A patrolling one walks the AutoWayPoint chain from firstWayPoint (the
 * nearest waypoint without one) until it notices its target, once over or round and round. A static one never moves,
 * only turns and shoots. A stealthy one notices only inside its viewAngle and in line of sight, and a death near it
 * makes it look around; others it sends to attack. A suicide bomber runs at its target, never shoots, and blows up
 * (its GrenadeScript) when suicideTimer runs out after it noticed the target; the HUD warns the player of it coming
 * and, once near, of its attack. CharacterDamage counts its death.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyAI : EnemyAINew
{
	[System.Serializable]
	public class GrenadeConfig
	{
		public bool grenadeEnabled;
		public float throwTime;
		public float throwDistanceActivate;
		public float throwDistanceDeActivate;
		public float damageRadius;
		public float damage;

		public void SetGrenadeConfig(bool enabled, float time, float activate, float deActivate, float radius, float dmg)
		{
			grenadeEnabled = enabled;
			throwTime = time;
			throwDistanceActivate = activate;
			throwDistanceDeActivate = deActivate;
			damageRadius = radius;
			damage = dmg;
		}
	}

	public string enemyDifficulty;
	public bool isStaticEnemy;
	public bool isStealthMode;
	public bool isSuicideBomber;
	public float suicideTimer = 5f;

	[Header("-Patrol-")]
	public bool doPatrol;
	public bool walkOnPatrol;
	public bool patrolOnce;
	[HideInInspector]
	public AutoWayPoint firstWayPoint;
	AutoWayPoint wayPoint;
	AutoWayPoint lastWayPoint;
	List<AutoWayPoint> visited = new List<AutoWayPoint>();
	float lookTime;
	int warning;

	public new void Start()
	{
		base.Start();
		if (isStaticEnemy || isSuicideBomber) {
			canTakeCover = false;
		}
		if (isSuicideBomber && GetComponent<GrenadeScript>()) {
			GetComponent<GrenadeScript>().isSuicideBomber = true;
		}
		if (doPatrol && firstWayPoint == null) {
			foreach (AutoWayPoint p in FindObjectsOfType<AutoWayPoint>()) {
				if (firstWayPoint == null || Vector3.Distance(transform.position, p.transform.position) < Vector3.Distance(transform.position, firstWayPoint.transform.position)) {
					firstWayPoint = p;
				}
			}
		}
	}

	// Runs after EnemyAINew's Update each frame.
	void LateUpdate()
	{
		if (agent == null || target == null) {
			return;
		}
		if (isStaticEnemy) {
			agent.isStopped = true;
			if (enemyState == EnemyState.Attack) {
				Vector3 direction = target.position - transform.position;
				direction.y = 0;
				if (direction.magnitude > 0.1f) {
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
				}
			}
		}
		if (enemyState == EnemyState.Idle) {
			if (lookTime > 0) {
				lookTime -= Time.deltaTime;
				transform.Rotate(0, 60f * Time.deltaTime, 0);
			} else if (doPatrol && walkOnPatrol && !isStaticEnemy) {
				Patrol();
			}
			return;
		}
		walkOnPatrol = false;
		if (isSuicideBomber) {
			if (enemyState != EnemyState.Attack) {
				GoToAttack();
			}
			Warn(Vector3.Distance(transform.position, target.position) <= shootRange + 1f ? 2 : 1);
			suicideTimer -= Time.deltaTime;
			if (suicideTimer <= 0 && GetComponent<GrenadeScript>()) {
				GetComponent<GrenadeScript>().ExplodeBomber();
			}
		}
	}

	// The HUD's bomber warning: 1 coming (shown a while), 2 attacking (until the bomber is gone).
	void Warn(int level)
	{
		GUIManagerInGame hud = GUIManagerInGame.Instance;
		if (level <= warning || targetTag != "Player" || !hud) {
			return;
		}
		warning = level;
		hud.EnableSuicideWarning(true);
		hud.SetSuicideWarningTypeAttack(level == 2);
		if (level == 1) {
			hud.DisableWarningAfterDelay(3f);
		}
	}

	// Hides EnemyAINew's OnDisable, so does its work too.
	void OnDisable()
	{
		agent = null;
		if (warning > 0 && GUIManagerInGame.Instance) {
			GUIManagerInGame.Instance.EnableSuicideWarning(false);
		}
		warning = 0;
	}

	// Walks to the current waypoint; there, on to the connected one least lately visited (never back where it came
	// from unless it is a dead end; once over, only to unvisited ones, stopping where none are left).
	void Patrol()
	{
		if (wayPoint == null) {
			wayPoint = firstWayPoint;
			if (wayPoint == null) {
				walkOnPatrol = false;
				return;
			}
			objectWithAnims.SetInteger("state", 1);
		}
		Vector3 to = wayPoint.transform.position - transform.position;
		to.y = 0;
		if (to.magnitude < 1.5f) {
			visited.Remove(wayPoint);
			visited.Add(wayPoint);
			AutoWayPoint next = null;
			int age = int.MaxValue;
			foreach (AutoWayPoint p in wayPoint.connected) {
				int i = visited.IndexOf(p);
				if (p != lastWayPoint && i < age && !(patrolOnce && i >= 0)) {
					next = p;
					age = i;
				}
			}
			if (next == null && !patrolOnce) {
				next = lastWayPoint;
			}
			lastWayPoint = wayPoint;
			wayPoint = next;
			if (next == null) {
				walkOnPatrol = false;
				agent.ResetPath();
				GoToIdle();
				return;
			}
		}
		agent.speed = walkSpeed;
		agent.acceleration = 8f;
		agent.stoppingDistance = 0f;
		agent.SetDestination(wayPoint.transform.position);
	}

	// A soldier died within deathRange: a stealthy one stops and turns round looking for the player, others attack.
	public void LookingAround()
	{
		if (!enabled) {
			return;
		}
		if (!isStealthMode) {
			GoToAttack();
			return;
		}
		walkOnPatrol = false;
		if (agent != null) {
			agent.ResetPath();
		}
		lookTime = 6f;
	}
}
