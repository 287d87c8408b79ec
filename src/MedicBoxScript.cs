/*
 * Heals a player who enters this trigger. A collider tagged "Player" leads to PickUpItem, which
 * heals by healthToAdd only when the FPSPlayer is below its maximum hit points. On a heal it shows
 * a notice, plays the pickup sound if "soundfx" is 1, and destroys the box when removeOnUse is
 * set. A player at full health only gets a "Health Full!" notice, and the box stays.
 */
using UnityEngine;

public class MedicBoxScript : MonoBehaviour
{
    public GameObject playerObj;
    public GameObject powerUpNotifier;
    public string notifyText = "Health Picked";
    public float healthToAdd = 25;
    public bool removeOnUse = true;
    public AudioClip pickupSound;
    public AudioClip fullSound;
    private Transform myTransform;

    // Use this for initialization
    private void Start()
    {
        myTransform = transform;
        // Found by tag once at Start, so an object tagged "PowerUp" must exist by then.
        powerUpNotifier = GameObject.FindWithTag("PowerUp");
    }


    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            playerObj = col.gameObject;
            PickUpItem();
        }
    }

    private void PickUpItem()
    {
        var script = playerObj.GetComponent<FPSPlayer>();
        if (!script)
        {
            return;
        }
        // The check is strictly below maximum: at exactly full health there is no heal and the box
        // is kept.
        if (script.hitPoints < script.maximumHitPoints)
        {
            powerUpNotifier.GetComponent<PowerUpNotifier>().Picked(notifyText);
            script.HealPlayer(healthToAdd);

            if (PlayerPrefs.GetInt("soundfx") == 1)
            {
                if (pickupSound)
                {
                    // PlayClipAtPoint creates its own temporary source, so the sound goes on after
                    // Destroy removes this box.
                    AudioSource.PlayClipAtPoint(pickupSound, myTransform.position, 1.0f);
                }
            }
            if (removeOnUse)
                Destroy(gameObject);
        }
        else
        {
            powerUpNotifier.GetComponent<PowerUpNotifier>().Picked("Health Full!");
        }
    }
}
