/*
 * Runs a tutorial pop-up target. Spawn reads the tutorial wave index, resets the target's flags
 * and picks a random delay between 1.5 and 3 s. Update counts that delay down and then raises the
 * target through the "TargetUp" flag. ApplyDamage counts one kill for the wave that was stored at
 * spawn time.
 */
using UnityEngine;

public class TargetAI : MonoBehaviour
{
	public bool isOn = false;
	public float timer;
	public bool once = true;
	public bool isDead = false;
	int waveNumber;
	
	public TutorialManager tutManager;
	Animator anim;

	void Start ()
	{
		tutManager = GameObject.FindWithTag("Tutorial").GetComponent<TutorialManager>();
		waveNumber = tutManager.index;
		anim = this.GetComponentInChildren<Animator>();
	}
	
	public void Spawn()
	{
		tutManager = GameObject.FindWithTag("Tutorial").GetComponent<TutorialManager>();
		anim = this.GetComponentInChildren<Animator>();
		// Storing the wave index credits a kill to the spawning wave even if tutManager.index
		// moves on before the hit.
		waveNumber = tutManager.index;
		isDead = false;
		anim.SetBool ("isDead", false);
		isOn = true;
		timer = Random.Range (1.5f, 3f);
		once = true;
		
	}

	public void ApplyDamage()
	{
		// The guard lets each spawn count only once, because repeat hits or hits before Spawn are
		// ignored.
		if (!isDead && isOn) {
			tutManager.tutorialWave[waveNumber].killed++;
			anim.SetBool("isDead", true);
			anim.SetBool("TargetUp", false);
			isDead = true;
			isOn = false;
		}
	}
	
	void Update ()
	{

		if (isOn) {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				anim.SetBool("TargetUp", true);
			} 
		}
	}
}
