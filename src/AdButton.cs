/*
 * Drives one rewarded-ad button. Start sets the reward amount and its label. Update greys the
 * button out or restores it as ads become available or unavailable. WatchAd asks AdsManagerRG to
 * play an ad for this button's reward type and quantity. HUD and store buttons skip the automatic
 * greying.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdButton : MonoBehaviour {

	/// <summary>
	/// Set only when an additional_cash button is disabled. It stops Update from re-enabling that
	/// button, so the reward is offered once per button instance.
	/// </summary>
	private bool adAvailed;
    public Text quantityText;
    private bool buttonEnabled = true;
    public bool isHUDButton;
    public bool isStoreButton;
	public int hUDButtonPriority; 
	public Animator animator;
	/// <summary>
	/// Shared by every button. While it is true, timer_refill buttons stay disabled, and each
	/// button's Start clears it.
	/// </summary>
	public static bool timerAdWatched = false;
    public GameState.AdRewardType rewardType = GameState.AdRewardType.armor_equip;
    public int quantity = 1;
    // Use this for initialization
    void Start()
    {
        if (rewardType == GameState.AdRewardType.IAP_cash || 
            rewardType == GameState.AdRewardType.low_currency_cash)
            quantity = GameState.GetInstance.cashRewardAmount;
			else if (rewardType == GameState.AdRewardType.IAP_medals || 
            rewardType == GameState.AdRewardType.low_currency_medals)
            quantity = GameState.GetInstance.medalsRewardAmount;

		timerAdWatched = false;
		// The label is "+" plus the quantity and a unit. A timer_refill with 30 gives "+30s", an
		// hp_refill with 25 gives "+25%", and other types give a bare "+3".
		string qText = "+";
        qText += quantity;

        if (rewardType == GameState.AdRewardType.timer_refill)
            qText += "s";
		else if (rewardType == GameState.AdRewardType.additional_cash || rewardType == GameState.AdRewardType.hp_refill)
            qText += "%";
        quantityText.text = qText;

		if (animator == null)
			animator = GetComponentInChildren<Animator>();
    }

	// Update is called once per frame
	void Update()
    {
        if (!isHUDButton && !isStoreButton)
        {
			// The button is disabled when no rewarded video is ready, or, for a timer button, when
			// no timer runs or a timer ad was already watched. The buttonEnabled checks stop each change
			// from repeating every frame.
			if (!AdsManagerRG.Instance.UnityRewardedAdAvailable("rewardedVideo")
				|| (rewardType == GameState.AdRewardType.timer_refill && 
				(!GameState.GetInstance.TimerAvailable() || timerAdWatched)))
            {
                if (buttonEnabled == true)
                {
                    DisableButton();
                }
            }
            else if (buttonEnabled == false && !adAvailed)
            {
                EnableButton();
            }
        }
    }

    public void WatchAd()
    {
        if (AdsManagerRG.Instance.UnityRewardedAdAvailable("rewardedVideo")) {
			AdsManagerRG.Instance.UnityShowRewardedAd(rewardType, "rewardedVideo", quantity);
		}
		
		// HUD and store buttons stay clickable; other buttons grey out at once, even when no ad
		// was shown.
		if (!isHUDButton && !isStoreButton)
        {
            DisableButton();
        }
    }

    public void DisableButton()
    {
        GetComponent<Button>().interactable = false;
        var img = GetComponent<Image>();
        // Half alpha on this Image and on every child Image marks the button as unavailable;
        // EnableButton restores full alpha.
        img.color = new Color(img.color.r, img.color.g, img.color.b, 0.5f);
        foreach (Image image in GetComponentsInChildren<Image>())
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0.5f);
        }
        buttonEnabled = false;

        if (animator)
        {
            animator.enabled = false;
        }

        if (rewardType == GameState.AdRewardType.additional_cash)
        {
            adAvailed = true;
        }
    }

    public void EnableButton()
    {
        GetComponent<Button>().interactable = true;
        var img = GetComponent<Image>();
        img.color = new Color(img.color.r, img.color.g, img.color.b, 1f);
        foreach (Image image in GetComponentsInChildren<Image>())
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
        }
        buttonEnabled = true;

        if (animator)
        {
            animator.enabled = true;
        }
    }
}
