/*
 * Models an explosive prop. Damage lowers hitPoints, and dropping to flameThresh lights a flame
 * that keeps draining health in Update. Reaching zero spawns the explosion, plays sound, hides the
 * object and snapshots the colliders within radius. For the next forceTimer seconds, Update
 * applies effects to that snapshot on every frame. It damages the player once by distance,
 * destroys Hit objects, and deals lethal damage plus impulse to named spine bodies of enemies and
 * hostages. When the timer runs out it unregisters a sibling cover point and destroys the
 * explosion and itself.
 */
using UnityEngine;

public class BreakableObject : MonoBehaviour
{
	public float hitPoints = 150.0f;
	public float flameThresh = 100.0f;
	public GameObject explosion;
	public GameObject explosionInstance;
	public GameObject flame;
	public float rateOfDecay = 40.0f;
	bool broken = false;
	Transform myTransform;
	public Collider[] objectsInRange;
	Rigidbody rb;
	public LayerMask mask;
	
	public float power = 50.0f; 
	public float radius = 15.0f;
	public float forceTimer = 3f;
	public float distance = 10.0f;
	
	public AudioClip explosionSound;
	public AudioSource audioSource;
	public bool oncePlayerDam = true;

	void Start ()
	{
		audioSource = GetComponent<AudioSource>();
		myTransform = transform;
		// Every layer except 10 and 12 is included, so the overlap sphere never returns colliders
		// on those two layers.
		mask = ~(1 << 10 | 1 << 12);
	}

