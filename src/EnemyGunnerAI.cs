/*
 * Runs a stationary gunner enemy that turns toward the player, fires hitscan shots and reacts to
 * damage until it dies. Update drives a three-state machine. Idle switches to Attack when the
 * player is alive, within shootRange and visible through CanSeeTarget. Attack turns the body and
 * starts the StartShooting coroutine, one at a time. ApplyDamage lowers hitPoints and, at zero,
 * records kill statistics through DieStats, then schedules Die. Die turns the body into physics
 * objects, alerts nearby EnemyAI units and destroys the parent object.
 */
using System;
using System.Collections;
using Achievements;
using UnityEngine;
using UnityEngine.UI;

public class EnemyGunnerAI : MonoBehaviour
{
	public enum EnemyState
	{
		Idle,
		Attack,
		Dead
	}
    public float shootRange = 30f;
    public float rotationSpeed = 3f;
    public float viewAngle = 360f;
    public Transform target;
    public Transform shootPointObject;
    public Animator animator;
    public GameObject muzzle;
    /// <summary>
    /// Overwritten in Start with plus and minus half of viewAngle, so inspector values do not
    /// survive.
    /// </summary>
    public float upLimit;
    public float downLimit;
    private LayerMask searchMask = 0;
    public float fireRate = 0.65f;
    public float damage = 10f;
    public float force = 20f;
    public float fireSndRandPitch = 0.86f;
    private bool isShooting;
    public AudioClip firesnd;
    public AudioClip dieSound;
    public float hitPoints = 100f;
    public float bodyStayTime = 5f;
    public GameObject healthBar;
    public Image healthBarImage;
    public float maxHealth = 200f;
    public Transform gunnerBody;
    public Transform gunStandBody;
    public Transform gunBody;
    private MonoBehaviour[] scripts;
    /// <summary>
    /// -1 is a sentinel meaning "not hit yet"; ApplyDamage replaces it with Time.time on the first
    /// hit, and the kill time is measured from then.
    /// </summary>
    private float startTime = -1f;
    public int hitHeadShotCount;
    public int hitBodyShotCount;
    public int hitKillPoints;
    public float timeTakenToKillFromFirstHit;
    public float inAccuracyFactor;
    public float inAccuracyFactorRand;
    /// <summary>
    /// Sideways offset applied to the shoot point for one shot; its x range is set by
    /// inAccuracyFactor.
    /// </summary>
    private Vector3 inAccuracy = Vector3.zero;
    public float targetWidth = 1.5f;
    public float accuracy = 100f;
    public float damageX = 15f;
    private Vector3 targetDir;
    private Vector3 rayOrigin;
    /// <summary>
    /// Written in Update just before a shot starts, so StartShooting's damage falloff uses that
    /// frame's distance, not the distance at impact.
    /// </summary>
    private float distanceFromPlayer;
    public EnemyState enemyState;
    private bool alertOthers;

	private bool dead;

	/// <summary>
	/// The player transform is taken from the main camera's CameraKick, so a main camera with that
	/// component must exist when this runs.
	/// </summary>
	private void Start()
	{
		upLimit = viewAngle / 2f;
		downLimit = -viewAngle / 2f;
		scripts = GetComponentsInChildren<MonoBehaviour>();
		target = Camera.main.transform.GetComponent<CameraKick>().playerObj.transform;
		searchMask = 525312;
		enemyState = EnemyState.Idle;
		muzzle.SetActive(false);
	}

