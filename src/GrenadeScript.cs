/*
 * Runs one explosive from arming to cleanup. A throw flag applies an impulse along the player's
 * forward direction. A collision, or one of the Explode methods, arms isTrigger; when explodeTimer
 * runs out, FixedUpdate spawns the explosion effect and, except for cars, DetectBodies collects
 * the colliders within radius. For the next forceTimer seconds, every physics step walks that
 * collider list and applies damage by component type. After that, the effect and (except for cars)
 * this object are destroyed. Before detonation, nearby thrown grenades feed an on-screen direction
 * indicator.
 */
using UnityEngine;
using UnityEngine.AI;

public class GrenadeScript : MonoBehaviour {

	public GameObject player;

	public GameObject explosion;

	/// <summary>
	/// The spawned effect; the damage window and cleanup run only while it exists.
	/// </summary>
	public GameObject explosionInstance;

    public AudioClip explosionSound, collideThudSound;

    public AudioSource audioSource;


	public bool grenade = false;

	/// <summary>
	/// Scaled by Time.deltaTime in addForce; with a 0.02 s physics step, 200 becomes an impulse of
	/// 4.
	/// </summary>
	public float force = 200f;
	/// <summary>
	/// Seconds after detonation during which the damage pass repeats every FixedUpdate; once it
	/// drops below zero, cleanup runs.
	/// </summary>
	public float forceTimer = 3f;
	/// <summary>
	/// Fuse in seconds, counted down only while isTrigger is set; the Explode methods set it to -1
	/// so detonation happens on the next step.
	/// </summary>
	public float explodeTimer; 
	public float power = 50f;
	public float radius = 15f;
	public float damageMultiplier = 1.0f;

	/// <summary>
	/// Limits the player to one hit per explosion even though the damage pass repeats every step.
	/// </summary>
	public bool oncePlayerDam=true;

	public bool isTrigger;

	public bool broken = false;

	public Collider[] objectsInRange;

	Rigidbody rb;

	Transform myTransform;
	public LayerMask mask;

	/// <summary>
	/// Shared by the damage branches and rewritten by each one that measures distance.
	/// </summary>
	public float distance;//distance from explosion point to body

	public bool isSuicideBomber;
    public bool isC4;
    public bool isLandmine;
    public bool isCar;
    public bool isBazooka;
    public bool isEnemyGrenade;

    public Vector3 forceDirection;


    public Transform target;

    bool thudPlayed;

    public GameObject indicatorCanvas;

	// Use this for initialization
	void Start () {

        // Requires an object tagged Player; the pre-detonation indicator measures against it.
        target = GameObject.FindGameObjectWithTag("Player").transform;
        audioSource = GetComponent<AudioSource>();

        
		// Overwrites any Inspector value, so this mask is the one DetectBodies uses.
		mask = -1025;

		myTransform = transform; 

	}


	void OnEnable(){

    }


    void addForce() {

        forceDirection = player.transform.forward;
        GetComponent<Rigidbody>().AddForce(forceDirection * force * Time.deltaTime, ForceMode.Impulse);
    }

