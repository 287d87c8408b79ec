/*
 * Drives a stationary sniper enemy that watches the player, turns toward them, fires, takes damage
 * and becomes a ragdoll when killed. Update runs a three-state machine. Idle switches to Attack
 * when the player is alive, within shootRange and CanSeeTarget passes. Attack keeps turning toward
 * the player and starts the StartShooting coroutine whenever no shot is in progress. Each shot
 * casts a sideways-offset ray, damages what it hits, plays a sound, launches a pooled tracer and
 * shows the player a hit-direction indicator. ApplyDamage tracks health and hit statistics; on the
 * killing hit it calls DieStats at once and Die a quarter second later.
 */
using UnityEngine;
using System.Collections;

public class EnemySniperAI : MonoBehaviour {
    public Transform target;
    public Transform shootPointObject;
    public Animator animator;
    public GameObject muzzle;
    /// <summary>
    /// Start sets upLimit and downLimit to half of viewAngle on either side; with the default 360
    /// they become 180 and -180.
    /// </summary>
    public float upLimit;
    public float downLimit;
    public float shootRange = 30f;
    public float rotationSpeed = 3f;
    /// <summary>
    /// Full horizontal arc in degrees used by the yaw clamp in Update and by CanSeeTarget; 360
    /// leaves the clamp with no effect and lowers the CanSeeTarget threshold to zero degrees.
    /// </summary>
    public float viewAngle = 360f;
    /// <summary>
    /// Stops Update from starting a second StartShooting coroutine while one is still waiting or
    /// flashing the muzzle.
    /// </summary>
    public bool isShooting;
    /// <summary>
    /// Replaced in Start and used only as the blocking-layer mask for the Linecast in CanSeeTarget.
    /// </summary>
    private LayerMask searchMask = 0;
    public float fireRate = 0.65f;
    public float damage = 10f;
    public float force = 20f;
    public AudioClip firesnd;
    public float fireSndRandPitch = 0.86f;
    public float hitPoints = 100f;
    public AudioClip dieSound;
    public float bodyStayTime = 5f;
    public GameObject healthBar;
    public UnityEngine.UI.Image healthBarImage;
    public float maxHealth = 200f;
    public Transform gunnerBody;
    public Transform gunStandBody;
    public Transform gunBody;
    private MonoBehaviour[] scripts;
    public int hitHeadShotCount;
    public int hitBodyShotCount;
    public int hitKillPoints;
    /// <summary>
    /// -1 means no hit has landed yet; the first ApplyDamage call replaces it with Time.time.
    /// </summary>
    private float startTime = -1f;
    public float timeTakenToKillFromFirstHit;
    //In accuracy
    private Vector3 inAccuracy = Vector3.zero;
    public float targetWidth= 1.5f;
    public float accuracy= 100;
    public float inAccuracyFactor;
    public float inAccuracyFactorRand;

    public float damageX = 15f;
    private Vector3 targetDir;
    private Vector3 rayOrigin;
    public string debugStr= string.Empty;
    /// <summary>
    /// Distance from the shoot point to the player, written on each Attack frame and read by
    /// StartShooting to scale damage.
    /// </summary>
    private float distanceFromPlayer;
    private bool dead;


