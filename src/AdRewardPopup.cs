/*
 * Shows a reward popup after an ad. It plays a sound, pauses play in-game, shows the image and
 * text for the reward, and can hide itself later. A separate achievement path plays a claim
 * animation and, one second later, adds the medals to the stored total.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AdRewardPopup : MonoBehaviour {

    private static AdRewardPopup instance;
    public AudioClip rewardSound;
    public AudioSource source;
    public GameObject[] rewardImages;
    public GameObject popUp;
    public Text rewardText;
    public GameObject claimAnimatorObject;
    int _medals = 0;

    public static AdRewardPopup Instance
    {
        get { return instance; }
    }
    // Use this for initialization
    void Awake()
    {
        instance = this;
        source = GetComponent<AudioSource>();
    }

    public void ShowPopupTestButton()
    {
        ShowPopup(GameState.AdRewardType.armor_buy, 1, false);
    }

    public void ShowPopup(GameState.AdRewardType reward, int quantity, bool disable = false)
    {
        source.clip = rewardSound;
        // Sound plays only when the soundfx preference is exactly 1; a missing key reads as 0,
        // which stays silent.
        if (PlayerPrefs.GetInt("soundfx") == 1)
            source.Play();

        // Both the pause here and the unpause in HidePopup apply only in the in-game state, so
        // menus keep their time scale.
        if (GUIManagerInGame.Instance && GUIManagerInGame.Instance.stateGame == GUIManagerInGame.GamePlayState.GAME)
            Time.timeScale = 0;

        foreach (GameObject rewardImage in rewardImages)
        {
            rewardImage.SetActive(false);
        }

        rewardText.text = TypeAndAmount(reward, quantity);
        // rewardImages must be ordered like AdRewardType, because the enum's numeric value is used
        // as the index.
        rewardImages[(int)reward].SetActive(true);
        popUp.SetActive(true);

        if (disable)
        {
            // Counted in real time, as the pause above stops scaled time (and with it Invoke).
            StartCoroutine(HidePopupAfter(3));
        }
    }

    IEnumerator HidePopupAfter(float seconds)
    {
        yield return new WaitForSecondsRealtime(seconds);
        HidePopup();
    }

    public void HidePopup()
    {
        if (GUIManagerInGame.Instance && GUIManagerInGame.Instance.stateGame == GUIManagerInGame.GamePlayState.GAME)
            Time.timeScale = 1;
        popUp.SetActive(false);
    }

    string TypeAndAmount(GameState.AdRewardType type, int amount)
    {
        string rewardName = type.ToString();
        // The first matching substring wins, so ammo_refill with 2 gives "Ammo +2". A name that
        // matches none keeps the raw enum text.
        if (rewardName.Contains("cash"))
            rewardName = "Cash";
        else if (rewardName.Contains("medals"))
            rewardName = "Medals";
        else if (rewardName.Contains("hp"))
            rewardName = "Health";
        else if (rewardName.Contains("ammo"))
            rewardName = "Ammo";
        else if (rewardName.Contains("timer"))
            rewardName = "Time";
        else if (rewardName.Contains("grenade"))
            rewardName = "Grenade";
        else if (rewardName.Contains("armor"))
            rewardName = "Armor";
		else if (rewardName.Contains("autofire"))
			rewardName ="Autofire";

        string symbol = string.Empty;
        if (rewardName == "Health")
        {
            // Health amounts are shown as a share of the player's maximumHitPoints, rounded up,
            // with a percent sign.
            amount = Mathf.CeilToInt((amount / GUIManagerInGame.Instance.playerObj.GetComponent<FPSPlayer>().maximumHitPoints) * 100);
            symbol = "%";
        }

        rewardName = rewardName + " +" + amount + symbol;

        return rewardName;
    }

    public void ShowAchievementReward(GameState.AdRewardType reward, int quantity)
    {
        // The amount is held until ClaimObjectOff runs, so a second call within that second
        // replaces it.
        _medals = quantity;
        source.clip = rewardSound;
        if (PlayerPrefs.GetInt("soundfx") == 1)
            source.Play();

        PlayClaimAnimation();
    }

    public void PlayClaimAnimation()
    {
        Debug.Log(gameObject.transform.root.name);
        claimAnimatorObject.SetActive(true);
        Invoke("ClaimObjectOff", 1);
    }

    public void ClaimObjectOff()
    {
        claimAnimatorObject.SetActive(false);
        popUp.SetActive(false);
        // The medals are credited only here, when the claim animation is switched off, one second
        // after PlayClaimAnimation.
        GameStatisticsManager.Instance.totalMedals += _medals;
        PlayerPrefs.SetInt("StatstotalMedals", GameStatisticsManager.Instance.totalMedals);
    }
}