	private void Update()
	{
		// Forcing Idle first means the Attack branch below never runs with a null or dead target.
		if (target == null || target.GetComponent<FPSPlayer>().hitPoints < 1f)
		{
			enemyState = EnemyState.Idle;
		}
		switch (enemyState)
		{
		case EnemyState.Idle:
			GetComponent<AudioSource>().Stop();
			if (target != null && Vector3.Distance(transform.position, target.position) < shootRange && CanSeeTarget() && target.GetComponent<FPSPlayer>().hitPoints > 1f)
			{
				animator.SetInteger("state", 10);
				enemyState = EnemyState.Attack;
				muzzle.SetActive(true);
			}
			break;
		case EnemyState.Attack:
        {
		Debug.DrawRay(rayOrigin, targetDir, Color.red);
		if (Vector3.Distance(transform.position, target.position) < shootRange && CanSeeTarget())
		{
			// The vertical angle to the target picks the animator state: more than 22 units of the
			// scaled arcsine below the gun, and farther than 2, selects 20, otherwise 10.
			float heightDiff = target.position.y - shootPointObject.position.y;
			float distance = Vector3.Distance(shootPointObject.position, target.position);
			float angle = Mathf.Asin(heightDiff / distance) * 57.32484f;
			distanceFromPlayer = distance;
			if (angle < -22f && distance > 2f)
			{
				// Values 21 and 11 are left in place, so the animator is not pushed back to 20 or
				// 10 while already in the paired state.
				if (animator.GetInteger("state") != 20 && animator.GetInteger("state") != 21)
				{
					animator.SetInteger("state", 20);
				}
			}
			else if (animator.GetInteger("state") != 10 && animator.GetInteger("state") != 11)
			{
				animator.SetInteger("state", 10);
			}
			Vector3 relativePos = target.position - transform.position;
			// Zeroing y keeps the turn horizontal, so the gunner only yaws toward the player.
			relativePos = new Vector3(relativePos.x, 0f, relativePos.z);
			Quaternion newRotation = Quaternion.LookRotation(relativePos);
			float rotationStep = Mathf.Min(rotationSpeed * Time.deltaTime, 1f);
			float eulerY = newRotation.eulerAngles.y;
			// Maps the yaw into a signed range before clamping. With viewAngle 90, a yaw of 330
			// exceeds 315 and becomes -30, which is kept. A yaw of 200 stays 200 and clamps to 45.
			if (eulerY > 360f - viewAngle / 2f)
			{
				eulerY = -(360f - eulerY);
			}
			eulerY = Mathf.Clamp(eulerY, -viewAngle / 2f, viewAngle / 2f);
			newRotation.eulerAngles = new Vector3(newRotation.eulerAngles.x, eulerY, newRotation.eulerAngles.z);
			transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, rotationStep);
			// isShooting stays true until StartShooting's fireRate wait ends, so only one shot
			// runs at a time.
			if (!isShooting)
			{
				StartCoroutine(StartShooting());
				// alertOthers makes this happen once per gunner, and only in the two
				// tunnel-pathway missions. It calls GoToAttack on EnemyAI units closer than
				// GameController's actionRange.
				if (!alertOthers && (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part1 || GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part2))
				{
					alertOthers = true;
					EnemyAI[] enemies = FindObjectsOfType<EnemyAI>();
					for (int i = 0; i < enemies.Length; i++)
					{
						if (enemies[i] != this && enemies[i].enemyState != EnemyAI.EnemyState.Attack && enemies[i].enemyState != EnemyAI.EnemyState.Attack && GameController.Instance.actionRange > Vector3.Distance(transform.position, enemies[i].transform.position))
						{
							enemies[i].GoToAttack();
						}
					}
				}
			}
		}
		else
		{
			// Losing range or sight resets the animator to 0 and returns to Idle; Idle must see
			// the player again to resume.
			animator.SetInteger("state", 0);
			enemyState = EnemyState.Idle;
			muzzle.SetActive(false);
		}
		break;
        }
		case EnemyState.Dead:
			GetComponent<AudioSource>().Stop();
			muzzle.SetActive(false);
			break;
		}
	}

	private IEnumerator StartShooting()
	{
		isShooting = true;
		LayerMask playerMask = 1576448;
		targetWidth = target.GetComponent<BoxCollider>().size.x;
		float targetHeight = target.GetComponent<BoxCollider>().size.x;
		// With accuracy 100 and width 1.5 this gives 0.75, so shots land within half the width.
		// With accuracy 50 it gives (3 - 1.5)/2 + 0.75 = 1.5, double the spread.
		inAccuracyFactor = (targetWidth / (accuracy / 100f) - targetWidth) / 2f + targetWidth / 2f;
		inAccuracyFactorRand = UnityEngine.Random.Range(-inAccuracyFactor, inAccuracyFactor);
		inAccuracy = new Vector3(inAccuracyFactorRand, 0f, 0f);
		Vector3 targetPos = target.position;
		// The direction is measured from the centred shoot point before the offset is added. The
		// ray therefore starts beside the true line and runs parallel to it, missing by up to
		// inAccuracyFactor.
		shootPointObject.localPosition = new Vector3(0f, shootPointObject.localPosition.y, 0f);
		targetDir = targetPos - shootPointObject.position;
		shootPointObject.localPosition = new Vector3(0f, shootPointObject.localPosition.y, 0f) + inAccuracy;
		rayOrigin = new Vector3(shootPointObject.position.x, shootPointObject.position.y, shootPointObject.position.z);
		RaycastHit hitInfo;
		if (Physics.Raycast(rayOrigin, targetDir, out hitInfo, shootRange, playerMask.value))
		{
			if (hitInfo.rigidbody)
			{
				// targetDir is not normalized, so the push grows with distance. With
				// fixedDeltaTime 0.02 the divisor is 2.
				hitInfo.rigidbody.AddForceAtPosition(force * targetDir / (Time.fixedDeltaTime * 100f), hitInfo.point);
			}
			// Close shots hit harder. At distance 15 of range 30 with damageX 15, the factor is
			// 0.5 * 0.15 = 0.075, so 10 damage becomes 10.75. At distance 0 it becomes 11.5.
			float factor = (1f - distanceFromPlayer / shootRange) * (damageX / 100f);
			float finalDamage = damage * (1f + factor);
			// The layer of the hit collider chooses which damage receiver, if any, is called.
			// Layers not listed take only the physics push.
			switch (hitInfo.collider.gameObject.layer)
			{
			case 10:
				// A C4-tagged hit under a BombScript parent activates the bomb with its timer set
				// to -1.
				if (hitInfo.collider.tag == "C4" && hitInfo.collider.transform.parent.GetComponent<BombScript>() != null)
				{
					hitInfo.collider.transform.parent.GetComponent<BombScript>().activated = true;
					hitInfo.collider.transform.parent.GetComponent<BombScript>().timerValue = -1f;
				}
				break;
			case 13:
				if (hitInfo.collider.gameObject.GetComponent<CharacterDamage>())
				{
					hitInfo.collider.gameObject.GetComponent<CharacterDamage>().ApplyDamage(finalDamage, Vector3.zero, transform.position, false);
				}
				break;
			case 9:
				if (hitInfo.collider.gameObject.GetComponent<AppleFall>())
				{
					hitInfo.collider.gameObject.GetComponent<AppleFall>().ApplyDamage(finalDamage);
				}
				break;
			case 19:
				if (hitInfo.collider.gameObject.GetComponent<BreakableObject>())
				{
					hitInfo.collider.gameObject.GetComponent<BreakableObject>().ApplyDamage(finalDamage);
				}
				else if (hitInfo.collider.gameObject.GetComponent<ExplosiveObject>())
				{
					hitInfo.collider.gameObject.GetComponent<ExplosiveObject>().ApplyDamage(finalDamage);
				}
				else if (hitInfo.collider.gameObject.GetComponent<MineExplosion>())
				{
					hitInfo.collider.gameObject.GetComponent<MineExplosion>().ApplyDamage(finalDamage);
				}
				break;
			case 11:
				if (hitInfo.collider.gameObject.GetComponent<FPSPlayer>())
				{
					hitInfo.collider.gameObject.GetComponent<FPSPlayer>().ApplyDamage(finalDamage, false);
				}
				if (hitInfo.collider.gameObject.GetComponent<LeanColliderDamage>())
				{
					hitInfo.collider.gameObject.GetComponent<LeanColliderDamage>().ApplyDamage(finalDamage);
				}
				break;
			case 20:
				if (hitInfo.collider.gameObject.GetComponent<FPSPlayer>())
				{
					hitInfo.collider.gameObject.GetComponent<FPSPlayer>().ApplyDamage(finalDamage, false);
				}
				if (hitInfo.collider.gameObject.GetComponent<LeanColliderDamage>())
				{
					hitInfo.collider.gameObject.GetComponent<LeanColliderDamage>().ApplyDamage(finalDamage);
				}
				break;
			}
		}
		// The fire sound plays only when the soundfx preference is 1, and it is not restarted if
		// it is still playing.
		GetComponent<AudioSource>().clip = firesnd;
		if (PlayerPrefs.GetInt("soundfx") == 1 && !GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Play();
		}
		// The tracer is visual only. It aims at the stored target position from the offset shoot
		// point, regardless of whether the raycast hit.
		Vector3 bulletDir = targetPos - shootPointObject.transform.position;
		GameObject bullet = BulletTrailManager.Instance.GetBulletFromPool();
		if (bullet != null)
		{
			bullet.SetActive(true);
			bullet.transform.position = shootPointObject.transform.position;
			bullet.transform.rotation = Quaternion.identity;
			bullet.transform.LookAt(targetPos);
			// A negative trail time is flipped positive before being replaced by the
			// frame-rate-based value below.
			if (bullet.GetComponent<TrailRenderer>().time < 0f)
			{
				bullet.GetComponent<TrailRenderer>().time = -bullet.GetComponent<TrailRenderer>().time;
			}
			// Below 40 fps the trail lasts one frame, for example 1/20 = 0.05 s at 20 fps.
			// Otherwise it is a fixed 0.025 s.
			if (HUDFPS.Instance.fps < 40f)
			{
				bullet.GetComponent<TrailRenderer>().time = 1f / HUDFPS.Instance.fps;
			}
			else
			{
				bullet.GetComponent<TrailRenderer>().time = 0.025f;
			}
			bullet.GetComponent<Rigidbody>().isKinematic = false;
			// The speed multiplier scales with frame rate: fps 24 gives 3, and anything above 40
			// is capped at 5 (exactly 40 also gives 5).
			float bulletMult = HUDFPS.Instance.fps / 8f;
			if (HUDFPS.Instance.fps > 40f)
			{
				bulletMult = 5f;
			}
			bullet.GetComponent<Rigidbody>().velocity = (bulletDir + new Vector3(UnityEngine.Random.Range(-0.25f, 0.25f), UnityEngine.Random.Range(0.7f, 0.8f), 0f)) * bulletMult;
			// The bullet is handed back to the pool with a 1.5 s delay, so the pool can reuse it
			// after the trail has shown.
			BulletTrailManager.Instance.ReturnBulletToPool(bullet, 1.5f);
		}
		yield return new WaitForSeconds(fireRate);
		isShooting = false;
		// The signed angle between the player's facing and the direction to this gunner is sent to
		// the blood indicator after every shot, hit or miss. A negative cross-product y flips it
		// to the other side.
		Vector3 toEnemy = transform.position - target.position;
		float hitSide = Vector3.Angle(target.forward, toEnemy);
		Vector3 cross = Vector3.Cross(target.forward, toEnemy);
		if (cross.y < 0f)
		{
			hitSide = -hitSide;
		}
		CanvasBloodEffects.Instance.EnableIndicator(hitSide);
	}

	private bool CanSeeTarget()
	{
		// The line is visible when the linecast through searchMask finds nothing. The facing test
		// then passes when the angle exceeds (360 - viewAngle)/2, which is 0 for the default 360,
		// so any angle above 0 passes.
		if (!Physics.Linecast(shootPointObject.position, target.position, out var hitInfo, searchMask))
		{
			Vector3 from = transform.position - target.position;
			float angle = Vector3.Angle(transform.forward, from);
			if (angle > (360f - viewAngle) / 2f)
			{
				return true;
			}
			return false;
		}
		return false;
	}

	private bool PlayerInLineOfFire()
	{
		Vector3 from = transform.position - target.position;
		float angle = Vector3.Angle(transform.forward, from);
		// Uses the same signed-angle mapping as the yaw clamp in Update, then checks that the
		// result lies within half of viewAngle on either side.
		if (angle > 360f - viewAngle / 2f)
		{
			angle = -(360f - angle);
		}
		if (angle > -viewAngle / 2f && angle < viewAngle / 2f)
		{
			return true;
		}
		return false;
	}

	public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos, bool isHeadShot)
	{
		// The health bar is shown even for hits that arrive after death, before the guard below
		// returns.
		healthBar.SetActive(true);
		if (hitPoints <= 0f || dead)
		{
			return;
		}
		if (hitPoints - damage > 0f)
		{
			hitPoints -= damage;
		}
		else
		{
			hitPoints = 0f;
		}
		// Defaults start hitPoints at 100 of maxHealth 200, which is a ratio of 0.5, so the bar is
		// red from the first hit. It turns yellow only above half.
		healthBarImage.fillAmount = hitPoints / maxHealth;
		if (hitPoints / maxHealth > 0.5f)
		{
			healthBarImage.color = Color.yellow;
		}
		else
		{
			healthBarImage.color = Color.red;
		}
		// Knife hits always count as body shots. DieStats later compares the two counters.
		if (isHeadShot && GameState.GetInstance.currentWeapon != GameState.AllGuns.Knife)
		{
			hitHeadShotCount++;
		}
		else
		{
			hitBodyShotCount++;
		}
		if (startTime == -1f)
		{
			startTime = Time.time;
		}
		if (hitPoints <= 0f)
		{
			timeTakenToKillFromFirstHit = Time.time - startTime;
		}
		if (hitPoints <= 0f)
		{
			// The dead flag lets the kill path run once. Die runs 0.25 s later through Invoke.
			if (dead)
			{
				return;
			}
			dead = true;
			DieStats();
			Invoke("Die", 0.25f);
			if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Gunners)
			{
				ObjectivesManager.Instance.gunnersDied++;
				string localizedString = GameState.GetInstance.GetLocalizedString("Dead Gunners", I2.Loc.LocalizationManager.CurrentLanguage);
				ObjectivesManager.Instance.ShowNotificiationAlert(localizedString + " " + ObjectivesManager.Instance.gunnersDied + "/" + ObjectivesManager.Instance.gunners, 0f);
				// Completes objective 0 once the mission's count of dead gunners reaches the
				// configured total.
				if (ObjectivesManager.Instance.gunnersDied == ObjectivesManager.Instance.gunners)
				{
					if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Gunners)
					{
						ObjectivesManager.Instance.ObjectiveCompleted(0);
					}
					else
					{
						ObjectivesManager.Instance.ObjectiveCompleted(1);
					}
				}
			}
		}
	}

	public void DieStats()
	{
		GameStatisticsManager.Instance.killsCurrentLevel++;
		AchievementsManager.GetInstance.UpdateTotalKills();
		AchievementsManager.GetInstance.UpdateWeaponKills();
		// Mostly headshot kills earn 50 points. Otherwise a kill within 5 s of the first hit earns
		// 25, and slower kills earn none.
		if (hitHeadShotCount > hitBodyShotCount)
		{
			GameStatisticsManager.Instance.headKillsCurrentLevel++;
			AchievementsManager.GetInstance.UpdateHeadKills();
			GameStatisticsManager.Instance.GiveKillPoints(50, true);
		}
		else if (timeTakenToKillFromFirstHit < 5f)
		{
			GameStatisticsManager.Instance.GiveKillPoints(25, false);
		}
		GameStatisticsManager.Instance.UpdateCurrentLevelAccuracy();
		// The longest-shot record uses the distance between this gunner and the player at the
		// moment of death.
		float shotDistance = Vector3.Distance(transform.position, target.position);
		if (shotDistance > GameStatisticsManager.Instance.longestShotDistanceCurrentLevel)
		{
			GameStatisticsManager.Instance.longestShotDistanceCurrentLevel = shotDistance;
			AchievementsManager.GetInstance.UpdateLongestDistanceShot(shotDistance);
		}
	}

	public void Die()
	{
		if (dieSound && PlayerPrefs.GetInt("soundfx") == 1)
		{
			AudioSource.PlayClipAtPoint(dieSound, transform.position);
		}
		// EnemyAI units within their own deathRange that are not attacking are sent to
		// LookingAround.
		EnemyAI[] enemies = FindObjectsOfType<EnemyAI>();
		for (int i = 0; i < enemies.Length; i++)
		{
			if (enemies[i] != this && enemies[i].enemyState != EnemyAI.EnemyState.Attack && enemies[i].deathRange > Vector3.Distance(transform.position, enemies[i].transform.position))
			{
				enemies[i].LookingAround();
			}
		}
		GUI_Controller.KilledAnimals++;
		GUIManagerInGame.KilledAnimals++;
		GameController.waveIndexCounter++;
		// Disabling the animator and clearing isKinematic on every child rigidbody lets the body
		// fall under physics.
		animator.enabled = false;
		Rigidbody[] componentsInChildren = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rigidbody in componentsInChildren)
		{
			rigidbody.isKinematic = false;
		}
		// Uses the script list cached in Start. Scripts on objects tagged EnemyGunner are skipped.
		// Others either start fading, when their object has a SkinnedMeshRenderer below it, or are
		// disabled.
		foreach (MonoBehaviour script in scripts)
		{
			if (script.gameObject.tag != "EnemyGunner")
			{
				if (script.gameObject.GetComponentInChildren<SkinnedMeshRenderer>())
				{
					((FadeOut)script).EnableFading();
				}
				else
				{
					script.enabled = false;
				}
			}
		}
		// The body, gun and stand are detached first so they outlive the parent object destroyed
		// below.
		gunnerBody.parent = GameObject.FindWithTag("DeadBodies").transform;
		gunBody.parent = null;
		gunStandBody.parent = null;
		muzzle.SetActive(false);
		enemyState = EnemyState.Dead;
		Destroy(transform.parent.gameObject);
	}
}