    public enum EnemyState {
        Idle, Attack, Dead
    }
    public EnemyState enemyState;
    // Use this for initialization
    void Start () {
        upLimit = viewAngle / 2;
        downLimit = -viewAngle / 2;
        scripts = GetComponentsInChildren<MonoBehaviour>();
        // The target is the player object referenced by the CameraKick component on the main
        // camera, so both must exist when Start runs.
        target = Camera.main.GetComponent<CameraKick>().playerObj.transform;
        searchMask = 525312;
        enemyState = EnemyState.Idle;
        muzzle.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        // A missing or dead player forces Idle before the switch, so the Attack branch does not
        // run that frame.
        if (target == null || target.GetComponent<FPSPlayer>().hitPoints < 1)
        {
            enemyState = EnemyState.Idle;   
        }
        switch (enemyState)
        {
            case EnemyState.Idle:
                if (target != null && Vector3.Distance(transform.position, target.position) < shootRange && CanSeeTarget() && target.GetComponent<FPSPlayer>().hitPoints > 1)
                {
                    animator.SetInteger("state", 10);
                    enemyState = EnemyState.Attack;
                }
                break;
            case EnemyState.Attack:
                Debug.DrawRay(rayOrigin, targetDir, Color.red);
                if (Vector3.Distance(transform.position, target.position) < shootRange && CanSeeTarget())
                {
                    // side and hyp form a right triangle from the shoot point to the player, and
                    // the arcsine gives the elevation, negative when the player is below.
                    // Mathf.Asin returns radians, and the multiplier scales the result for the -22
                    // test.
                    float side = target.position.y - shootPointObject.position.y;
                    float hyp = Vector3.Distance(shootPointObject.position, target.position);
                    float angle = Mathf.Asin(side / hyp) * 57.32484f;
                    distanceFromPlayer = hyp;
                    // Aiming-state changes are skipped while a one-shot firing animation plays, so
                    // the shot animation is not cut off.
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("OneShotNormal") && !animator.GetCurrentAnimatorStateInfo(0).IsName("OneShotDown"))
                    {
                        // A player more than 22 below the horizontal and over 2 units away selects
                        // the downward aiming state 20; otherwise the level state 10 is used. The
                        // checks leave the animator alone when it is already in 21 or 11.
                        if (angle < -22 && hyp > 2)
                        {
                            if (animator.GetInteger("state") != 20 && animator.GetInteger("state") != 21)
                            {
                                animator.SetInteger("state", 20);
                            }
                        }
                        else
                        {
                            if (animator.GetInteger("state") != 10 && animator.GetInteger("state") != 11)
                            {
                                animator.SetInteger("state", 10);
                            }
                        }
                    }
                    Vector3 relativePos = target.position - transform.position;
                    // Zeroing y keeps the turn around the vertical axis only.
                    relativePos = new Vector3(relativePos.x, 0, relativePos.z);
                    Quaternion newRotation = Quaternion.LookRotation(relativePos);
                    // The step is capped at 1 so a long frame cannot overshoot the Lerp; at 3 per
                    // second and a 0.016 s frame it covers about 0.048 of the remaining turn.
                    float rotationStep = Mathf.Min(rotationSpeed * Time.deltaTime, 1);
                    float eulerY = newRotation.eulerAngles.y;
                    // Yaw is remapped into a signed range before clamping. With viewAngle 180, a
                    // yaw of 300 exceeds 270 and becomes -60, inside -90..90; a yaw of 200 stays
                    // 200 and is clamped to 90.
                    if (eulerY > 360 - viewAngle / 2)
                        eulerY = -(360 - eulerY);
                    eulerY = Mathf.Clamp(eulerY, -viewAngle / 2, viewAngle / 2);
                    newRotation.eulerAngles = new Vector3(newRotation.eulerAngles.x, eulerY, newRotation.eulerAngles.z);
                    transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, rotationStep);
                    if (!isShooting)
                    {
                        StartCoroutine(StartShooting());
                    }
                }
                else
                {
                    // Losing range or sight returns to Idle and hides the muzzle; a shot coroutine
                    // already running still finishes.
                    enemyState = EnemyState.Idle;
                    muzzle.SetActive(false);
                }
                break;
            case EnemyState.Dead:
                muzzle.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// One shot cycle, run as a coroutine and bracketed by isShooting.
    /// </summary>
    private IEnumerator StartShooting()
    {
        isShooting = true;
        // Waits a random delay around fireRate; with 0.65 this falls between 0.325 and 0.975
        // seconds.
        float randFireRate = fireRate + Random.Range(-fireRate / 2, fireRate / 2);
        yield return new WaitForSeconds(randFireRate);
        animator.SetTrigger("shoot");
        // The ray only hits colliders on layers 9, 10, 11, 19 and 20.
        LayerMask playerMask = ((1 << 9) | (1 << 10) | (1 << 11) | (1 << 19) | (1 << 20));

        targetWidth = target.GetComponent<BoxCollider>().size.x;
        float targetHeight = target.GetComponent<BoxCollider>().size.x;

        // Spread half-width grows as accuracy drops. With targetWidth 1.5 it is 0.75 at accuracy
        // 100 and (3 - 1.5) / 2 + 0.75 = 1.5 at accuracy 50.
        inAccuracyFactor = ((targetWidth / (accuracy / 100f)) - targetWidth) / 2 + targetWidth / 2;
        inAccuracyFactorRand = Random.Range(-inAccuracyFactor, inAccuracyFactor);
        inAccuracy = new Vector3(inAccuracyFactorRand, 0, 0);

        Vector3 targetPos= target.position;
        // The direction is taken with the shoot point centred on its local x and z, and the point
        // is then shifted sideways. The ray therefore runs parallel to the aimed line instead of
        // converging on the player.
        shootPointObject.localPosition = new Vector3(0, shootPointObject.localPosition.y, 0);
        targetDir = targetPos - shootPointObject.position;
        shootPointObject.localPosition = new Vector3(0, shootPointObject.localPosition.y, 0) + inAccuracy;
        rayOrigin = new Vector3(shootPointObject.position.x, shootPointObject.position.y, shootPointObject.position.z);
        RaycastHit hit;
        if (Physics.Raycast(rayOrigin, targetDir, out hit, shootRange, playerMask.value))
        {
            if (hit.rigidbody)
            {
                // Force is divided by fixedDeltaTime * 100, which is 2 at Unity's default 0.02
                // physics step.
                hit.rigidbody.AddForceAtPosition(force * targetDir / (Time.fixedDeltaTime * 100), hit.point);
            }
            // Close shots hit harder. With damage 10 and damageX 15, a player at distance 0 takes
            // 10 * 1.15 = 11.5, at half of shootRange 10.75, and at shootRange 10. The distance
            // comes from the latest Update, not from this ray.
            float factor = (1 - distanceFromPlayer / shootRange) * (damageX / 100);
            float finalDamage = damage * (1 + factor);
            switch (hit.collider.gameObject.layer)
            {
                case 10:
                    // A C4-tagged collider on layer 10 arms the parent BombScript with timerValue
                    // -1.
                    if (hit.collider.tag == "C4" && hit.collider.transform.parent.GetComponent<BombScript>())
                    {
                        hit.collider.transform.parent.GetComponent<BombScript>().activated = true;
                        hit.collider.transform.parent.GetComponent<BombScript>().timerValue = -1;
                    }
                    break;
                case 13:
                    if (hit.collider.gameObject.GetComponent<CharacterDamage>())
                    {
                        hit.collider.gameObject.GetComponent<CharacterDamage>().ApplyDamage(finalDamage, Vector3.zero, transform.position, false);
                    }
                    break;
                case 9:
                    if (hit.collider.gameObject.GetComponent<AppleFall>())
                    {
                        hit.collider.gameObject.GetComponent<AppleFall>().ApplyDamage(finalDamage);
                    }
                    break;
                case 19:
                    if (hit.collider.gameObject.GetComponent<BreakableObject>())
                    {
                        hit.collider.gameObject.GetComponent<BreakableObject>().ApplyDamage(finalDamage);
                    }
                    else if (hit.collider.gameObject.GetComponent<ExplosiveObject>())
                    {
                        hit.collider.gameObject.GetComponent<ExplosiveObject>().ApplyDamage(finalDamage);
                    }
                    else if (hit.collider.gameObject.GetComponent<MineExplosion>())
                    {
                        hit.collider.gameObject.GetComponent<MineExplosion>().ApplyDamage(finalDamage);
                    }
                    break;
                // Layers 11 and 20 pass the same damage to both FPSPlayer and LeanColliderDamage
                // when each is present on the hit object.
                case 11:
                    if (hit.collider.gameObject.GetComponent<FPSPlayer>())
                    {
                        hit.collider.gameObject.GetComponent<FPSPlayer>().ApplyDamage(finalDamage, false);
                    }
                    if (hit. collider.gameObject.GetComponent<LeanColliderDamage>())
                    {
                        hit.collider.gameObject.GetComponent<LeanColliderDamage>().ApplyDamage(finalDamage);
                    }
                    break;
                case 20:
                    if (hit.collider.gameObject.GetComponent<FPSPlayer>())
                    {
                        hit.collider.gameObject.GetComponent<FPSPlayer>().ApplyDamage(finalDamage, false);
                    }
                    if (hit.collider.gameObject.GetComponent<LeanColliderDamage>())
                    {
                        hit.collider.gameObject.GetComponent<LeanColliderDamage>().ApplyDamage(finalDamage);
                    }
                    break;
            }
        }
        GetComponent<AudioSource>().clip = firesnd;
        // Pitch is random between fireSndRandPitch and 1. PlayOneShot multiplies its scale by the
        // source volume, so dividing by volume gives a net 0.9.
        GetComponent<AudioSource>().pitch = Random.Range(fireSndRandPitch, 1);
        if (PlayerPrefs.GetInt("soundfx") == 1)
        {
            GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip, 0.9f / GetComponent<AudioSource>().volume);
        }
        // The tracer starts from the still-offset shoot point and heads to the player position
        // captured before the ray; it plays no part in the damage above.
        Vector3 bulletDir = targetPos - shootPointObject.transform.position;
        GameObject bullet = BulletTrailManager.Instance.GetBulletFromPool();
        if (bullet)
        {
            bullet.SetActive(true);
            bullet.transform.position = shootPointObject.transform.position;
            bullet.transform.rotation = Quaternion.identity;
            bullet.transform.LookAt(targetPos);
            if (bullet.GetComponent<TrailRenderer>().time < 0)
            {
                bullet.GetComponent<TrailRenderer>().time = -bullet.GetComponent<TrailRenderer>().time;
            }
            // Below 40 fps the trail lasts one frame, for example 1/20 = 0.05 s at 20 fps;
            // otherwise it lasts 0.025 s.
            if (HUDFPS.Instance.fps < 40)
            {
                bullet.GetComponent<TrailRenderer>().time = 1 / HUDFPS.Instance.fps;
            }
            else
            {
                bullet.GetComponent<TrailRenderer>().time = 0.025f;
            }
            bullet.GetComponent<Rigidbody>().isKinematic = false;
            // Speed scales with frame rate, so 24 fps gives 3, and it is fixed at 5 above 40 fps.
            // The random vector adds slight sideways spread and an upward lift of 0.7 to 0.8
            // before scaling.
            float bulletMult = HUDFPS.Instance.fps / 8f;
            if (HUDFPS.Instance.fps > 40)
            {
                bulletMult = 5;
            }
            bullet.GetComponent<Rigidbody>().velocity = (bulletDir + new Vector3(Random.Range(-0.25f, 0.25f), Random.Range(0.7f, 0.8f), 0)) * bulletMult;
            // The pooled bullet is handed back to the manager with a 1.5 second delay.
            BulletTrailManager.Instance.ReturnBulletToPool(bullet, 1.5f);
        }
        // Re-centres the shoot point so Update's elevation angle and the CanSeeTarget linecast
        // start from the unshifted position.
        shootPointObject.localPosition = new Vector3(0, shootPointObject.localPosition.y, 0);
        muzzle.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        muzzle.SetActive(false);
        // Clearing the flag after the 0.1 s muzzle flash lets Update start the next shot.
        isShooting = false;

