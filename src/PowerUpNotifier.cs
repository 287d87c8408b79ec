/*
 * Shows a timed banner message. Picked and ShowNow set the animator's Picked bool, fill the child
 * Text and enable the Image. Update hides them again once timer reaches notifyTimer seconds. When
 * isObjective is set, the extra images in images are shown and hidden along with the banner.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PowerUpNotifier : MonoBehaviour
{
    public float timer;
    /// <summary>
    /// Seconds a message stays up, counted in Update from Time.deltaTime.
    /// </summary>
    public float notifyTimer = 2;
    public bool isPicked;
    private Animator anim;
    public Image[] images;
    public bool isObjective;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (isPicked)
        {
            timer += Time.deltaTime;
            if (timer >= notifyTimer)
            {
                if (isObjective)
                {
                    foreach (Image image in images)
                    {
                        image.enabled = false;
                    }
                }
                anim.SetBool("Picked", false);
                isPicked = false;
                timer = 0;
                GetComponentInChildren<Text>().text = string.Empty;
                GetComponent<Image>().enabled = false;
            }
        }
    }

      public void ShowNow(string notifyText)
        {   
            anim.SetBool("Picked", true);
            GetComponentInChildren<Text>().text = notifyText;
            GetComponent<Image>().enabled = true;
            if (isObjective)
            {
                foreach (Image image in images)
                {
                    image.enabled = true;
                }
            }
            isPicked = true;
        }

      IEnumerator ShowAfterWait(string notify)
        {
            yield return new WaitForSeconds(0.4f);
            ShowNow(notify);
        }

        public void Picked(string notifyText)
        {
        notifyText = GameState.GetInstance.GetLocalizedString(notifyText, I2.Loc.LocalizationManager.CurrentLanguage);
        // If a message is already up, timer is pushed to the limit so the next Update hides it,
        // and the new text is shown 0.4 seconds later. The coroutine is only started while the
        // object is active in the hierarchy, because Unity will not start a coroutine on an
        // inactive object.
        if (isPicked)
            {
                timer = notifyTimer;
                if (gameObject.activeInHierarchy)
                    StartCoroutine(ShowAfterWait(notifyText));
            }

            // Runs only for an idle banner. After the branch above, isPicked is still true, so a
            // replacement message never goes through here.
            if (isPicked == false && anim.GetBool("Picked") == false)
            {
                anim = GetComponent<Animator>();
                GetComponent<Image>().enabled = true;
                anim.SetBool ("Picked", true);
                GetComponentInChildren<Text>().text = notifyText;
                if (isObjective)
                {
                    foreach (Image image in images)
                    {
                        image.enabled = true;
                    }
                }
                isPicked = true;
            }

        }
}
