/*
 * Moves one hostage through the tied-up, standing-up, running and idle states. While tied up and
 * activated it counts down a timer shown by the GUI, and when the timer runs out it sends every
 * non-static enemy after the hostage. The player frees the hostage by staying inside its trigger
 * until a progress bar fills; ReleaseHostage then starts the stand-up animation and reports to
 * HostageManager, and a rescuable hostage gains a health bar and runs to a target with its
 * NavMeshAgent. Damage that empties its hit points schedules Die, which ragdolls the body, fades
 * it out and reports the death.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class HostageScript : MonoBehaviour {

	public enum HostageState
	{
		TiedUp,
		StandTransition,
		Running,
		StandIdle
	}
	public HostageState hostageState = HostageState.TiedUp;
	public bool activated = false;
	/// <summary>
	/// The countdown in seconds, so 210 shows as 03:30.
	/// </summary>
	public float timerValue = 210f;
	public string timerString;
	public bool dead = false;
	public float diffuseTime = 0f;
	public float totalDiffuseTime = 5f;
	public Slider slider;
	public Animator animator;
	public GameObject blindFoldObj;
	public int id = 0;

	public NavMeshAgent agent;
	public Transform target;

	public float maxHitPoints = 100f;
	public float speed = 7f;
	public FadeOut fadeOut1;
	public FadeOut fadeOut2;

	public CapsuleCollider sittingCollider;
	public CapsuleCollider standingCollider;
	public Slider healthSlider;
	public bool rescuableHostage;


	/// <summary>
	/// Cooldown between "Stay close" alerts; an alert fires only after this has counted down and
	/// been clamped to exactly zero.
	/// </summary>
	private float msgWaitTimer = 15f;

	public float hitPoints = 10f;
	private bool enemiesActivated = false;
	float dist = 0f;

	public Transform player;
	public AudioClip dieSound;
	public bool friendlyFire;
	void Start () {
		sittingCollider.enabled = true;
		standingCollider.enabled = false;
		if(agent != null )
		{
			agent.stoppingDistance = 1;
			agent.speed = speed;
		}
		agent.enabled = false;
		hostageState = HostageState.TiedUp;
		diffuseTime = totalDiffuseTime;
		slider.value = 0f;
		slider.maxValue = totalDiffuseTime;
		slider.gameObject.SetActive(false);
	}

	void Update () {
		switch(hostageState)
		{
		case HostageState.TiedUp:
			if(activated && GameController.Instance.missionBegun){
				
				//Time based color changing on gui
				if(timerValue < GUIManagerInGame.Instance.lowTimeCutoff && timerValue > 0)
				{
					GUIManagerInGame.Instance.TriggerLowTime();
				}
				else
				{
					GUIManagerInGame.Instance.UnTriggerLowTime();
				}

				if(timerValue >= 0f)
				{
					if(AdButtonScheduling.Instance)
					{
						if(timerValue < 15f && timerValue > 0f)
						{
							AdButtonScheduling.Instance.TriggerLowTime();
						}
						else
						{
							AdButtonScheduling.Instance.UnTriggerLowTime();
						}
					}
					timerValue -= Time.deltaTime;
					// For example, 125.7 seconds gives mins 2 and secs 5, shown as 02:05.
					int mins = (int)(timerValue/60);
					int secs = (int)timerValue - mins * 60;
					timerString =  mins.ToString("00") + ":" + secs.ToString("00");
				} 
				else if(timerValue < 0 && !enemiesActivated){
					enemiesActivated = true;
					ActivateEnemies();
				}
			}
			break;
		case HostageState.StandTransition:
			// Stays in the transition state until the animator's state integer reads 2.
			if(animator.GetInteger("state") == 2)
			{
				SwitchState(HostageState.Running);
			}
			break;
		case HostageState.Running:
			// Within 2 units of the target, a rescuable hostage switches to idle and any other
			// hostage is destroyed.
			if(Vector3.Distance(transform.position, target.position) < 2f)
			{
				if(rescuableHostage)
				{
					if(animator.GetInteger("state") == 2)
					{
						SwitchState(HostageState.StandIdle);
					}
				}
				else
				{
					Destroy(gameObject);
				}
			}
			if(rescuableHostage)
			{
				if(player == null)
				{
					player = GameObject.FindGameObjectWithTag("Player").transform;
				}
				dist = Vector3.Distance( player.position, transform.position);
				// The alert shows when the player is more than 15 units away and the cooldown has
				// reached zero, and showing it restarts the 15-second cooldown.
				if(dist > 15f && msgWaitTimer == 0f)
				{
					msgWaitTimer = 15f;
					ObjectivesManager.Instance.ShowNotificiationAlert("Stay close to the hostage!", 1f);
				}
				
				if(msgWaitTimer > 0)
				{
					msgWaitTimer -= Time.deltaTime;		
				}
				else
				{
					msgWaitTimer = 0f;
				}
			}
			break;
		case HostageState.StandIdle:
			break;
		}

		if(healthSlider && healthSlider.transform.parent.gameObject.activeSelf)
		{
			healthSlider.value = hitPoints/maxHitPoints;
		}
	}
	
	void ActivateEnemies()
	{
		// The enemy tag sits on child objects, so EnemyAI is read from the parent of each tagged
		// object.
		GameObject[] enemyParents = GameObject.FindGameObjectsWithTag("EnemySoldier");
		
		foreach(GameObject go in enemyParents)
		{
			EnemyAI enemy = go.transform.parent.gameObject.GetComponent<EnemyAI>();
			if(enemy != null && !enemy.isStaticEnemy)
			{
				enemy.target = transform;
				enemy.targetTag = gameObject.tag;
				enemy.targetPlayer = false;
				enemy.GoToAttack();
			}
		}
	}
	
	
	/// <summary>
	/// Sets the animator integer (1 to stand, 2 to run, 3 for idle) and swaps the sitting and
	/// standing colliders for the new state; a TiedUp value only records the state.
	/// </summary>
	public void SwitchState(HostageState newState)
	{
		if(newState == HostageState.StandTransition)
		{
			animator.SetInteger("state", 1);
			activated = false;
			slider.gameObject.SetActive(false);
			slider.transform.parent.gameObject.SetActive(false);
			blindFoldObj.SetActive(false);
		}
		else if(newState == HostageState.Running)
		{
			sittingCollider.enabled = false;
			standingCollider.enabled = true;
			animator.SetInteger("state", 2);
			agent.enabled = true;
			agent.SetDestination(target.position);
			slider.gameObject.SetActive(false);
			slider.transform.parent.gameObject.SetActive(false);
		}
		else if(newState == HostageState.StandIdle)
		{
			sittingCollider.enabled = false;
			standingCollider.enabled = true;
			animator.SetInteger("state", 3);
			agent.enabled = false;
			healthSlider.gameObject.SetActive(false);
			healthSlider.transform.parent.gameObject.SetActive(false);
		}
		hostageState = newState;
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Player")
		{
			slider.gameObject.SetActive(true);
			player = col.transform;
		
		}
	}

	void OnTriggerStay (Collider col) {
		// Release progress runs only while the hostage is activated. Staying inside drains
		// diffuseTime while the slider shows the time spent, and once it reaches zero the hostage
		// is released.
		if(col.tag == "Player" && activated)
		{
			if(diffuseTime > 0f)
			{
				slider.gameObject.SetActive(true);
				diffuseTime -= Time.deltaTime;
				slider.value = totalDiffuseTime - diffuseTime;
			}
			else
			{
				ReleaseHostage();
			}
		}
	}
	
	void OnTriggerExit (Collider col)
	{
		if(col.tag == "Player")
		{
			if(diffuseTime > 0f)
			{
				// Leaving before release is complete resets the progress to the full time.
				diffuseTime = totalDiffuseTime;
				slider.gameObject.SetActive(false);
			}
		}
	}
	
	public void ReleaseHostage()
	{
		// Only a tied-up hostage can be released, so repeated calls after the first have no
		// effect.
		if (hostageState == HostageState.TiedUp)
		{
			SwitchState(HostageState.StandTransition);
			HostageManager.Instance.HostagesSaved (id);
			if(rescuableHostage)
			{
				EnableHealth();
				if(GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage)
				{
					GameController.Instance.EnableWithWaveNumber[1].SetActive(true);
				}
			}
		}
	}
	
	void EnableHealth()
	{
		healthSlider.transform.parent.gameObject.SetActive(true);
		hitPoints = maxHitPoints;
	}
	
	public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos, bool isHeadShot, bool shotByPlayer = false) {
		if(hitPoints > 0){
			hitPoints -= damage;


		}
		if(hitPoints <= 0){
			if(shotByPlayer)
			{
				friendlyFire = true;
			}
			//ragdoll
			sittingCollider.enabled = false;
			standingCollider.enabled = false;
			agent.enabled = false;
			// A delay before ragdolling; further hits during it schedule more calls, which the
			// dead flag in Die then ignores.
			Invoke("Die",0.25f);
		}
	}
	
	public void Die(){
		if(dead)return;
		dead = true;


		sittingCollider.enabled = false;
		standingCollider.enabled = false;
		agent.enabled = false;
		

		if(healthSlider)
		{
			healthSlider.gameObject.SetActive(false);
		}
		// The sound plays only when the soundfx preference is 1.
		if(dieSound && PlayerPrefs.GetInt("soundfx") == 1) {
			AudioSource.PlayClipAtPoint(dieSound, transform.position);
		}
		
		//disable animator
		animator.enabled = false;
		
		Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody r in bodies) {
			// Turning off the animator and making the rigidbodies non-kinematic lets the body fall
			// as a ragdoll.
			r.isKinematic = false;
		}
		
		// disable all scripts
		MonoBehaviour[] scripts = GetComponents<MonoBehaviour>();
		// Every component shares this GameObject, so the tag and child-renderer checks give the
		// same answer for all of them: either every script here is disabled or none is.
		foreach(MonoBehaviour script in scripts)
		{
			if(script.gameObject.tag == "EnemyGunner")
			{
			}
			else if(script.gameObject.GetComponentInChildren<SkinnedMeshRenderer>())
			{
			}
			else{
				script.enabled = false;
			}
		}	
		
		fadeOut1.EnableFading();
		fadeOut2.EnableFading();
		HostageManager.Instance.HostageDied (id, friendlyFire);
	}
	
	public void IncrementTime(float addTime)
	{		
		// Extra time is added only while the countdown is running and not yet expired, and the new
		// string is also pushed to HostageManager.
		if(activated && GameController.Instance.missionBegun && hostageState == HostageState.TiedUp && timerValue >= 0)
		{
			timerValue += addTime;
			int mins = (int)(timerValue/60);
			int secs = (int)timerValue - mins * 60;
			timerString =  mins.ToString("00") + ":" + secs.ToString("00");
			HostageManager.Instance.currentTimerString = timerString;
		}
	}
}