        // The signed angle between the player's forward and the direction to the sniper is negated
        // when the cross product points down. It tells the blood-effects indicator which side the
        // shot came from and is shown after every shot, hit or miss.
        Vector3 tDir = transform.position - target.position;
        float tAngle = Vector3.Angle(target.forward, tDir);
        Vector3 cross = Vector3.Cross(target.forward, tDir);
        if (cross.y < 0)
            tAngle = -tAngle;
        CanvasBloodEffects.Instance.EnableIndicator(tAngle);
    }

    /// <summary>
    /// True when nothing on searchMask blocks the line from the shoot point to the player and the
    /// angle between forward and the player-to-sniper vector exceeds (360 - viewAngle) / 2. With
    /// viewAngle 180 the vector must be more than 90 from forward, which means the player is in the
    /// front half.
    /// </summary>
    bool CanSeeTarget()
    {
        RaycastHit hit;
        if (!Physics.Linecast(shootPointObject.position, target.position, out hit, searchMask))
        {
            Vector3 direction = transform.position - target.position;
            float angle = Vector3.Angle(transform.forward, direction);

            if (angle > (360 - viewAngle) / 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the unsigned angle between forward and the player-to-sniper vector lies strictly
    /// inside ±viewAngle/2. Vector3.Angle yields 0 to 180, so with viewAngle 360 only an angle of
    /// exactly 180 fails.
    /// </summary>
    bool PlayerInLineOfFire()
    {
        Vector3 toPlayer = transform.position - target.position;
        float direYAngle = Vector3.Angle(transform.forward, toPlayer);

        if (direYAngle > 360 - viewAngle / 2)
            direYAngle = -(360 - direYAngle);

        if (direYAngle > -viewAngle / 2 && direYAngle < viewAngle / 2)
        {
            return true;
        }

        return false;
    }


    public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos, bool isHeadShot)
    {
        // The health bar is shown on every hit, even after death, before the early return.
        healthBar.SetActive(true);
        if (hitPoints <= 0 || dead)
        {
            return;   
        }
        // Health is floored at 0 instead of going negative.
        if (hitPoints - damage > 0)
        {
            hitPoints -= damage;
        }
        else
        {
            hitPoints = 0;
        }
        // Fill is health over maxHealth; with the defaults of 100 and 200 the bar starts half full
        // and red, because 0.5 is not above 0.5.
        healthBarImage.fillAmount = hitPoints / maxHealth;
        if (hitPoints/maxHealth > 0.5f)
        {
            healthBarImage.color = Color.yellow;
        }
        else
        {
            healthBarImage.color = Color.red;
        }

        // Knife hits count as body shots even when flagged as headshots.
        if(isHeadShot && GameState.GetInstance.currentWeapon != GameState.AllGuns.Knife)
        {
            hitHeadShotCount += 1;
        }
        else
        {
            hitBodyShotCount += 1;
        }
        if (startTime == -1)
        {
            startTime = Time.time;
        }
        // Kill time is measured from the first hit, so a one-hit kill records 0.
        if (hitPoints <= 0)
        {
            timeTakenToKillFromFirstHit = Time.time - startTime;
        }

        if (hitPoints <= 0)
        {
            // The dead flag stops a second kill from running; Die is called 0.25 s later through
            // Invoke by name.
            if (dead)
                return;
            dead = true;
            DieStats();
            Invoke("Die", 0.25f);
            // On the snipers mission each kill raises the shared counter and shows a localized
            // progress notice such as 3/5. Objective 0 completes when the count reaches the total.
            if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemySnipers)
            {
                ObjectivesManager.Instance.snipersDied += 1;
                string locString = GameState.GetInstance.GetLocalizedString("Snipers Killed", I2.Loc.LocalizationManager.CurrentLanguage);
                ObjectivesManager.Instance.ShowNotificiationAlert(locString+" "+ObjectivesManager.Instance.snipersDied + "/" + ObjectivesManager.Instance.snipers, 0f);
                if (ObjectivesManager.Instance.snipersDied == ObjectivesManager.Instance.snipers && GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemySnipers)
                {
                    ObjectivesManager.Instance.ObjectiveCompleted(0);
                }
            }
        }
    }
    /// <summary>
    /// Updates the kill statistics for the level and for achievements. At most one bonus is given:
    /// 50 points when headshots outnumber body shots, otherwise 25 if the kill took under 5 seconds
    /// from the first hit. The longest-shot distance is measured from the sniper to the player at
    /// death.
    /// </summary>
    public void DieStats()
    {
        GameStatisticsManager.Instance.killsCurrentLevel += 1;
        Achievements.AchievementsManager.GetInstance.UpdateTotalKills();
        Achievements.AchievementsManager.GetInstance.UpdateWeaponKills();
        if (hitHeadShotCount > hitBodyShotCount)
        {
            GameStatisticsManager.Instance.headKillsCurrentLevel++;
            Achievements.AchievementsManager.GetInstance.UpdateHeadKills();
            GameStatisticsManager.Instance.GiveKillPoints(50, true);
        }else if(timeTakenToKillFromFirstHit < 5)
        {
            GameStatisticsManager.Instance.GiveKillPoints(25, false);
        }
        GameStatisticsManager.Instance.UpdateCurrentLevelAccuracy();

        float shotDistance = Vector3.Distance(transform.position, target.position);
        if (shotDistance > GameStatisticsManager.Instance.longestShotDistanceCurrentLevel)
        {
            GameStatisticsManager.Instance.longestShotDistanceCurrentLevel = shotDistance;
        }

    }
    public void Die()
    {
        if (dieSound && PlayerPrefs.GetInt("soundfx") == 1)
        {
            AudioSource.PlayClipAtPoint(dieSound, transform.position);
        }
        // Nearby EnemyAI instances that are not already attacking and are within their own
        // deathRange of this body are told to look around.
        var enemies = FindObjectsOfType<EnemyAI>();

        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] != this  && enemies[i].enemyState != EnemyAI.EnemyState.Attack && (enemies[i].deathRange > Vector3.Distance(transform.position, enemies[i].transform.position)))
            {
                enemies[i].LookingAround();
            }

        }
        GUI_Controller.KilledAnimals += 1;
        GUIManagerInGame.KilledAnimals += 1;
        GameController.waveIndexCounter++;
        // Disabling the animator and making every child rigidbody non-kinematic turns the body
        // into a ragdoll.
        animator.enabled = false;
        Rigidbody[] rigBodies = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rig in rigBodies)
        {
            rig.isKinematic = false;
        }
        // Child scripts gathered in Start are handled by their object. Objects tagged EnemySniper
        // are left alone. Objects with a SkinnedMeshRenderer in their children have the script
        // cast to FadeOut and begin fading. All others are disabled, and an object that carries
        // CharacterDamageHead is destroyed.
        foreach (MonoBehaviour script in scripts)
        {
            if (script.gameObject.tag != "EnemySniper")
            {
                if (script.gameObject.GetComponentInChildren<SkinnedMeshRenderer>())
                {
                    ((FadeOut)script).EnableFading();
                }
                else
                {
                    script.enabled = false;
                    if (script.gameObject.GetComponent<CharacterDamageHead>())
                    {
                        Destroy(script.gameObject);
                    }
                }
            }
        }
        // Moving the gunner body under DeadBodies takes it out of the hierarchy that is destroyed
        // at the end.
        gunnerBody.parent =  GameObject.FindWithTag("DeadBodies").transform;
        gunBody.gameObject.SetActive(false);
        muzzle.SetActive(false);
        enemyState = EnemyState.Dead;
        Destroy(transform.parent.gameObject);
    }
}
