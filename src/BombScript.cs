/*
 * Runs one explosive's countdown and its hold-to-defuse interaction. While the bomb is armed and
 * the mission has begun, Update counts the timer down, drives the low-time warnings and calls
 * ForceExplode once time runs out. OnTriggerStay fills the slider while the player stays in range
 * and faces the bomb within a set angle. When the slider completes, it marks the bomb defused and
 * reports to BombManager, which sets timerValue and activated when the bomb's wave starts.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class BombScript : MonoBehaviour
{

	public bool activated;
    public Text timerText;
    public GameObject redLight;
    public Material greenLightMat;
	/// <summary>
	/// Overwritten by BombManager.ActivateBombs with the wave's timer.
	/// </summary>
	public float timerValue = 120.0f;
	public float totalDiffuseTime = 5; 
	/// <summary>
	/// Seconds of holding still needed. It resets to totalDiffuseTime whenever the player looks
	/// away or leaves the trigger.
	/// </summary>
	float diffuseTime;
	public Slider slider;
	public int id;

	void Start ()
	{
		diffuseTime = totalDiffuseTime;
		slider.value = 0;
		slider.maxValue = totalDiffuseTime;
		slider.gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update ()
	{
		if (activated && GameController.Instance.missionBegun) {
			// Every armed bomb sets the shared low-time state on each frame.
			if (timerValue < GUIManagerInGame.Instance.lowTimeCutoff && timerValue > 0) {
				GUIManagerInGame.Instance.TriggerLowTime();
			} else {
				GUIManagerInGame.Instance.UnTriggerLowTime ();
			}	
			
			if (timerValue > 0) {
                if (AdButtonScheduling.Instance)
                {
                    if (timerValue < 15 && timerValue > 0)
                    {
                        AdButtonScheduling.Instance.TriggerLowTime();
                    }
                    else
                    {
                        AdButtonScheduling.Instance.UnTriggerLowTime();
                    }
                }
					
				timerValue -= Time.deltaTime;
				int minutes;
				int seconds;
				minutes = (int)(timerValue / 60);
				// For example, 125.7 s gives minutes 2 and seconds 5, shown as "02:05".
				seconds = (int)timerValue - (minutes * 60);
				timerText.text = minutes.ToString ("00") + ":" + seconds.ToString ("00");
			} else if (timerValue < 0) {
				ForceExplode ();
			} 
		}

	}

	void OnTriggerEnter (Collider col)
	{

		if (col.tag == "Player") {
			slider.gameObject.SetActive (true);
		}

	}

	void OnTriggerStay (Collider col)
	{
		if (col.tag == "Player" && activated) {
			Vector3 targetDir = transform.position - col.transform.position;

			float angleForward = Vector3.Angle (targetDir, col.transform.forward);
			// The angle between the player's forward direction and the direction to the bomb must
			// lie strictly between 30 and 50 degrees for progress to count.
			if (angleForward < 50 && angleForward > 30) {
				if (diffuseTime > 0) {
					slider.gameObject.SetActive (true);
					diffuseTime -= Time.deltaTime;
					// The slider shows elapsed hold time: with totalDiffuseTime 5 and diffuseTime
					// 3.2 it reads 1.8.
					slider.value = totalDiffuseTime - diffuseTime;
				} else {
					// Clearing activated first stops Update's countdown and blocks further
					// defusing or added time before BombManager is notified.
					activated = false;
					Destroy (redLight.GetComponent<Animator> ());
                    redLight.GetComponent<Renderer>().material = greenLightMat;
					timerText.color = Color.green;
					timerText.text = GameState.GetInstance.GetLocalizedString ("Diffused", LocalizationManager.CurrentLanguage);
					slider.gameObject.SetActive (false);
					GetComponent<AudioSource> ().Stop ();
					BombManager.Instance.BombDiffused (id);
					GetComponentInChildren<bl_MiniMapItem> ().enabled = false;
					Destroy (GetComponentInChildren<bl_MiniMapItem> ());

				}
			} else {
				diffuseTime = totalDiffuseTime;
				slider.value = totalDiffuseTime - diffuseTime;
				slider.gameObject.SetActive (false);
			}
					
		}
			
	}

	void OnTriggerExit (Collider col)
	{
		// A completed defusal leaves diffuseTime at or below zero, so walking away afterwards does
		// not reset it.
		if (col.tag == "Player" && diffuseTime > 0) {
			diffuseTime = totalDiffuseTime;
			slider.gameObject.SetActive (false);
		}
	}


	public void ForceExplode ()
	{
		
		activated = false;
		GetComponent<AudioSource> ().Stop ();
		// Plays this bomb's own explosion, then BombManager fails the mission.
		GetComponent<GrenadeScript> ().ExplodeC4 ();
		BombManager.Instance.ExplodeBomb (id);
		
	}

	public void IncrementTime (float addTime)
	{
		// Only an armed bomb with time left accepts extra time, and the display is refreshed at
		// once rather than on the next Update.
		if (activated && GameController.Instance.missionBegun && timerValue >= 0) {
			timerValue += addTime;
			int minutes;
			int seconds;
			minutes = (int)(timerValue / 60);
			seconds = (int)timerValue - (minutes * 60);
			timerText.text = minutes.ToString ("00") + ":" + seconds.ToString ("00");
			BombManager.Instance.currentTimerText = timerText;
		}
	}

}