	void FixedUpdate () {
        // Consumed on the first physics step after it is set, so a throw applies its impulse only
        // once.
        if (grenade) {
            addForce();
            grenade = false;


        }

        if (isTrigger) {
            explodeTimer -= Time.deltaTime;
            if (explodeTimer <= 0) {
                explosionInstance = Instantiate(explosion, transform.position, Quaternion.identity);
                broken = true;

                // Cars skip DetectBodies, so objectsInRange stays null and the damage pass does
                // nothing for them.
                if (!isCar) {
                    DetectBodies();
                }

                

                // Bombers and C4 keep their meshes here; ExplodeC4 hides C4 renderers itself.
                if (!isSuicideBomber && !isC4) {
                    GetComponentInChildren<MeshRenderer>().enabled = false;
                }

                Destroy(indicatorCanvas);

                // Clearing the trigger stops the fuse branch from spawning a second explosion.
                isTrigger = false;
                

            }
        }


        if (broken) {
            if (explosionInstance) {
                forceTimer -= Time.deltaTime;

                // While the timer is non-negative, the same collider snapshot is processed again
                // on every step.
                if (forceTimer >= 0) {
                    if (objectsInRange != null) {
                        foreach (Collider col in objectsInRange) {
                            // A collider destroyed by an earlier pass compares equal to null in
                            // Unity, so it is skipped.
                            if (col != null) {
                            FPSPlayer fpsPlayer = col.GetComponent<FPSPlayer>();
                            if (fpsPlayer) {
                                if (oncePlayerDam) {
                                    distance = Vector3.Distance(myTransform.position, col.transform.position);



                                    // Clamping to 1 gives full damage within one metre and avoids
                                    // dividing by a tiny distance; at 4 m, a player with 100
                                    // maximum hit points takes 25.
                                    if (distance < 1)
                                        distance = 1;

                                    // Bazooka damage ignores distance: always half of maximum hit
                                    // points.
                                    if (isBazooka) {
                                        fpsPlayer.ApplyDamage(col.GetComponent<FPSPlayer>().maximumHitPoints * 0.5f, false);
                                    }
                                    else {
                                        fpsPlayer.ApplyDamage(col.GetComponent<FPSPlayer>().maximumHitPoints * 1f / distance, false);
                                    }

                                    oncePlayerDam = false;
                                }
                                }
                                else if (col.GetComponent<Hit>()) {

                                    // If the Hit object belongs to a weapon repository, the whole
                                    // repository is destroyed instead of that single object.
                                    if (col.GetComponentInParent<WeaponRepository>()) {
                                        col.GetComponentInParent<WeaponRepository>().DestroyWeaponRepository();
                                    }
                                    else {

                                        col.GetComponent<Hit>().DestroyIt();//small destroyable objects
                                    }
                                }
                                else if (col.GetComponent<Rigidbody>()) {

                                    rb = col.GetComponent<Rigidbody>();

                                    if (rb != null) {

                                        // Enemies are damaged only through their spine bone, so a
                                        // ragdoll with many bodies takes one hit per pass, not one
                                        // per bone.
                                        if (rb.name == "Bip01_Spine2") {

                                            CharacterDamage cd = rb.transform.root.GetComponent<CharacterDamage>();

                                            if (cd) {
                                                distance = Vector3.Distance(myTransform.position, col.transform.position);

                                                if (distance < 1)
                                                    distance = 1;
                                                // Suicide bombers and enemy grenades deal target's
                                                // current hitPoints / distance × damageMultiplier,
                                                // e.g. 200 / 4 × 1 = 50; other types deal fixed
                                                // amounts.
                                                float damage = 0;
                                                if (isSuicideBomber || isEnemyGrenade) {
                                                    damage = cd.hitPoints / distance * damageMultiplier;
                                                }
                                                else if (isC4) {
                                                    damage = 4500;
                                                }
                                                else if (isLandmine) {
                                                    damage = 150;
                                                }
                                                else {
                                                    damage = 1000;
                                                }
                                                cd.ApplyDamage(damage,
                                                               myTransform.position, myTransform.position, false);
                                            }
                                            else if (rb.transform.root.name.Contains("EnemySniper")) {
                                                EnemySniperAI sniper = rb.transform.root.GetComponentInChildren<EnemySniperAI>();

                                                distance = Vector3.Distance(myTransform.position, col.transform.position);

                                                if (distance < 1)
                                                    distance = 1;
                                                float damage = 0;
                                                if (isSuicideBomber || isEnemyGrenade) {
                                                    damage = sniper.hitPoints / distance * damageMultiplier;
                                                }
                                                else if (isC4) {
                                                    damage = 4500;
                                                }
                                                else if (isLandmine) {
                                                    damage = 150;
                                                }
                                                else {
                                                    damage = 1000;
                                                }
                                                sniper.ApplyDamage(damage,
                                                               myTransform.position, myTransform.position, false);

                                                rb.AddExplosionForce(power, transform.position, radius, 3f, ForceMode.Impulse);
                                            }
                                            else if (rb.transform.root.GetComponentInChildren<BossAI>()) {
                                                CharacterDamage bossDamage = rb.transform.root.GetComponentInChildren<BossAI>().gameObject.GetComponent<CharacterDamage>();

                                                distance = Vector3.Distance(myTransform.position, col.transform.position);

                                                if (distance < 1)
                                                    distance = 1;
                                                float damage = 0;
                                                if (isSuicideBomber || isEnemyGrenade) {
                                                    damage = bossDamage.hitPoints / distance * damageMultiplier;
                                                }
                                                else if (isC4) {
                                                    damage = 4500;
                                                }
                                                else if (isLandmine) {
                                                    damage = 150;
                                                }
                                                else {
                                                    damage = 1000;
                                                }
                                                bossDamage.ApplyDamage(damage,
                                                               myTransform.position, myTransform.position, false);
                                            }


                                            // The spine body receives the push after whichever
                                            // enemy branch ran.
                                            rb.AddExplosionForce(power, transform.position, radius, 3f, ForceMode.Impulse);

                                        }
                                        else if (rb != null && rb.name == "Bip001 Spine2") {//if hostage

                                            // When any hostage spine is in range, every active
                                            // hostage under HostageManager dies, not only the one
                                            // whose body was found.
                                            if (rb.transform.root.name == "HostageManager") {
                                                HostageScript[] hostages = rb.transform.root.gameObject.GetComponentsInChildren<HostageScript>();

                                            

                                                foreach (HostageScript hostage in hostages) {

                                                    if (hostage.gameObject.activeSelf) {

                                                        hostage.Die();

                                                    }
                                                }
                                                rb.AddExplosionForce(power, transform.position, radius, 3f, ForceMode.Impulse);
                                            }
                                            else if (rb.transform.root.name.Contains("EnemyGunner")) {
                                                EnemyGunnerAI gunner = rb.transform.root.GetComponentInChildren<EnemyGunnerAI>();

                                                distance = Vector3.Distance(myTransform.position, col.transform.position);

                                                if (distance < 1)
                                                    distance = 1;
                                                float damage = 0;
                                                if (isSuicideBomber || isEnemyGrenade) {
                                                    damage = gunner.hitPoints / distance * damageMultiplier;
                                                }
                                                else if (isC4) {
                                                    damage = 4500;
                                                }
                                                else if (isLandmine) {
                                                    damage = 150;
                                                }
                                                else {
                                                    damage = 1000;
                                                }
                                                gunner.ApplyDamage(damage,
                                                               myTransform.position, myTransform.position, false);

                                                rb.AddExplosionForce(power, transform.position, radius, 3f, ForceMode.Impulse);
                                            }

                                        }
                                    }

                                }
                                else if (col.GetComponent<BreakableObject>()) {
                                    // Breakable objects always take 1000, so distance does not
                                    // matter for them.
                                    col.GetComponent<BreakableObject>().ApplyDamage(1000);
                                }
                                else if (col.GetComponent<TargetDamage>()) {
                                    col.GetComponent<TargetDamage>().ApplyDamage();

                                    // Nulling the list does not stop the loop already running over
                                    // this pass's array, but every later pass finds nothing to
                                    // process.
                                    objectsInRange = null;
                                }

                                else if (col.GetComponentInParent<DestructableObject>()) {

                                    // The destructed check makes Destruct run once. The push then
                                    // goes to every rigidbody under the collider's parent, the
                                    // pieces it broke into.
                                    if (!col.GetComponentInParent<DestructableObject>().destructed) {
                                        col.GetComponentInParent<DestructableObject>().Destruct();

                                        Rigidbody[] pieces = col.transform.parent.GetComponentsInChildren<Rigidbody>();



                                        foreach (Rigidbody piece in pieces) {

                                            piece.AddExplosionForce(power, transform.position, radius, 3f, ForceMode.Impulse);

                                        }
                                    }


                                }
                                else if (col.GetComponent<CarDamage>()) {
                                    col.GetComponent<CarDamage>().Hit(300);
                                }
                            }
                        }
                    }
                }
                else {
                    // The effect is always destroyed, but a car object stays in the scene after
                    // exploding.
                    Destroy(explosionInstance);
                    if (!isCar) {
                        Destroy(gameObject);
                    }


                }


            }

        }
        else {
            // The indicator applies only to thrown grenades that have not yet exploded.
            if (!isLandmine && !isC4 && !isSuicideBomber && !isCar && !isBazooka) {

                // Beyond twice the radius (30 with the default 15), no indicator is shown.
                if (Vector3.Distance(transform.position, target.position) > 2 * radius) {
                    return;
                }

                Vector3 targetDir = transform.position - target.position;

             
                // Vector3.Angle returns 0 to 180; the cross-product sign below makes grenades to
                // the player's left negative, e.g. directly left gives -90.
                float angle = Vector3.Angle(target.forward, targetDir);

                
                if (Vector3.Cross(target.forward, targetDir).y < 0) angle = -angle;


                // When no mission is set, no indicator is shown.
                if (GameState.GetInstance.currentMission != GameState.AllMissions.nothing) {

                    CanvasGrenadeEffects.Instance.EnableIndicator(angle);
                }


            }
        }

	
	}


