/*
 * Shows a rate-the-app popup every few launches. Each Start advances a saved rateCounter; when it
 * equals firstTimeShowPopup (first cycle) or repeatShowPopup (later cycles), the popup is shown
 * and the counter resets. Later and Never set rateComplete, which stops all further counting. Rate
 * opens the store link for the current platform and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateScript : MonoBehaviour
{

    public GameObject ratePopUp;
    public string googlePlayURL;
    public string appleAppStoreURL;
    public string otherURL;
    public bool firsTime;
    public int rateCounter;
    public int firstTimeShowPopup = 5;
    public int repeatShowPopup = 5;

    void Start()
    {
        ratePopUp.SetActive(false);
        // Once rateComplete is 1, the counter is frozen and the popup is never shown automatically
        // again.
        if (PlayerPrefs.GetInt("rateComplete", 0) == 1)
            return;

        if (PlayerPrefs.GetInt("firstTime", 0) == 0)
            firsTime = true;
        else
            firsTime = false;

        rateCounter = PlayerPrefs.GetInt("rateCounter", 0);

        // FirstTime
        if (firsTime)
        {
            // With the default of 5, the saved counter goes 1, 2, 3, 4, 5 over the first five
            // starts, so the popup first appears on the sixth start, and firstTime is then stored
            // as 1.
            if (rateCounter == firstTimeShowPopup)
            {
                ratePopUp.SetActive(true);
                PlayerPrefs.SetInt("firstTime", 1);
                // Reset to 0 so the next cycle counts up to repeatShowPopup from the beginning.
                rateCounter = 0;
            }
            else
            {
                rateCounter++;
            }
        }
        // normal
        else
        {
            if (rateCounter == repeatShowPopup)
            {
                ratePopUp.SetActive(true);
                rateCounter = 0;
            }
            else
            {
                rateCounter++;
            }
        }

        PlayerPrefs.SetInt("rateCounter", rateCounter);
        PlayerPrefs.Save();
    }

    public void Rate()
    {
        if (Application.platform == RuntimePlatform.Android)
            Application.OpenURL(googlePlayURL);
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
            Application.OpenURL(appleAppStoreURL);
        else
            Application.OpenURL(otherURL);

        // Only hides the popup and leaves rateComplete unset, so counting continues and the popup
        // comes back after another cycle.
        ratePopUp.SetActive(false);
    }

    public void Later()
    {
        ratePopUp.SetActive(false);
        PlayerPrefs.SetInt("rateComplete", 1);
        PlayerPrefs.Save();
    }

    public void Never()
    {
        ratePopUp.SetActive(false);
        PlayerPrefs.SetInt("rateComplete", 1);
        PlayerPrefs.Save();
    }

    public void ShowPopup()
    {
        ratePopUp.SetActive(true);
    }
}