	void Update ()
	{
        // The flame burns health without further hits. With the default rate of 40, 100 points
        // reach zero in 2.5 seconds, and ApplyDamage(0) then runs the breaking logic.
        if(flame.activeInHierarchy)
        {
            hitPoints -= rateOfDecay * Time.deltaTime;
            if(hitPoints <= 0)
            {
                ApplyDamage(0);
            }
        }

        // Effects only run while the explosion instance exists. After breaking, the object stays
        // alive, hidden and without a collider, so this timed window can run.
        if(broken && explosionInstance)
        {
            forceTimer -= Time.deltaTime;
            if(forceTimer >= 0f)
            {
                if (objectsInRange != null)
                {
                    foreach (Collider col in objectsInRange)
                    {
                        // Entries can be null here because a collider may be destroyed after the
                        // snapshot, including by this loop.
                        if (col == null)
                            continue;

                        if (col.GetComponent<FPSPlayer>())
                        {
                            // The player takes at most one hit per explosion, and only within 6
                            // units. The damage is maximumHitPoints*2/distance, so at 4 units it
                            // is half the maximum and at 2 units the full maximum.
                            if (oncePlayerDam)
                            {
                                distance = Vector3.Distance(myTransform.position, col.transform.position);
                                if (distance < (6f))
                                {
                                    col.GetComponent<FPSPlayer>().ApplyDamage(col.GetComponent<FPSPlayer>().maximumHitPoints * 2 / distance, false);
                                    oncePlayerDam = false;
                                }
                            }
                        }
                        else if (col.GetComponent<Hit>())
                        {
                            // A Hit object inside a WeaponRepository removes the whole repository
                            // instead of just itself.
                            if (col.GetComponentInParent<WeaponRepository>())
								col.GetComponentInParent<WeaponRepository>().DestroyWeaponRepository();                            
                            else
                                col.GetComponent<Hit>().DestroyIt();
                        }
                        else if (col.GetComponent<Rigidbody>())
                        {
                            rb = col.GetComponent<Rigidbody>();
                            // The spine body's name selects the handling. "Bip01_Spine2" gets 1000
                            // damage through CharacterDamage on its root, if that component is
                            // present, and an upward-biased impulse on every frame of the window.
                            if (rb != null && rb.name == "Bip01_Spine2")
                            {
                                if (rb.transform.root.GetComponent<CharacterDamage>())
                                {
                                    rb.transform.root.GetComponent<CharacterDamage>().ApplyDamage(1000f, myTransform.position, myTransform.position, false);
                                }

                                rb.AddExplosionForce(power, transform.position, radius, 3, ForceMode.Impulse);
                                print("Force Applied on: " + rb.transform.root.name);
                            }
                            else if (rb != null && rb.name == "Bip001 Spine2")
                            {
                                // For "Bip001 Spine2" the root's name selects the target. Under
                                // HostageManager, every active hostage dies, and the body is
                                // pushed once per active hostage.
                                if (rb.transform.root.name == "HostageManager")
                                {
                                    HostageScript[] hostages = rb.transform.root.gameObject.GetComponentsInChildren<HostageScript>();
                                    foreach (HostageScript hostage in hostages)
                                    {
                                        if (hostage.gameObject.activeSelf)
                                        {
                                            hostage.Die();
                                            rb.AddExplosionForce(power, transform.position, radius, 3, ForceMode.Impulse);
                                        }
                                    }
                                }
                                else if (rb.transform.root.name.Contains("EnemyGunner"))
                                {
                                    rb.transform.root.GetComponentInChildren<EnemyGunnerAI>().ApplyDamage(1000f, myTransform.position, myTransform.position, false);
                                    rb.AddExplosionForce(power, transform.position, radius, 3, ForceMode.Impulse);
                                }
                                else if (rb.transform.root.name.Contains("EnemySniper"))
                                {
                                    rb.transform.root.GetComponentInChildren<EnemySniperAI>().ApplyDamage(1000f, myTransform.position, myTransform.position, false);
                                    rb.AddExplosionForce(power, transform.position, radius, 3, ForceMode.Impulse);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
				// The cover point tied to a sibling CoverParent is removed first, so the cover
				// manager no longer lists the destroyed object.
				if(CoverPointsManager.Instance && transform.parent && transform.parent.GetComponentInChildren<CoverParent>())
				{			
					CoverPointsManager.Instance.RemoveCoverPoint(transform.parent.GetComponentInChildren<CoverParent>());				
				}
                Destroy(explosionInstance);
				Destroy(gameObject);
            }
        }
	}

	/// <summary>
	/// Takes damage from hits and from the flame's drain. For example, 150 points minus 60 leaves
	/// 90, at or below the threshold of 100, so the flame lights. The drain then empties it in
	/// about 2.25 seconds.
	/// </summary>
	public void ApplyDamage(float damage)
	{
		hitPoints -= damage;
		
		if (hitPoints <= flameThresh && hitPoints > 0)	
			flame.SetActive(true);	
			
		// The broken flag ensures the explosion, sound and hiding happen once, even though the
		// flame can keep calling with zero damage.
		if (hitPoints <= 0 && !broken) 
		{	
            if (explosion)
            {
                explosionInstance = Instantiate(explosion, myTransform.position, Quaternion.identity);
                // Targets are captured once at the moment of the explosion. Anything entering the
                // radius later is never affected.
                DetectBodies();
                print("detect");
                flame.SetActive(false);
                // Sound only plays when the "soundfx" preference equals 1.
                if (PlayerPrefs.GetInt("soundfx") == 1)
                {
                    audioSource.PlayOneShot(explosionSound);
                }
            }

            if (GetComponent<AudioSource>())
            {
                // The pitch is randomized to between 95% and 100% of the current time scale.
                GetComponent<AudioSource>().pitch = Random.Range(0.95f * Time.timeScale, 1.0f * Time.timeScale);
                if (PlayerPrefs.GetInt("soundfx") == 1)
                {
                    GetComponent<AudioSource>().Play();
                }
            }

            // The renderer and collider are turned off instead of destroying the object, which
            // must survive until forceTimer elapses.
            myTransform.GetComponent<MeshRenderer>().enabled = false;
            myTransform.GetComponent<BoxCollider>().enabled = false;
            broken = true;
        }
		
	}

    /// <summary>
    /// Fills objectsInRange with the colliders inside radius whose layers pass mask.
    /// </summary>
    void DetectBodies()
    {        
        objectsInRange = Physics.OverlapSphere(myTransform.position, radius, mask);
    }
}