    void OnCollisionEnter(Collision col) {

        // Any contact before the explosion arms every type except bombers and C4, which arm only
        // through their Explode methods; the fuse counts from the first contact.
        if (!isSuicideBomber && !isC4 && !broken) {
            isTrigger = true;

        }
        // The thud plays once, only for enemy grenades touching layer 10, and only when the
        // soundfx preference is 1.
        if (isEnemyGrenade && col.gameObject.layer == 10 && !thudPlayed) {
            thudPlayed = true;

            if (PlayerPrefs.GetInt("soundfx") == 1) {
                audioSource.PlayOneShot(collideThudSound);
            }
        }
    }


    void DetectBodies() {

        if (PlayerPrefs.GetInt("soundfx") == 1) {
            audioSource.PlayOneShot(explosionSound);
        }
        // The overlap is taken once at detonation, so objects that enter the radius later are
        // never hit.
        objectsInRange = Physics.OverlapSphere(myTransform.position, radius, mask);

    }

    public void ExplodeBomber() {
        if (isSuicideBomber) {

            // Setting speed to 0 halts the agent in place before the bomber's AI and controller
            // are disabled.
            NavMeshAgent nav = GetComponent<NavMeshAgent>();
            if (nav != null) {
                nav.acceleration = 60;
                nav.speed = 0;

            }

            isTrigger = true;
            // A negative fuse is still at or below zero after the next decrement, so detonation
            // happens on the next physics step.
            explodeTimer = -1;

            // Expects a child Canvas and the EnemyAI, NPCAttack, CharacterController and
            // CharacterDamage components on this object.
            GetComponentInChildren<Canvas>().enabled = false;
            GetComponent<EnemyAI>().enabled = false;
            GetComponent<NPCAttack>().enabled = false;
            GetComponent<CharacterController>().enabled = false;
            GetComponent<CharacterDamage>().Die();
        }
    }

    public void ExplodeC4() {

        isTrigger = true;
        explodeTimer = -1;

        GetComponentInChildren<Canvas>().enabled = false;

        // Hides every renderer, since FixedUpdate leaves C4 meshes visible.
        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        foreach (Renderer renderer in renderers) {
            renderer.enabled = false;
        }

    }

    public void ExplodeLandMine() {

        isTrigger = true;
        explodeTimer = -1;

        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        foreach (Renderer renderer in renderers) {
            renderer.enabled = false;
        }





    }


    public void ExplodeCar() {
        isTrigger = true;
        explodeTimer = -1;
        GetComponentInChildren<Canvas>().enabled = false;
        Rigidbody rigidbody = GetComponentInChildren<Rigidbody>();

        // Making the body dynamic with gravity lets the explosion physics move the car, which is
        // never destroyed.
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;

    }

    public void ExplodeBazooka() {
        // Only arms the detonation; bazooka damage is the fixed half-maximum applied to the player
        // in the damage pass.
        isTrigger = true;
        explodeTimer = -1;
    }
}
