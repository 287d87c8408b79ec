/*
 * Keeps one of several ad buttons on screen and picks it by reward type from the low-ammo,
 * low-time and low-health flags. Update shows the chosen button only while a rewarded video is
 * ready. It also re-picks the button every timeFactor seconds. The Trigger and UnTrigger methods
 * change a flag and re-pick at once.
 */
using UnityEngine;

public class AdButtonScheduling : MonoBehaviour {

    public GameObject[] adButtons;
    public int activeIndex = 0;
    public bool ammoLow = false;
    public bool healthLow = false;
    public bool timeLow = false;

    float timer = 0;
    public float timeFactor = 15;

    /// <summary>
    /// Set in Awake, so Instance returns the scheduler that woke last.
    /// </summary>
    private static AdButtonScheduling instance = null;
    void Awake()
    {
        instance = this;
    }
    public static AdButtonScheduling Instance
    {
        get { return instance; }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		if (AdsManagerRG.Instance.UnityRewardedAdAvailable("rewardedVideo")) {
            // The timer only advances while an ad is ready, so with timeFactor at 15 the choice is
            // remade after just over 15 seconds of availability.
            timer += Time.deltaTime;
            if (timer > timeFactor)
            {
                timer = 0;
                CalculateIndexForAdButtonChange();   
            }
            if (!adButtons[activeIndex].activeSelf)
                adButtons[activeIndex].SetActive(true);
        }
        else
        {
            if (adButtons[activeIndex].activeSelf)
                adButtons[activeIndex].SetActive(false);
        }
    }

    void CalculateIndexForAdButtonChange()
    {
        // Priority order: if ammo and time are both low, pick one of them 50/50; otherwise ammo,
        // then time, then health. If nothing is low, pick armor_buy or grenade_buy 50/50.
        if (ammoLow && timeLow)
        {
            if (Random.Range(0, 100) < 50)
                ChangeAdButton(GameState.AdRewardType.ammo_refill);
            else
                ChangeAdButton(GameState.AdRewardType.timer_refill);
        }
        else if (ammoLow)
        {
            ChangeAdButton(GameState.AdRewardType.ammo_refill);
        }
        else if (timeLow)
        {
            ChangeAdButton(GameState.AdRewardType.timer_refill);
        }
        else if (healthLow)
        {
            ChangeAdButton(GameState.AdRewardType.hp_refill);
        }
        else
        {
            if (Random.Range(0, 100) < 50)
                ChangeAdButton(GameState.AdRewardType.armor_buy);
            else
                ChangeAdButton(GameState.AdRewardType.grenade_buy);
        }
    }

    void ChangeAdButton(GameState.AdRewardType rewardType)
    {
        // Hides every button of another type but does not show the matching one; Update activates
        // it on a later frame if an ad is ready. If no button matches, activeIndex keeps its old
        // value.
        for (int i = 0; i < adButtons.Length; i++)
        {
            if (adButtons[i].GetComponent<AdButton>().rewardType == rewardType)
                activeIndex = i;
            else
                adButtons[i].SetActive(false);
        }
    }

    public void TriggerLowHealth()
    {
        healthLow = true;
        CalculateIndexForAdButtonChange();
    }
    public void TriggerLowAmmo()
    {
        ammoLow = true;
        CalculateIndexForAdButtonChange();
    }
    public void TriggerLowTime()
    {
        // timeLow is raised only while a timer is running, but the choice is remade either way.
        if (GameState.GetInstance.TimerAvailable())
            timeLow = true;
        CalculateIndexForAdButtonChange();
    }

    public void UnTriggerLowHealth()
    {
        // Re-picks only when the flag actually clears, so repeated calls do not reshuffle the
        // random choices.
        if (healthLow)
        {
            healthLow = false;
            CalculateIndexForAdButtonChange();
        }
    }
    public void UnTriggerLowAmmo()
    {
        if (ammoLow)
        {
            ammoLow = false;
            CalculateIndexForAdButtonChange();
        }
    }
    public void UnTriggerLowTime()
    {
        if (timeLow)
        {
            timeLow = false;
            CalculateIndexForAdButtonChange();
        }
    }

}
