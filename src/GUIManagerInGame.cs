/*
 * Drives the in-game HUD, the pause and settings menus and the end-of-mission screens from a
 * singleton whose Update polls stateGame and rebuilds panel visibility on every frame. Awake and
 * Start reset the static flags and counters first, because static values survive scene reloads.
 * While the state is GAME, Update calls CheckMissionEndStatus, whose per-mission rules start a
 * coroutine that switches the state to SUCCESS. FailMissionIn switches it to FAILED. The SUCCESS
 * and FAILED branches each run a block once, guarded by onceStatsUpdate, that saves progress,
 * awards cash, schedules ads and chains Invoke calls that animate rewards and finally unlock the
 * end-screen buttons.
 */
using System;
using System.Collections;
using Achievements;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GUIManagerInGame : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance. Awake overwrites it, so the copy that woke most recently is the
    /// one every other caller reaches.
    /// </summary>
    private static GUIManagerInGame instance;

    private Vector3 scale;
    /// <summary>
    /// Stays false for two seconds after GiftBoxAward, until EnableVanishGift sets it, so
    /// VanishGift ignores calls while the award is still on screen.
    /// </summary>
    private bool shouldVanishGift = false;
    private bool pause;
    /// <summary>
    /// Public static flags that other scripts can read. Awake and Start reset them, because a
    /// static keeps its value across scene loads.
    /// </summary>
    public static bool resume;
    public static bool missionfailed;
    public static bool missionSuccess;
    /// <summary>
    /// Ammo and health values shown on the HUD. This class only reads them, in the GAME branch of
    /// Update.
    /// </summary>
    public static int magazinebullets;
    public static int totalbullets;
    public static int totalbulletsPerMagazine;
    public static float health;
    /// <summary>
    /// Kill count for the current level. Start resets it to zero, and CheckMissionEndStatus and
    /// AllKilled compare it with GameController.enemiesShouldDie.
    /// </summary>
    public static int KilledAnimals;
    public GameObject joystick;
    public GameObject miniMap;
    public GameObject playerRadarScript;

    /// <summary>
    /// Ten localized tips built in Awake. hintno indexes into them for the pause, success and
    /// failure screens.
    /// </summary>
    string[] hints;
    /// <summary>
    /// The initial values here are overwritten in Awake and Start. gameover becomes true whenever
    /// pause, settings or an end screen takes over, and false again on Resume or SettingDone.
    /// </summary>
    public static bool gamestart = true;
    public bool onceCall = false;
    public static bool gameover = true;
    private bool adstatus = true;
    /// <summary>
    /// Each one guards a step in CheckMissionEndStatus that must happen only once. successPending
    /// lets only one success coroutine start, and objectiveStepPending lets a mission's
    /// intermediate notice or unlock fire a single time.
    /// </summary>
    private bool successPending = true;
    private bool objectiveStepPending = true;
    private string sniperKillHint = "Alarm Raised! You were killed by enemy sniper.";
    private string stealthHint = "Recommended Weapon = M1911S";
    private int hintno = 1;

    public Text LogText;

    public GameObject playerObj;

    /// <summary>
    /// The states that Update switches on. EMPTY, set by DisableGameUI, matches no branch in
    /// Update, so every panel keeps whatever visibility it had before.
    /// </summary>
    public enum GamePlayState
    {
        GAME,
        PAUSE,
        FAILED,
        SUCCESS,
        SETTINGS,
        EMPTY
    }

    /// <summary>
    /// Public, and changed by button handlers and coroutines. Update only reads it and never
    /// changes it.
    /// </summary>
    public GUIManagerInGame.GamePlayState stateGame;

    public GameObject gamePlayPanelObj;
    public GameObject pausePanelObj;
    public GameObject successFailedPanelObj;
    public GameObject endlessPanelObj;
    public GameObject succesPanelObj;
    public GameObject failedPanelObj;
    public GameObject successAdPanelObj;
    public GameObject failedAdPanelObj;
    public GameObject settingsPanel;
    public GameObject loadingPanel;
    public Slider healthCounter;

    public Text killCounter;
    public Text ammoCounter;

    public Text hint;

    public GameObject pauseBtnObj;
    public GameObject settingsButton;

    public Text hintOnSuccess;

    public GameObject nextBtnObj;
    public Text hintOnFailed;

    public GameObject soundOnTexture;
    public GameObject soundOffTexture;

    public Text headShotGameOverText;
    public Text accuracyGameOverText;
    public Text longestShotGameOverText;
    public Text BonusPointsGameOverText;
    /// <summary>
    /// Must hold at least four sliders, because UpdateStats writes indices 0 to 3.
    /// </summary>
    public Slider[] statsBar;
    /// <summary>
    /// Icons that Update switches on in proportion to how full the current magazine is.
    /// </summary>
    public GameObject[] ammoBulletsHUD;

    public Text levelTimeText;
    public Text totalMedalsText;
    public Text totalPointsText;
    public GameObject endlessStatsPanel;
    public GameObject otherStatsPanel;

    public Text totalCahsOnSuccessText;
    public Text totalQuestsOnSuccessText;
    public Image totalCahsOnSuccessImage;
    public Image totalQuestsOnSuccessImage;
    public Text totalCashEndlessText;
    public Text totalQuestsEndlessText;
    public Image totalCashEndlessImage;
    public Image totalQuestsEndlessImage;
    public Text totalKillsEndlessText;
    public Text totalTimeEndlessText;
    public Image totalKillsEndlessImage;
    public Image totalTimeEndlessImage;

    public GameObject suicideAttackWarning;
    public float suicideAttackCount;
    public Text suicideDistance;

    public GameObject medalsGainedAnim;
    public GameObject cashGainedAnim;

    public Text ArmorText;
    public Text GrenText;
    public GameObject GiftBox;
    public GameObject gift1Ray;
    public GameObject gift1;
    public GameObject gift2Ray;
    public GameObject gift2;
    public GameObject gift3Ray;
    public GameObject gift3;
    public GameObject canvas;
    public GameObject completeFade;
    /// <summary>
    /// Holds 1, 2 or 3, drawn in TrigGift. GiftBoxAward reads it to choose between grenade, medals
    /// and armor.
    /// </summary>
    int boxNumber;
    public Text medalCount;
    public Text grenadeCount;
    public Text armorCount;

    public Slider sniperZoomSlider;
    public GameObject sniperZoomScope;
    public GameObject[] offOnSniperZoom;

    public GameObject fbPanel;

    public Sprite heroicSprite;
    public Sprite legendarySprite;
    public Image gameModeImage;

    public GameObject nightVisionButton;

    public GameObject injectionPanel;
    public GameObject injectionButtonAds;
    public GameObject injectionButtonMedals;
    /// <summary>
    /// Once set, this blocks further recovery-kit offers for the rest of the scene.
    /// </summary>
    private bool injectionAlreadyShown = false;
    /// <summary>
    /// Medal cost of a recovery kit. EnableInjection offers the medal option only when totalMedals
    /// is strictly greater than this.
    /// </summary>
    public int injectionPrice = 20;
    private bool showInjectionAd = false;

    private GameObject powerUpNotifier;

    public AudioClip btnClick;
    public AudioClip popClip;
    public AudioClip missionPass;
    public AudioClip missionFail;
    public AudioClip grenadeThrowSound;

    /// <summary>
    /// DisableEndScreenButtons dims these in Start. EnableEndScreenButtons restores them after the
    /// post-mission delay or ad.
    /// </summary>
    public GameObject[] endScreenButtons;
    public GameObject[] endScreenTexts;

    public bool killedBySniper;

    public GameObject watchVideoGiftBox;

    /// <summary>
    /// Cash awarded by the latest end screen. CashCountUp also uses it to set its step size and
    /// speed.
    /// </summary>
    public int randomCash;

    public GameObject armorHUDAdButton;
    public GameObject armorHUDEquipButton;

    public GameObject armorGlow;

    public GameObject adRewardPanel;

    public RatePopUpScript rpScript;

    /// <summary>
    /// Reloaded from the currentLevel preference at the start of every Update.
    /// </summary>
    public int currentLevel;

    /// <summary>
    /// Stays at -1 until something else sets it. Update uses it as the level timer for the
    /// documents and blockage missions only once it rises above -1, but uses it directly for
    /// TunnelDestruction and TunnelHostages_Legendary.
    /// </summary>
    public float timerValueFromCP = -1;
    /// <summary>
    /// Cleared after the first SUCCESS or FAILED frame, so the save, reward and ad block in Update
    /// runs only once per scene.
    /// </summary>
    bool onceStatsUpdate = true;
    /// <summary>
    /// Flipped by the Tab key during GAME, which switches the cursor between locked-and-hidden and
    /// free-and-visible.
    /// </summary>
    bool keepCursorLocked = true;

    public int lowTimeCutoff = 10;

    /// <summary>
    /// Grows only while missionBegun is true. The HUD panel appears once it passes 1.5 seconds.
    /// </summary>
    private float timeSinceMissionBegun;

    /// <summary>
    /// Fill values from 0 to 1 for the four stat bars, computed in GameOverStats. tempStatsOrignal
    /// holds the matching raw numbers shown as text.
    /// </summary>
    public float[] tempStatsVal = new float[4];
    int[] tempStatsOrignal = new int[4];
    public int maxBonusPoints;

    /// <summary>
    /// These defaults are replaced in Awake with 2 and 45 before Start copies them to the zoom
    /// slider.
    /// </summary>
    public float minZoom = 5;
    public float maxZoom = 60;

    /// <summary>
    /// Reused by every GetTimeString call and overwritten each time.
    /// </summary>
    string timeString;

    public static GUIManagerInGame Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Every sound helper here plays its clip only when the soundfx preference is 1. SoundOnOff
    /// switches that value between 1 and 2, and Start turns an unset or 0 value into 1.
    /// </summary>
    public void ButtonClick()
    {
        if (PlayerPrefs.GetInt("soundfx") == 1)
        {
            GetComponent<AudioSource>().PlayOneShot(btnClick);
        }
    }

    public void PopSound()
    {
        if (PlayerPrefs.GetInt("soundfx") == 1)
        {
            GetComponent<AudioSource>().PlayOneShot(popClip);
        }
    }

    /// <summary>
    /// Played from the one-time block of the SUCCESS branch in Update.
    /// </summary>
    public void MissionPassSound()
    {
        if (PlayerPrefs.GetInt("soundfx") == 1)
        {
            GetComponent<AudioSource>().PlayOneShot(missionPass);
        }
    }

    /// <summary>
    /// Played from the one-time block of the FAILED branch in Update.
    /// </summary>
    public void MissionFailSound()
    {
        if (PlayerPrefs.GetInt("soundfx") == 1)
        {
            GetComponent<AudioSource>().PlayOneShot(missionFail);
        }
    }

    public void GrenadeThrowSound()
    {
        if (PlayerPrefs.GetInt("soundfx") == 1)
        {
            GetComponent<AudioSource>().PlayOneShot(grenadeThrowSound);
        }
    }

    /// <summary>
    /// Frees assets left over from the previous scene and forces a garbage collection before
    /// registering the singleton. It then builds the localized hints and resets the static flags
    /// and time scale.
    /// </summary>
    void Awake()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        instance = this;

        onceCall = false;

        // The integer Range excludes its upper bound, so this picks 0 to 9, which matches the ten
        // hint slots.
        hintno = UnityEngine.Random.Range(0, 10);

        hints = new string[10];

        // Each tip is localized once, into the language current at load. The stored strings are
        // not refreshed if the language changes during the level.
        hints[0] = GameState.GetInstance.GetLocalizedString("Strafe to avoid heavy damage during gunfights whenever possible.", LocalizationManager.CurrentLanguage);
        hints[1] = GameState.GetInstance.GetLocalizedString("Use cover behind walls when fighting to avoid enemy fire.", LocalizationManager.CurrentLanguage);
        hints[2] = GameState.GetInstance.GetLocalizedString("Rifles are powerful than pistols. Use them as much as you can.", LocalizationManager.CurrentLanguage);
        hints[3] = GameState.GetInstance.GetLocalizedString("Take out one enemy at a time. Don't over burden yourself.", LocalizationManager.CurrentLanguage);
        hints[4] = GameState.GetInstance.GetLocalizedString("Flee contact if you are taking too much damage and re-work your attack strategy.", LocalizationManager.CurrentLanguage);
        hints[5] = GameState.GetInstance.GetLocalizedString("You may use silencer gun for stealth killing isolated enemies", LocalizationManager.CurrentLanguage);
        hints[6] = GameState.GetInstance.GetLocalizedString("Upgrade weapons from shop to increase weapon performance.", LocalizationManager.CurrentLanguage);

        hints[7] = GameState.GetInstance.GetLocalizedString("Upgrade weapons from shop to increase weapon performance.", LocalizationManager.CurrentLanguage);
        hints[8] = GameState.GetInstance.GetLocalizedString("Upgrade weapons from shop to increase weapon performance.", LocalizationManager.CurrentLanguage);
        hints[9] = GameState.GetInstance.GetLocalizedString("Upgrade weapons from shop to increase weapon performance.", LocalizationManager.CurrentLanguage);

        adstatus = true;
        successPending = true;
        objectiveStepPending = true;
        gamestart = true;
        gameover = false;
        // Restores normal time in case the scene that ran before was left frozen by FreezeTime.
        Time.timeScale = 1;
        pause = false;
        resume = true;
        missionfailed = false;
        missionSuccess = false;
        minZoom = 2;
        maxZoom = 45;

        // The time-based mission, which Retry maps to the Tutorial scene, skips this setup. Every
        // other mission shows the night-vision button only when GameState reports a night mission.
        if (GameState.GetInstance.currentMission != GameState.AllMissions.k_TimeBased)
        {

            if (GameState.GetInstance.IsNightMission())
            {
                nightVisionButton.SetActive(true);
            }
            else
            {
                nightVisionButton.SetActive(false);
            }
        }

        // Stays hidden until Update sees missionBegun and 1.5 more seconds have passed.
        gamePlayPanelObj.SetActive(false);
    }

    /// <summary>
    /// A second reset pass that runs after Awake. It hides the banner ad, finds the player and the
    /// power-up notifier by tag, chooses the stats panel, sets up the zoom slider and zeroes the
    /// per-level counters and points.
    /// </summary>
    void Start()
    {
        AdsManagerRG.Instance.AdmobHideBanner();
        if (GameState.GetInstance.currentMission != GameState.AllMissions.k_TimeBased)
        {

            // End-screen buttons start dimmed and non-interactive. EnableEndScreenButtons restores
            // them later. The time-based mission skips this and also keeps its loading panel as it
            // is.
            DisableEndScreenButtons();
            loadingPanel.SetActive(false);
        }
        // Keeps the device screen from dimming or sleeping while the level runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Cached here and used later by the SUCCESS and FAILED blocks. The recovery-kit offer
        // depends on powerUpNotifier having a PowerUpNotifier component.
        playerObj = GameObject.FindGameObjectWithTag("Player");
        powerUpNotifier = GameObject.FindWithTag("PowerUp");

        // Looked up by name, so this replaces any inspector value. If no object has that name the
        // field becomes null and nothing is hidden.
        sniperZoomScope = GameObject.Find("SniperZoomCanvas");
        if (sniperZoomScope)
        {
            sniperZoomScope.SetActive(false);
        }

        // Endless mode takes priority over mission type. For the time-based mission both stats
        // panels keep the state the scene gave them.
        if (GameController.Instance.isEndless)
        {
            endlessStatsPanel.SetActive(true);
            otherStatsPanel.SetActive(false);
        }
        else if (GameState.GetInstance.currentMission != GameState.AllMissions.k_TimeBased)
        {
            endlessStatsPanel.SetActive(false);
            otherStatsPanel.SetActive(true);
        }

        giftBoxVideoAvailed = false;

        GameStatisticsManager.Instance.totalTimePlayedCurrentLevel = 0;
        KilledAnimals = 0;
        adstatus = true;
        gamestart = true;
        gameover = false;
        pause = false;
        resume = true;
        missionfailed = false;
        missionSuccess = false;
        // An unset key reads as 0, so the first play turns effects on. A stored 2, meaning off, is
        // left alone.
        if (PlayerPrefs.GetInt("soundfx") == 0)
        {
            PlayerPrefs.SetInt("soundfx", 1);
        }

        GameStatisticsManager.Instance.ResetCurrentLevelPoints();

        if (suicideAttackWarning)
        {
            suicideAttackWarning.SetActive(false);
        }
        // The slider starts at the midpoint of its range. With the 2 and 45 set in Awake, that is
        // 23.5.
        sniperZoomSlider.minValue = minZoom;
        sniperZoomSlider.maxValue = maxZoom;
        sniperZoomSlider.value = (maxZoom + minZoom) / 2;
        sniperZoomSlider.gameObject.SetActive(false);
        if (GameState.GetInstance.currentMission != GameState.AllMissions.k_TimeBased)
        {
            injectionPanel.SetActive(false);
        }
        // Stops any low-health animation left running and fills the health bar's first child Image
        // completely.
        DeAnimateLowHealth();
        healthCounter.GetComponentInChildren<Image>().fillAmount = 1;
    }

    public void FacebookButton()
    {
        // The toggle is based on activeInHierarchy, so if a parent is hidden the next call turns
        // the panel on rather than off.
        fbPanel.SetActive(!fbPanel.activeInHierarchy);
    }

    /// <summary>
    /// Called on every GAME frame from Update. Each mission branch tests its own win conditions:
    /// the kill quota alone, or the quota combined with shouldFinishLevel, defused bombs, saved
    /// hostages or destroyed targets. successPending makes sure a success coroutine starts only
    /// once, and objectiveStepPending makes sure the mid-mission notice fires only once. Any
    /// mission not listed falls through to the final else, which needs only the kill quota.
    /// </summary>
    void CheckMissionEndStatus()
    {
        // Reaching the kill quota completes objective 2 and warns the player if bombs remain.
        // Success needs every bomb defused as well as the quota.
        if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelBombs)
        {
            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(2);
                if (BombManager.Instance && !BombManager.Instance.AllBombsDiffused())
                {
                    ObjectivesManager.Instance.ShowNotificiationAlert("Hurry up! Time is running out!", 1);
                }
                objectiveStepPending = false;
            }

            if (successPending && BombManager.Instance.AllBombsDiffused() && KilledAnimals >= GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Hostages)
        {
            // Success needs every hostage saved plus the kill quota. The prompt about the last
            // hostage fires once, when the quota is met.
            if (successPending && HostageManager.Instance.AllHostagesSaved() && KilledAnimals >= GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
            }
            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ShowNotificiationAlert("Release The last hostage!", 1);
                objectiveStepPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage)
        {
            // The order of these blocks matters. If the hostages and the kills complete on the
            // same frame, the success block marks objective 0. The block below then marks
            // objective 1 but skips the hostage alert, because successPending is already false.
            if (successPending && HostageManager.Instance.AllHostagesSaved() && KilledAnimals >= GameController.enemiesShouldDie)
            {
                if (objectiveStepPending)
                {
                    ObjectivesManager.Instance.ObjectiveCompleted(0);
                }
                StartCoroutine(waitforSuccess());
                successPending = false;
            }
            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(1);
                if (successPending)
                {
                    ObjectivesManager.Instance.ShowNotificiationAlert("Release The last hostage!", 1);
                }
                objectiveStepPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDark)
        {
            // The only branch that uses succeedWithoutWait, so SUCCESS is set at once rather than
            // after three seconds. Meeting the kill quota enables the tagged checkpoint, points
            // the GPS indicator at it and plays a voice-over.
            if (successPending && GameState.GetInstance.shouldFinishLevel && KilledAnimals >= GameController.enemiesShouldDie)
            {
                GPSIndicator.Instance.DisableGPSIndicator();
                StartCoroutine(succeedWithoutWait());
                successPending = false;
            }
            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(1);
                ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[2].objective, .25f);
                LevelSoundManager.Instance.PlayLevelAVoiceOver(2, 1);
                // Both lookups search by the Checkpoint tag. They run only once, because
                // objectiveStepPending is cleared right after.
                GameObject.FindGameObjectWithTag("Checkpoint").GetComponent<Checkpoint>().Enable();
                GPSIndicator.Instance.EnableGPSIndicator(GameObject.FindGameObjectWithTag("Checkpoint").transform);
                objectiveStepPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelHostages_Legendary)
        {
            if (successPending && GameState.GetInstance.shouldFinishLevel && KilledAnimals >= GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
            }

            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(1);
                objectiveStepPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage)
        {
            // In this mission, unlike the other hostage missions, saving the hostages drives the
            // intermediate objective and the kill quota alone drives success.
            if (successPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(1);
                ObjectivesManager.Instance.ObjectiveCompleted(2);
                StartCoroutine(waitforSuccess());
                successPending = false;
            }

            if (objectiveStepPending && HostageManager.Instance.AllHostagesSaved())
            {
                ObjectivesManager.Instance.ObjectiveCompleted(0);
                ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[1].objective, 1);
                objectiveStepPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Getaway)
        {
            // Both checks sit inside successPending. Objective 0 is marked from the kill quota
            // only while shouldFinishLevel is still false; otherwise the success block marks it.
            if (successPending)
            {
                if (GameState.GetInstance.shouldFinishLevel && KilledAnimals >= GameController.enemiesShouldDie)
                {
                    if (objectiveStepPending)
                    {
                        ObjectivesManager.Instance.ObjectiveCompleted(0);
                    }
                    StartCoroutine(waitforSuccess());
                    successPending = false;
                }
                if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie && !GameState.GetInstance.shouldFinishLevel)
                {
                    ObjectivesManager.Instance.ObjectiveCompleted(0);
                    objectiveStepPending = false;
                }
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_First)
        {
            if (successPending && GameState.GetInstance.shouldFinishLevel && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(2);
                StartCoroutine(waitforSuccess());
                successPending = false;
            }

            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                objectiveStepPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Boss)
        {
            // Uses greater-than rather than at-least, so success needs one kill beyond
            // enemiesShouldDie. The HUD counter in Update shows enemiesShouldDie plus 1 for this
            // mission to match. With a quota of 10, the eleventh kill starts the success
            // coroutine.
            if (successPending && KilledAnimals > GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
                ObjectivesManager.Instance.ObjectiveCompleted(1);
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Documents)
        {
            if (successPending && GameState.GetInstance.shouldFinishLevel && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(2);
                StartCoroutine(waitforSuccess());
                successPending = false;
            }

            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ShowNotificiationAlert("Reach extraction point!", 1);
                objectiveStepPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayDocuments)
        {
            if (successPending && GameState.GetInstance.shouldFinishLevel && KilledAnimals >= GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
            }

            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(2);
                ObjectivesManager.Instance.ShowNotificiationAlert("Reach extraction point!", 1);
                objectiveStepPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBlockage)
        {
            if (successPending && GameState.GetInstance.shouldFinishLevel && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(1);
                StartCoroutine(waitforSuccess());
                successPending = false;
            }

            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                objectiveStepPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Gunners ||
                 GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Bombers ||
                 GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part1 ||
                 GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part2)
        {
            // The kill quota alone ends these four missions. The pathway parts mark objective 0
            // and the compound ones mark objective 1.
            if (successPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
                if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part1 ||
                    GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part2)
                {
                    ObjectivesManager.Instance.ObjectiveCompleted(0);
                }
                else
                {
                    ObjectivesManager.Instance.ObjectiveCompleted(1);
                }
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Sniper)
        {
            // Success waits for shouldFinishLevel after the quota is met. Meeting the quota first
            // frees the player: movement is enabled, the joystick appears, element 6 of
            // EnableWithWaveNumber is activated, and the GPS indicator is pointed at it.
            if (successPending && GameState.GetInstance.shouldFinishLevel && KilledAnimals >= GameController.enemiesShouldDie)
            {
                GPSIndicator.Instance.DisableGPSIndicator();
                ObjectivesManager.Instance.ObjectiveCompleted(1);
                StartCoroutine(waitforSuccess());
                successPending = false;
            }
            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                LevelSoundManager.Instance.PlayLevelAVoiceOver(4, 1);
                LevelSoundManager.Instance.PlayLevelAVoiceOver(5, 7);
                GameController.Instance.disablePlayerMovement = false;
                GUIManagerInGame.Instance.joystick.SetActive(true);
                GameController.Instance.EnableWithWaveNumber[6].SetActive(true);
                GPSIndicator.Instance.EnableGPSIndicator(GameController.Instance.EnableWithWaveNumber[6].transform);
                ObjectivesManager.Instance.ObjectiveCompleted(0);
                ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[1].objective, 1);
                objectiveStepPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDaySniper_Legendary || GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNightStealth_Legendary)
        {

            if (successPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(0);
                StartCoroutine(waitforSuccess());
                successPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelCollection)
        {
            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(1);
                objectiveStepPending = false;
            }

            if (successPending && GameState.GetInstance.shouldFinishLevel && KilledAnimals >= GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDestruction)
        {
            // The intermediate objective needs both the kill quota and every destructible
            // destroyed. Success only checks the kills and shouldFinishLevel.
            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie && DestructibleManager.Instance.destructedDestructibles >= DestructibleManager.Instance.totalDestructibles)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(1);
                objectiveStepPending = false;
            }

            if (successPending && GameState.GetInstance.shouldFinishLevel && KilledAnimals >= GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortFirst)
        {
            if (successPending && GameState.GetInstance.shouldFinishLevel && KilledAnimals >= GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
            }

            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(1);
                objectiveStepPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSecond)
        {
            if (successPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortCollection)
        {
            if (successPending && GameState.GetInstance.shouldFinishLevel && KilledAnimals >= GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
            }

            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(2);
                objectiveStepPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper)
        {
            if (successPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper2)
        {
            if (successPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemySnipers)
        {
            if (successPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(1);
                StartCoroutine(waitforSuccess());
                successPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemyBazookas)
        {
            if (successPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(1);
                StartCoroutine(waitforSuccess());
                successPending = false;
            }
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_CarGunners)
        {
            if (successPending && GameState.GetInstance.shouldFinishLevel && KilledAnimals >= GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
            }
            if (objectiveStepPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                ObjectivesManager.Instance.ObjectiveCompleted(2);
                objectiveStepPending = false;
            }
        }
        else
        {
            // Any mission without its own branch above succeeds on the kill quota alone.
            if (successPending && KilledAnimals >= GameController.enemiesShouldDie)
            {
                StartCoroutine(waitforSuccess());
                successPending = false;
            }
        }
    }

    public void TriggerLowTime()
    {
        // The Animator's enabled flag records whether the low-time warning is on, so repeated
        // calls do not restart the timer sound. UnTriggerLowTime reverses all three changes.
        if (!levelTimeText.gameObject.GetComponent<Animator>().enabled)
        {
            levelTimeText.color = Color.red;
            levelTimeText.gameObject.GetComponent<Animator>().enabled = true;
            LevelSoundManager.Instance.PlayTimerSound();
        }
    }

    public void UnTriggerLowTime()
    {
        if (levelTimeText.gameObject.GetComponent<Animator>().enabled)
        {
            levelTimeText.color = Color.white;
            levelTimeText.gameObject.GetComponent<Animator>().enabled = false;
            LevelSoundManager.Instance.StopTimerSound();
        }
    }

    /// <summary>
    /// Runs every frame. It refreshes the level number and the cash and medal totals, then sets
    /// panel visibility for the current stateGame. GAME also drives the timers, mission checks and
    /// HUD values. PAUSE and SETTINGS only show their menus. SUCCESS and FAILED run a one-time
    /// results block. Backspace retries from any state.
    /// </summary>
    void Update()
    {
        currentLevel = PlayerPrefs.GetInt("currentLevel");

        if (GameState.GetInstance.currentMission != GameState.AllMissions.k_TimeBased)
        {
            // The gift-box video button appears only while an end screen is up, the gift video has
            // not been used yet, and a rewarded ad is ready. The check is repeated every frame.
            if (successFailedPanelObj.activeSelf && !giftBoxVideoAvailed && AdsManagerRG.Instance.UnityRewardedAdAvailable("rewardedVideo"))
            {
                watchVideoGiftBox.SetActive(true);
            }
            else
            {
                watchVideoGiftBox.SetActive(false);
            }
        }

        totalPointsText.text = GameStatisticsManager.Instance.totalCash.ToString();
        totalMedalsText.text = GameStatisticsManager.Instance.totalMedals.ToString();

        if (stateGame == GamePlayState.GAME)
        {
            // Runs only in GAME, so pause, settings and the end screens freeze both the mission
            // checks and the level clock.
            CheckMissionEndStatus();
            // Adds scaled frame time. This total feeds the default timer text, the analytics
            // calls, TimeCountUp, and the ad rule in Retry and Menu.
            GameStatisticsManager.Instance.totalTimePlayedCurrentLevel += Time.deltaTime;
            AchievementsManager.GetInstance.UpdateTime(Time.deltaTime);

            // The timer text comes from whichever system owns the countdown for the current
            // mission. Missions with no special source show elapsed time from the final else.
            if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelBombs)
            {
                levelTimeText.text = BombManager.Instance.currentTimerText.text;
            }
            else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelCollection)
            {
                levelTimeText.text = GetTimeString((int)CollectibleManager.Instance.timerValue);
            }
            else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDestruction)
            {
                // Shows the destruction countdown until every target is down, then switches to the
                // checkpoint timer value.
                if (DestructibleManager.Instance.destructedDestructibles < DestructibleManager.Instance.totalDestructibles)
                {
                    levelTimeText.text = GetTimeString((int)DestructibleManager.Instance.timerValue);
                }
                else
                {
                    levelTimeText.text = GetTimeString((int)timerValueFromCP);
                }
            }
            else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelHostages_Legendary)
            {
                if (HostageManager.Instance.AllHostagesSaved())
                {
                    levelTimeText.text = GetTimeString((int)timerValueFromCP);
                }
                else
                {
                    levelTimeText.text = HostageManager.Instance.currentTimerString;
                }
            }
            else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Hostages || GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage)
            {
                levelTimeText.text = HostageManager.Instance.currentTimerString;
            }
            else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage)
            {
                levelTimeText.text = HostageManager.Instance.currentTimerString;
            }
            else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Documents && timerValueFromCP > -1)
            {
                levelTimeText.text = GetTimeString((int)timerValueFromCP);
            }
            else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayDocuments && timerValueFromCP > -1)
            {
                levelTimeText.text = GetTimeString((int)timerValueFromCP);
            }
            else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBlockage && timerValueFromCP > -1)
            {
                levelTimeText.text = GetTimeString((int)timerValueFromCP);
            }
            else
            {
                levelTimeText.text = GetTimeString((int)GameStatisticsManager.Instance.totalTimePlayedCurrentLevel);
            }


            // The gameplay panel stays hidden for the first 1.5 seconds after missionBegun.
            // timeSinceMissionBegun is never reset in this class, so once the panel is shown it
            // stays shown in GAME.
            if (GameController.Instance.missionBegun)
            {
                timeSinceMissionBegun += Time.deltaTime;
                if (timeSinceMissionBegun > 1.5f)
                {
                    gamePlayPanelObj.SetActive(true);
                }
                else
                {
                    gamePlayPanelObj.SetActive(false);
                }
            }
            else
            {
                gamePlayPanelObj.SetActive(false);
            }

            // These SetActive calls repeat every frame, which hides any menu or end panel still
            // visible after Resume or SettingDone.
            pauseBtnObj.SetActive(true);
            settingsPanel.SetActive(false);

            pausePanelObj.SetActive(false);
            successFailedPanelObj.SetActive(false);

            if (GameController.Instance.disablePlayerMovement)
            {
                joystick.SetActive(false);
            }
            else
            {
                joystick.SetActive(true);
            }

            // A minimap preference of 2 hides the map and 1 shows it. Any other value leaves it as
            // it was.
            if (PlayerPrefs.GetInt("minimap") == 2)
            {
                miniMap.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("minimap") == 1)
            {
                miniMap.SetActive(true);
            }

            if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Boss)
            {
                killCounter.text = KilledAnimals.ToString() + " / " + (GameController.enemiesShouldDie + 1).ToString();
            }
            else if (GameController.Instance.isEndless)
            {
                killCounter.text = KilledAnimals.ToString() + " / ∞";
            }
            else
            {
                killCounter.text = KilledAnimals.ToString() + " / " + GameController.enemiesShouldDie.ToString();
            }

            if (GameState.GetInstance.currentMission != GameState.AllMissions.k_TimeBased)
            {
                // Mission numbers are 1-based, hence the minus 1 when indexing missionsList.
                // Dividing by that mission's playerHealth gives a value from 0 to 1: health 75
                // with playerHealth 150 gives 0.5.
                int missionIndex = MissionDetails.GetInstance.GetMissionNumberFromEnum(GameState.GetInstance.currentMission) - 1;
                healthCounter.value = health / MissionDetails.GetInstance.missionsList[missionIndex].playerHealth;
                // Keeps the first Image under the slider at full fill on every frame, as Start
                // also does.
                healthCounter.GetComponentInChildren<Image>().fillAmount = 1;
            }

            // Icon i lights when the magazine fraction times the icon count is greater than i.
            // With 7 of 30 rounds and 10 icons that product is 2.33, so icons 0, 1 and 2 are on.
            for (int i = 0; i < ammoBulletsHUD.Length; i++)
            {
                if (((float)magazinebullets / (float)totalbulletsPerMagazine * ammoBulletsHUD.Length) > i)
                {
                    ammoBulletsHUD[i].SetActive(true);
                }
                else
                {
                    ammoBulletsHUD[i].SetActive(false);
                }
            }

            if (GameController.Instance.isEndless)
            {
                ammoCounter.text = magazinebullets.ToString() + " / ∞";
            }
            else
            {
                ammoCounter.text = magazinebullets.ToString() + " / " + totalbullets.ToString();
            }

            if (!missionfailed && !pauseBtnObj.activeSelf)
            {
                pauseBtnObj.SetActive(true);
            }

            // Each Tab release flips the cursor mode, and the block below applies it on every GAME
            // frame.
            if (Input.GetKeyUp(KeyCode.Tab))
            {
                if (keepCursorLocked)
                {
                    keepCursorLocked = false;
                }
                else
                {
                    keepCursorLocked = true;
                }
            }

            if (keepCursorLocked)
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
            else
            {
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }


            // Escape is handled only when running in the macOS editor. It closes the ad reward
            // popup if that is open, and pauses otherwise.
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    if (adRewardPanel && adRewardPanel.activeSelf)
                    {
                        ButtonClick();
                        adRewardPanel.GetComponentInParent<AdRewardPopup>().HidePopup();
                    }
                    else
                    {
                        ButtonClick();
                        PauseBtn();
                    }
                }
            }
            // The C key opens settings from GAME. In SETTINGS the same key calls Resume.
            if (Input.GetKeyUp(KeyCode.C))
            {
                SettingsButton();
            }
            if (sniperZoomSlider.gameObject.activeSelf)
            {
                // Nudges the zoom by the wheel delta. The Slider keeps its value within minValue
                // and maxValue.
                if (Input.mouseScrollDelta.y != 0)
                {
                    sniperZoomSlider.value = sniperZoomSlider.value + Input.mouseScrollDelta.y;
                }
            }
        }
        else if (stateGame == GamePlayState.SETTINGS)
        {
            // Repeats every frame while settings are open: music stays paused and the play UI
            // stays hidden. Both C and editor Escape leave through Resume, not SettingDone, so the
            // pause button and banner handling follow Resume.
            if (LevelSoundManager.Instance != null)
            {
                LevelSoundManager.Instance.PauseBgMusic();
            }
            settingsButton.SetActive(false);
            pauseBtnObj.SetActive(false);
            gamePlayPanelObj.SetActive(false);
            settingsPanel.SetActive(true);
            successFailedPanelObj.SetActive(false);
            joystick.SetActive(false);
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;

            if (Input.GetKeyUp(KeyCode.C))
            {
                Resume();
            }

            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    ButtonClick();
                    if (adRewardPanel.activeSelf)
                    {
                        adRewardPanel.GetComponentInParent<AdRewardPopup>().HidePopup();
                    }
                    else
                    {
                        Resume();
                    }
                }
            }
        }
        else if (stateGame == GamePlayState.PAUSE)
        {
            // The hint text is rewritten every frame from hintno, which PauseBtn picked.
            if (LevelSoundManager.Instance != null)
            {
                LevelSoundManager.Instance.PauseBgMusic();
            }

            pauseBtnObj.SetActive(false);
            settingsButton.SetActive(false);
            gamePlayPanelObj.SetActive(false);
            pausePanelObj.SetActive(true);
            successFailedPanelObj.SetActive(false);
            joystick.SetActive(false);
            miniMap.SetActive(false);
            hint.text = hints[hintno];
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                // Escape works only after FreezeTime has set timeScale to 0, which happens one
                // second after PauseBtn.
                if (Input.GetKeyUp(KeyCode.Escape) && Time.timeScale == 0)
                {
                    ButtonClick();
                    if (adRewardPanel && adRewardPanel.activeSelf)
                    {
                        adRewardPanel.GetComponentInParent<AdRewardPopup>().HidePopup();
                    }
                    else
                    {
                        Resume();
                    }
                }
            }
        }
        else if (stateGame == GamePlayState.SUCCESS)
        {
            // Everything outside the onceStatsUpdate block repeats every frame. The block itself
            // runs only on the first SUCCESS frame.
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                if (Input.GetKeyUp(KeyCode.Escape) && adRewardPanel.activeSelf)
                {
                    ButtonClick();
                    adRewardPanel.GetComponentInParent<AdRewardPopup>().HidePopup();
                }
            }

            if (LevelSoundManager.Instance != null)
            {
                LevelSoundManager.Instance.PauseBgMusic();
            }

            pauseBtnObj.SetActive(false);

            gameover = true;
            gamePlayPanelObj.SetActive(false);

            pausePanelObj.SetActive(false);

            succesPanelObj.SetActive(true);
            successAdPanelObj.SetActive(true);

            successFailedPanelObj.SetActive(true);
            // The failed panel is hidden only on the first frame, so that if the block below shows
            // it in place of the next-level buttons, later frames do not hide it again.
            if (onceStatsUpdate)
            {
                failedPanelObj.SetActive(false);
            }
            failedAdPanelObj.SetActive(false);
            endlessPanelObj.SetActive(false);
            joystick.SetActive(false);
            miniMap.SetActive(false);

            if (onceStatsUpdate)
            {
                Resources.UnloadUnusedAssets();
                MissionPassSound();
                GameStatisticsManager.Instance.TournamentSaveStats();
                // Real missions schedule the rate popup three seconds later. The time-based
                // mission instead records TrainingDone.
                if (GameState.GetInstance.currentMission != GameState.AllMissions.k_TimeBased)
                {
                    Invoke("CheckAndShowRatePopup", 3);
                }
                else
                {
                    PlayerPrefs.SetInt("TrainingDone", 1);
                }

                if (playerObj != null)
                {
                    playerObj.GetComponent<InputControl>().FireUp();
                }

                // After more than two completed missions, the ad path is taken unless the rate
                // popup is due. Both paths end in EnableEndScreenButtons. With MissionsCompleted
                // at 3 and no popup due, the ad runs at 2.25 seconds and the buttons unlock at
                // 4.25 seconds.
                int missionsCompletedAlready = PlayerPrefs.GetInt("MissionsCompleted", 0);
                if (missionsCompletedAlready > 2 && !CheckRateCriteria())
                {
                    Invoke("ShowInterstitial", 2.25f);
                }
                else
                {
                    Invoke("EnableEndScreenButtons", 2f);
                }

                // The level stats are merged into the totals before PushScores and the analytics
                // calls.
                GameStatisticsManager.Instance.UpdateCurrentLevelStatsToTotalStats();

                PushScores();

                AnalyticsManager.GetInstance.MissionComplete();
                AnalyticsManager.GetInstance.MissionCompleteTime((int)GameStatisticsManager.Instance.totalTimePlayedCurrentLevel);

                // In Heroic mode, MissionsCompleted moves up to the current level only when that
                // level is higher and at most 24. Finishing level 5 with 4 recorded stores 5. The
                // unlock key for the current level is set either way.
                if (GameState.GetInstance.currentGameMode == GameState.GameMode.Heroic.ToString())
                {
                    if (PlayerPrefs.GetInt("currentLevel") > PlayerPrefs.GetInt("MissionsCompleted") && PlayerPrefs.GetInt("currentLevel") <= 24)
                    {
                        PlayerPrefs.SetInt("MissionsCompleted", PlayerPrefs.GetInt("currentLevel"));
                    }

                    PlayerPrefs.SetInt("MissionUnlockedNumber" + PlayerPrefs.GetInt("currentLevel"), 1);
                    PlayerPrefs.Save();
                }
                else
                {
                    // Legendary progress is stored relative to the heroic count. With
                    // totalMissionsHeroic at 20 and currentLevel 23, the stored value becomes 3
                    // unless it is already 3 or more.
                    if (PlayerPrefs.GetInt("currentLevel") > PlayerPrefs.GetInt("MissionsCompletedLegendary") + GameState.GetInstance.totalMissionsHeroic)
                    {
                        PlayerPrefs.SetInt("MissionsCompletedLegendary", PlayerPrefs.GetInt("currentLevel") - GameState.GetInstance.totalMissionsHeroic);
                    }
                }
                PlayerPrefs.Save();

                AchievementsManager.GetInstance.UpdateMissions(PlayerPrefs.GetInt("MissionsCompleted"));
                AchievementsManager.GetInstance.UpdateTimeAchievement();


                // Only a better star result replaces the stored one. The key combines the mode
                // name with the level number.
                int starsGained = GameStatisticsManager.Instance.CalculateRewardedStarts();
                if (starsGained > PlayerPrefs.GetInt("rewards" + GameState.GetInstance.currentGameMode + PlayerPrefs.GetInt("currentLevel"), 0))
                {
                    PlayerPrefs.SetInt("rewards" + GameState.GetInstance.currentGameMode + PlayerPrefs.GetInt("currentLevel"), starsGained);
                }
                PlayerPrefs.Save();

                joystick.SetActive(false);
                adstatus = false;
                onceStatsUpdate = false;

                hintno = UnityEngine.Random.Range(0, hints.Length);
                // Success cash grows with the level: 60 plus 5 times the level, where the level is
                // treated as at least 1. currentLevel 4 gives 80, and a missing key, read as 0,
                // gives 65.
                int levelIndex = PlayerPrefs.GetInt("currentLevel");
                levelIndex--;
                if (levelIndex < 0)
                {
                    levelIndex = 0;
                }
                randomCash = 60 + (5 * (levelIndex + 1));

                GameStatisticsManager.Instance.IncrementCash(randomCash);

                // Starts the reward reveal: images after 1 second, then the texts and count-ups
                // one second after that.
                Invoke("ShowSuccessRewardImages", 1);

                int current = PlayerPrefs.GetInt("currentLevel");
                Debug.Log("Current = " + (GameState.AllMissions)current);

                current++;

                // If the following mission is not downloaded, the success panel's buttons are
                // hidden and the failed panel is shown in their place.
                if (GameState.GetInstance.CheckIsGameDownloaded(current))
                {
                    failedPanelObj.SetActive(false);
                    endlessPanelObj.SetActive(false);
                }
                else
                {
                    Button[] components = succesPanelObj.GetComponentsInChildren<Button>();
                    foreach (Button b in components)
                    {
                        b.gameObject.SetActive(false);
                    }
                    Text[] texts = failedPanelObj.GetComponentsInChildren<Text>();
                    failedPanelObj.SetActive(true);
                    foreach (Text t in texts)
                    {
                        if (t.transform.parent == failedPanelObj.transform)
                        {
                            t.gameObject.SetActive(false);
                        }
                    }
                }
            }
            // These run every SUCCESS frame: the success hint is reapplied, the cursor is freed,
            // and the player's FPSController is looked up by name and disabled again.
            hintOnSuccess.text = hints[hintno];
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
            if (GameObject.Find("Player"))
            {
                GameObject.Find("Player").GetComponent<FPSController>().enabled = false;
            }
        }
        else if (stateGame == GamePlayState.FAILED)
        {
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                if (Input.GetKeyUp(KeyCode.Escape) && adRewardPanel.activeSelf)
                {
                    ButtonClick();
                    adRewardPanel.GetComponentInParent<AdRewardPopup>().HidePopup();
                }
            }

            if (LevelSoundManager.Instance != null)
            {
                LevelSoundManager.Instance.PauseBgMusic();
            }
            if (onceStatsUpdate)
            {
                Resources.UnloadUnusedAssets();
                MissionFailSound();
                GameStatisticsManager.Instance.TournamentSaveStats();
                if (playerObj != null)
                {
                    playerObj.GetComponent<InputControl>().FireUp();
                }
                int missionsCompletedAlready = PlayerPrefs.GetInt("MissionsCompleted", 0);
                if (missionsCompletedAlready > 2)
                {

                    Invoke("ShowInterstitial", 2.25f);
                }
                else
                {
                    Invoke("EnableEndScreenButtons", 2f);
                }

                // The integer Range excludes its upper bound, so the failure award is 10 to 20
                // cash.
                randomCash = UnityEngine.Random.Range(10, 21);

                GameStatisticsManager.Instance.IncrementCash(randomCash);

                Invoke("ShowSuccessRewardImages", 1);

                hintno = UnityEngine.Random.Range(0, hints.Length);
                onceStatsUpdate = false;

                GameStatisticsManager.Instance.UpdateCurrentLevelStatsToTotalStats();

                PushScores();
                AnalyticsManager.GetInstance.MissionFail();
                AnalyticsManager.GetInstance.MissionFailedTime((int)GameStatisticsManager.Instance.totalTimePlayedCurrentLevel);
                AchievementsManager.GetInstance.UpdateTimeAchievement();
            }

            gamePlayPanelObj.SetActive(false);

            pausePanelObj.SetActive(false);

            succesPanelObj.SetActive(false);
            successAdPanelObj.SetActive(false);

            // Endless runs end on the endless panel instead of the failed panel.
            if (GameController.Instance.isEndless)
            {
                endlessPanelObj.SetActive(true);
                failedPanelObj.SetActive(false);
            }
            else
            {
                endlessPanelObj.SetActive(false);
                failedPanelObj.SetActive(true);
            }


            successFailedPanelObj.SetActive(true);
            joystick.SetActive(false);
            gameover = true;
            joystick.SetActive(false);
            miniMap.SetActive(false);

            // A sniper death takes priority over the stealth-weapon hint for the three hostage
            // missions. Every other failure shows a random tip.
            if (killedBySniper)
            {
                hintOnFailed.text = GameState.GetInstance.GetLocalizedString(sniperKillHint, LocalizationManager.CurrentLanguage);
            }
            else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelHostages_Legendary || GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage || GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage)
            {
                hintOnFailed.text = GameState.GetInstance.GetLocalizedString(stealthHint, LocalizationManager.CurrentLanguage);
            }
            else
            {
                hintOnFailed.text = hints[hintno];
            }

            pauseBtnObj.SetActive(false);
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
            if (GameObject.Find("Player"))
            {
                GameObject.Find("Player").GetComponent<FPSController>().enabled = false;
            }
        }

        // This check sits outside every state branch, so Backspace reloads the level even in the
        // middle of play.
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            Retry();
        }
    }

    void EnableEndScreenButtons()
    {
        // Buttons come back after any failure and after a success on any mission except the last.
        // A success on lastMission loads the GameComplete scene three seconds later instead.
        if (missionfailed || (int)GameState.GetInstance.currentMission != GameState.GetInstance.lastMission)
        {
            foreach (GameObject obj in endScreenButtons)
            {
                obj.GetComponent<Button>().interactable = true;
                obj.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
            foreach (GameObject obj in endScreenTexts)
            {
                obj.GetComponent<Text>().color = new Color(0.8431373f, 0.7450981f, 0.1607843f, 1f);
            }
        }
        else
        {
            Invoke("GameEndSequence", 3);
        }
    }

    void GameEndSequence()
    {
        loadingPanel.SetActive(true);
        // Time scale is reset before loading, so the next scene does not start frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene("GameComplete");
    }

    void DisableEndScreenButtons()
    {
        // Makes the end-screen buttons non-interactive and lowers the alpha of their images and
        // labels. EnableEndScreenButtons restores full alpha.
        foreach (GameObject obj in endScreenButtons)
        {
            obj.GetComponent<Button>().interactable = false;
            obj.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.19607843f);
        }
        foreach (GameObject obj in endScreenTexts)
        {
            obj.GetComponent<Text>().color = new Color(0.8431373f, 0.7450981f, 0.1607843f, 0.19607843f);
        }
    }

    bool CheckRateCriteria()
    {
        return rpScript.RatePopupCriteria();
    }

    bool CheckAndShowRatePopup()
    {
        // Called through Invoke from the SUCCESS block, which discards the returned value.
        return rpScript.CheckAndShowPopup();
    }

    /// <summary>
    /// Reveals the reward images for both the success panel and the endless panel, whichever one is
    /// visible, then invokes the texts one second later.
    /// </summary>
    void ShowSuccessRewardImages()
    {
        totalCahsOnSuccessImage.gameObject.SetActive(true);
        totalQuestsOnSuccessImage.gameObject.SetActive(true);

        totalCashEndlessImage.gameObject.SetActive(true);
        totalQuestsEndlessImage.gameObject.SetActive(true);
        totalKillsEndlessImage.gameObject.SetActive(true);
        totalTimeEndlessImage.gameObject.SetActive(true);
        Invoke("ShowSuccessRewardTexts", 1f);
    }

    /// <summary>
    /// Sets every counter to zero and starts the coin sound only when the award is above 5 and
    /// effects are on. It then launches four count-up coroutines that run at the same time.
    /// </summary>
    void ShowSuccessRewardTexts()
    {
        totalCahsOnSuccessText.gameObject.SetActive(true);
        totalCahsOnSuccessText.text = "0";
        totalCashEndlessText.gameObject.SetActive(true);
        totalCashEndlessText.text = "0";
        Debug.Log("randomCash:" + randomCash);
        if (randomCash > 5 && PlayerPrefs.GetInt("soundfx") == 1)
        {
            totalCahsOnSuccessText.GetComponent<AudioSource>().Play();
            totalCashEndlessText.GetComponent<AudioSource>().Play();
        }
        StartCoroutine(CashCountUp());

        totalQuestsOnSuccessText.gameObject.SetActive(true);
        totalQuestsOnSuccessText.text = "0";
        totalQuestsEndlessText.gameObject.SetActive(true);
        totalQuestsEndlessText.text = "0";
        StartCoroutine(QuestsCountUp());

        totalKillsEndlessText.gameObject.SetActive(true);
        totalKillsEndlessText.text = "0";
        StartCoroutine(KillsCountUp());

        totalTimeEndlessText.gameObject.SetActive(true);
        totalTimeEndlessText.text = "00:00";
        StartCoroutine(TimeCountUp());
    }

    /// <summary>
    /// Each call adds 2 seconds, clamped to the level time, waits 0.5 divided by the level time,
    /// then restarts itself until it catches up. 120 seconds played gives 60 steps of about 4 ms,
    /// nominally a quarter second in all, though each wait lasts at least one frame.
    /// </summary>
    IEnumerator TimeCountUp(int total = 0)
    {
        total = total + 2;
        total = Mathf.Clamp(total, 0, (int)GameStatisticsManager.Instance.totalTimePlayedCurrentLevel);
        yield return new WaitForSeconds(0.5f / GameStatisticsManager.Instance.totalTimePlayedCurrentLevel);
        totalTimeEndlessText.text = GetTimeString(total);
        if (total < GameStatisticsManager.Instance.totalTimePlayedCurrentLevel)
        {
            StartCoroutine(TimeCountUp(total));
        }
    }

    /// <summary>
    /// Counts up by one per step, waiting one second divided by the kill total, so nominally the
    /// whole count takes one second.
    /// </summary>
    IEnumerator KillsCountUp(int total = 0)
    {
        total++;
        yield return new WaitForSeconds(1f / KilledAnimals);
        totalKillsEndlessText.text = total.ToString();
        if (total < KilledAnimals)
        {
            StartCoroutine(KillsCountUp(total));
        }
    }

    /// <summary>
    /// The unclaimed-achievement count is fetched again on every step, both for the delay and for
    /// the stop check, and the same number is written to both panels.
    /// </summary>
    IEnumerator QuestsCountUp(int total = 0)
    {
        total++;
        yield return new WaitForSeconds(1f / AchievementsManager.GetInstance.GetUnclaimedAchievements());
        totalQuestsOnSuccessText.text = total.ToString();
        totalQuestsEndlessText.text = total.ToString();
        if (total < AchievementsManager.GetInstance.GetUnclaimedAchievements())
        {
            StartCoroutine(QuestsCountUp(total));
        }
    }

    /// <summary>
    /// The step size is randomCash divided by 30 with integer division, clamped to 1 to 6. The last
    /// step jumps to randomCash and stops the coin sounds. An award of 80 steps by 2 through 76,
    /// and the step that reaches 78 jumps to 80.
    /// </summary>
    IEnumerator CashCountUp(int total = 0)
    {
        int addFactor = randomCash / 30;
        addFactor = Mathf.Clamp(addFactor, 1, 6);
        total = total + addFactor;
        yield return new WaitForSeconds(addFactor * 1f / randomCash);
        totalCahsOnSuccessText.text = total.ToString();
        totalCashEndlessText.text = total.ToString();
        if (total < randomCash - addFactor)
        {
            StartCoroutine(CashCountUp(total));
        }
        else
        {
            total = randomCash;
            totalCahsOnSuccessText.text = total.ToString();
            totalCahsOnSuccessText.GetComponent<AudioSource>().Stop();
            totalCashEndlessText.text = total.ToString();
            totalCashEndlessText.GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Shows nothing when NoAds is set, and always invokes EnableEndScreenButtons two seconds
    /// later.
    /// </summary>
    void ShowInterstitial()
    {
        int currentLevel = PlayerPrefs.GetInt("currentLevel");
        if (PlayerPrefs.GetInt("NoAds", 0) == 0)
        {
            if (GameController.Instance.isEndless)
            {
                // Endless mode alternates ads by the parity of EndlessAdsCount: even shows the
                // video ad and odd shows the forced interstitial. The count only rises when an ad
                // call is made, so an unavailable video leaves the parity unchanged.
                if (PlayerPrefs.GetInt("EndlessAdsCount", 0) % 2 == 0)
                {
                    Debug.Log("SHOWING UNITY AD");
                    if (AdsManagerRG.Instance.UnityAdAvailable("video"))
                    {
                        AdsManagerRG.Instance.UnityShowAd("video");
                        PlayerPrefs.SetInt("EndlessAdsCount", PlayerPrefs.GetInt("EndlessAdsCount", 0) + 1);
                    }
                }
                else
                {
                    Debug.Log("SHOWING ADMOB AD");
                    AdsManagerRG.Instance.AdmobShowForceInterstitial();
                    PlayerPrefs.SetInt("EndlessAdsCount", PlayerPrefs.GetInt("EndlessAdsCount", 0) + 1);
                }
            }
            else if (stateGame == GamePlayState.FAILED)
            {
                // On failure, platforms other than Android past level 24 use the video ad, and all
                // other cases use the forced interstitial.
                if (Application.platform != RuntimePlatform.Android && currentLevel > 24)
                {
                    Debug.Log("SHOWING UNITY AD");

                    if (AdsManagerRG.Instance.UnityAdAvailable("video"))
                    {
                        AdsManagerRG.Instance.UnityShowAd("video");
                    }
                }
                else
                {
                    Debug.Log("SHOWING ADMOB AD");
                    AdsManagerRG.Instance.AdmobShowForceInterstitial();
                }
            }
            else
            {
                // On success, the video ad is tried first. The interstitial is the fallback only
                // on Android or at level 24 and below.
                if (AdsManagerRG.Instance.UnityAdAvailable("video"))
                {
                    AdsManagerRG.Instance.UnityShowAd("video");
                }
                else if (Application.platform == RuntimePlatform.Android || currentLevel <= 24)
                {
                    AdsManagerRG.Instance.AdmobShowForceInterstitial();
                }
            }

        }

        Invoke("EnableEndScreenButtons", 2f);
    }

    public void PushScores()
    {
        // With no stored user name, nothing is sent. Otherwise each call creates another
        // persistent object carrying PushStatsWebService, and DontDestroyOnLoad keeps it alive
        // across scene loads.
        if (PlayerPrefs.GetString("userNameGooglePlay", string.Empty) == string.Empty)
        {
            Debug.Log("USER NOT REGISTERED TO GOOGLE PLAY");
        }
        else
        {
            GameObject go = new GameObject();
            go.name = "PushScores";
            go.AddComponent<PushStatsWebService>();
            DontDestroyOnLoad(go);
        }
    }

    public void VanishGift()
    {
        // Has no effect during the two seconds after GiftBoxAward, while shouldVanishGift is
        // false.
        if (shouldVanishGift)
        {
            canvas.GetComponent<Animator>().enabled = false;
            completeFade.SetActive(false);
            GiftBox.SetActive(false);
            gift1Ray.SetActive(false);
            gift1.SetActive(false);
            gift2Ray.SetActive(false);
            gift2.SetActive(false);
            gift3Ray.SetActive(false);
            gift3.SetActive(false);
        }
    }

    public void TrigGift()
    {
        shouldVanishGift = false;
        completeFade.SetActive(true);
        // The integer Range excludes 4, so the box is 1, 2 or 3. The award is revealed 0.1 seconds
        // later.
        boxNumber = UnityEngine.Random.Range(1, 4);
        GiftBox.SetActive(true);
        Invoke("GiftBoxAward", 0.1f);
    }

    public void GiftBoxAward()
    {
        canvas.SetActive(true);
        if (boxNumber == 1)
        {
            gift1Ray.SetActive(true);
            gift1.SetActive(true);
            int grenades = 1;
            PlayerPrefs.SetInt("Grenades", PlayerPrefs.GetInt("Grenades") + grenades);
            grenadeCount.text = grenades + "X";
            GrenText.text = PlayerPrefs.GetInt("Grenades").ToString();
        }
        else if (boxNumber == 2)
        {
            gift2Ray.SetActive(true);
            gift2.SetActive(true);
            // Awards 5, 10 or 15 medals, saves the stats, then reads the label back from the saved
            // key rather than the in-memory total.
            int medals = UnityEngine.Random.Range(1, 4) * 5;
            GameStatisticsManager.Instance.totalMedals = GameStatisticsManager.Instance.totalMedals + medals;
            medalCount.text = medals + "X";
            GameStatisticsManager.Instance.SaveStats();
            totalMedalsText.text = PlayerPrefs.GetInt("StatstotalMedals").ToString();
        }
        else if (boxNumber == 3)
        {
            gift3Ray.SetActive(true);
            gift3.SetActive(true);
            int armor = 1;
            PlayerPrefs.SetInt("HasArmor", PlayerPrefs.GetInt("HasArmor") + armor);
            armorCount.text = armor + "X";
            ArmorText.text = PlayerPrefs.GetInt("HasArmor").ToString();
        }

        Invoke("EnableVanishGift", 2);
    }

    private void EnableVanishGift()
    {
        shouldVanishGift = true;
    }

    public void IncrementGrenades(int grenadeAmount)
    {
        // Adds to the saved grenade count and updates both labels, the same way GiftBoxAward does
        // for box 1.
        PlayerPrefs.SetInt("Grenades", PlayerPrefs.GetInt("Grenades") + grenadeAmount);
        grenadeCount.text = grenadeAmount + "X";
        GrenText.text = PlayerPrefs.GetInt("Grenades").ToString();
    }

    public void IncrementArmor(int armorAmount)
    {
        // Stores the armor count, refreshes the labels, then has the tagged player's FPSPlayer
        // refresh its armor pricing. IncrementArmorAndEquip below equips the armor instead.
        PlayerPrefs.SetInt("HasArmor", PlayerPrefs.GetInt("HasArmor") + armorAmount);
        armorCount.text = armorAmount + "X";
        ArmorText.text = PlayerPrefs.GetInt("HasArmor").ToString();
        GameObject.FindGameObjectWithTag("Player").GetComponent<FPSPlayer>().UpdateArmorPricing();
    }

    public void IncrementArmorAndEquip(int armorAmount)
    {
        PlayerPrefs.SetInt("HasArmor", PlayerPrefs.GetInt("HasArmor") + armorAmount);
        armorCount.text = armorAmount + "X";
        ArmorText.text = PlayerPrefs.GetInt("HasArmor").ToString();
        GameObject.FindGameObjectWithTag("Player").GetComponent<FPSPlayer>().EquipArmor();
    }

    /// <summary>
    /// Ignored before missionBegun. The state changes to PAUSE at once, but time freezes only one
    /// second later, so the pause panel appears while time still runs. Resume cancels any freeze
    /// still pending.
    /// </summary>
    public void PauseBtn()
    {
        if (GameController.Instance.missionBegun)
        {
            AdsManagerRG.Instance.AdmobShowBanner();
            pauseBtnObj.SetActive(false);
            joystick.SetActive(false);
            gameover = true;
            resume = false;
            pause = true;
            stateGame = GamePlayState.PAUSE;
            hintno = UnityEngine.Random.Range(0, hints.Length);
            Invoke("FreezeTime", 1);
        }
    }

    private void FreezeTime()
    {
        Time.timeScale = 0;
    }

    public void SettingsButton()
    {
        // Unlike PauseBtn, this works before the mission begins, does not show the banner, and
        // freezes time after half a second.
        settingsButton.SetActive(false);
        joystick.SetActive(false);
        gameover = true;
        resume = false;
        pause = true;
        stateGame = GamePlayState.SETTINGS;
        Invoke("FreezeTime", 0.5f);
    }

    public void SettingDone()
    {
        // Restores music, time and the GAME state without touching the pause button or the banner.
        // The GAME branch of Update shows the pause button again on the next frame.
        if (LevelSoundManager.Instance != null)
        {
            LevelSoundManager.Instance.ResumeBgMusic();
        }

        settingsButton.SetActive(true);
        gameover = false;
        CancelInvoke("FreezeTime");
        Time.timeScale = 1;
        resume = true;
        pause = false;
        stateGame = GamePlayState.GAME;
        SensitivityManager.Instance.saveSensitivity();
    }

    public void Resume()
    {
        AdsManagerRG.Instance.AdmobHideBanner();
        if (LevelSoundManager.Instance != null)
        {
            LevelSoundManager.Instance.ResumeBgMusic();
        }
        settingsButton.SetActive(true);
        pauseBtnObj.SetActive(true);
        gameover = false;
        // Cancelling the pending FreezeTime stops it from freezing time after the player has
        // already resumed.
        CancelInvoke("FreezeTime");
        Time.timeScale = 1;
        resume = true;
        pause = false;
        stateGame = GamePlayState.GAME;
        SensitivityManager.Instance.saveSensitivity();
    }

    public void Retry()
    {
        loadingPanel.SetActive(true);
        gamestart = true;
        Time.timeScale = 1;
        // The time-based mission reloads the Tutorial scene. Other missions reload their own
        // scene. The interstitial is shown only when retrying from pause after more than ten
        // seconds of play. It is requested after LoadScene, which does not finish loading until
        // the frame ends.
        if (GameState.GetInstance.currentMission != GameState.AllMissions.k_TimeBased)
        {
            string scene = GameState.GetInstance.SceneName((int)GameState.GetInstance.currentMission);
            SceneManager.LoadScene(scene);
            if (stateGame == GamePlayState.PAUSE && GameStatisticsManager.Instance.totalTimePlayedCurrentLevel > 10)
            {
                AdsManagerRG.Instance.AdmobShowForceInterstitial();
            }
        }
        else
        {
            SceneManager.LoadScene("Tutorial");
        }
    }

    public void Menu()
    {
        loadingPanel.SetActive(true);
        GameState.GetInstance.isInTutorial = false;
        gamestart = true;
        Time.timeScale = 1;
        // Same ad rule as Retry. openMissionScreen is set on GameState before the menu scene
        // loads.
        if (GameState.GetInstance.currentMission != GameState.AllMissions.k_TimeBased)
        {
            GameState.GetInstance.openMissionScreen = true;
            Debug.LogWarning("turning on OPenMission:" + GameState.GetInstance.openMissionScreen);
            if (stateGame == GamePlayState.PAUSE && GameStatisticsManager.Instance.totalTimePlayedCurrentLevel > 10)
            {
                AdsManagerRG.Instance.AdmobShowForceInterstitial();
            }
        }
        Application.LoadLevel("Menu 1");
    }

    public void Next()
    {
        loadingPanel.SetActive(true);

        string scene = "GamePlay1";
        // Moves to the next mission, wrapping back to 1 after lastMission: with lastMission 30 and
        // currentLevel 30, the next level is 1. The 1-based number indexes missionsList to set
        // currentMission before MissionIntro loads.
        int curr = PlayerPrefs.GetInt("currentLevel");
        Debug.Log("Current = " + (GameState.AllMissions)curr);
        curr++;

        if (curr > GameState.GetInstance.lastMission)
        {
            curr = 1;
        }
        Debug.Log("Next = " + (GameState.AllMissions)curr);
        scene = GameState.GetInstance.SceneName(curr);

        PlayerPrefs.SetInt("currentLevel", curr);
        gamestart = true;
        Time.timeScale = 1;
        GameState.GetInstance.currentMission = MissionDetails.GetInstance.missionsList[curr - 1].enumValue;
        Application.LoadLevel("MissionIntro");
    }

    IEnumerator waitforSuccess()
    {
        // Success arrives after a three-second delay. A failure during the wait cancels it,
        // because missionfailed is checked only after the delay.
        yield return new WaitForSeconds(3);
        if (!missionfailed)
        {
            resume = false;
            missionSuccess = true;
            missionfailed = false;
            stateGame = GamePlayState.SUCCESS;
        }
    }

    IEnumerator succeedWithoutWait()
    {
        // Same flags as waitforSuccess, but without the delay, so SUCCESS takes effect on the next
        // Update.
        if (!missionfailed)
        {
            resume = false;
            missionSuccess = true;
            missionfailed = false;
            stateGame = GamePlayState.SUCCESS;
        }
        yield return null;
    }

    private void resetAdds()
    {
        onceCall = true;
    }

    public void SoundOnOff()
    {
        // Only 1 means on. Any other value, including 0, switches effects on when toggled.
        if (PlayerPrefs.GetInt("soundfx") == 1)
        {
            PlayerPrefs.SetInt("soundfx", 2);
            soundOnTexture.SetActive(false);
            soundOffTexture.SetActive(true);
            LevelSoundManager.Instance.SoundFxOff();
        }
        else
        {
            PlayerPrefs.SetInt("soundfx", 1);
            soundOnTexture.SetActive(true);
            soundOffTexture.SetActive(false);
            LevelSoundManager.Instance.SoundFxOn();
        }
    }

    public void GameOverStats(int headShotsCount, int accuracyCount, int longestShot, int bonusPoints)
    {
        // Headshots are divided by enemiesShouldDie, and accuracy and longest shot by 100. On
        // success, the bonus passed in is replaced by half the headshot ratio plus half the
        // accuracy ratio, times maxBonusPoints. Five headshots of 10 at 80% accuracy with 1000
        // maximum gives (0.25 + 0.4) × 1000 = 650. On failure the bonus is zero.
        tempStatsVal[0] = (float)headShotsCount / GameController.enemiesShouldDie;
        tempStatsVal[1] = (float)accuracyCount / 100;
        tempStatsVal[2] = (float)longestShot / 100;
        if (stateGame == GamePlayState.SUCCESS)
        {
            bonusPoints = (int)(((tempStatsVal[0] / 2 + tempStatsVal[1] / 2) * maxBonusPoints));
            tempStatsVal[3] = (float)bonusPoints / maxBonusPoints;
            GameStatisticsManager.Instance.GiveBonusPts(bonusPoints);
        }
        else
        {
            bonusPoints = 0;
            tempStatsVal[3] = 0;
        }
        tempStatsOrignal[0] = headShotsCount;
        tempStatsOrignal[1] = accuracyCount;
        tempStatsOrignal[2] = longestShot;
        tempStatsOrignal[3] = bonusPoints;
        StartCoroutine(UpdateStats());
    }

    IEnumerator UpdateStats()
    {
        // Raises texts and bars toward their final values in 0.05 steps, 0.1 seconds apart, about
        // two seconds in all. The exact values are written afterwards, because the float steps may
        // stop short of 1.
        for (float i = 0; i <= 1f; i += 0.05f)
        {
            headShotGameOverText.text = ((int)(tempStatsOrignal[0] * i)).ToString();
            accuracyGameOverText.text = ((int)(tempStatsOrignal[1] * i)).ToString() + "%";
            longestShotGameOverText.text = ((int)(tempStatsOrignal[2] * i)).ToString() + "m";
            BonusPointsGameOverText.text = "+" + ((int)(tempStatsOrignal[3] * i)).ToString();

            for (int j = 0; j < 4; j++)
            {
                statsBar[j].value = tempStatsVal[j] * i;
            }
            yield return new WaitForSeconds(0.1f);
        }

        headShotGameOverText.text = tempStatsOrignal[0].ToString();
        accuracyGameOverText.text = tempStatsOrignal[1].ToString() + "%";
        longestShotGameOverText.text = tempStatsOrignal[2].ToString() + "m";
        BonusPointsGameOverText.text = "+" + tempStatsOrignal[3].ToString();

        for (int i = 0; i < 4; i++)
        {
            statsBar[i].value = tempStatsVal[i];
        }
    }

    public string GetTimeString(int totalSeconds)
    {
        // Pads both fields to two digits and never wraps minutes into hours. 754 seconds gives
        // "12:34", and 65 gives "01:05".
        int minutes = totalSeconds / 60;
        int seconds = totalSeconds % 60;

        if (seconds < 10 && minutes < 10)
        {
            timeString = "0" + minutes.ToString() + ":0" + seconds.ToString();
        }
        else if (seconds > 9 && minutes < 10)
        {
            timeString = "0" + minutes.ToString() + ":" + seconds.ToString();
        }
        else if (seconds < 10 && minutes > 9)
        {
            timeString = minutes.ToString() + ":0" + seconds.ToString();
        }
        else
        {
            timeString = minutes.ToString() + ":" + seconds.ToString();
        }
        return timeString;
    }

    public void EnableSuicideWarning(bool enable)
    {
        suicideAttackWarning.SetActive(enable);
    }

    public GameObject attackWarning;
    public GameObject rangeWarning;

    public void SetSuicideWarningTypeAttack(bool isAttack)
    {
        if (isAttack)
        {
            attackWarning.SetActive(true);
            rangeWarning.SetActive(false);
        }
        else
        {
            rangeWarning.SetActive(true);
            attackWarning.SetActive(false);
        }

    }

    public void DisableWarningAfterDelay(float sec)
    {
        // The delayed hide checks which warning is showing when it fires, not when it was
        // scheduled.
        Invoke("DisableSuicideWarning", sec);
    }

    void DisableSuicideWarning()
    {
        // The hide applies only while the range warning is showing, so an attack warning turned on
        // in the meantime stays visible.
        if (rangeWarning.activeSelf)
        {
            suicideAttackWarning.SetActive(false);
        }
    }

    public void EnableGameUI()
    {
        // Shows the parent of the gameplay panel and returns to GAME. DisableGameUI sets EMPTY, so
        // Update stops changing any panel.
        stateGame = GamePlayState.GAME;
        gamePlayPanelObj.transform.parent.gameObject.SetActive(true);
        joystick.gameObject.SetActive(true);
    }

    public void DisableGameUI()
    {
        stateGame = GamePlayState.EMPTY;
        gamePlayPanelObj.transform.parent.gameObject.SetActive(false);
        joystick.gameObject.SetActive(false);
    }

    public GameObject leaderBoardMenu;

    public void LeaderBoardButton()
    {
        // Opens only if the user-name key exists, then loads the heroic or legendary board to
        // match the current mode.
        if (PlayerPrefs.HasKey("userNameGooglePlay"))
        {

            leaderBoardMenu.SetActive(true);
            if (GameState.GetInstance.currentGameMode == GameState.GameMode.Heroic.ToString())
            {
                GetLeaderboardWebService.Instance.HeroicClicked();
            }
            else
            {
                GetLeaderboardWebService.Instance.LegendaryClicked();
            }

        }
    }

    public void LeaderBoardBack()
    {
        leaderBoardMenu.SetActive(false);
    }

    /// <summary>
    /// Start resets it. While it is false, Update shows the gift video button on the end screens.
    /// </summary>
    public bool giftBoxVideoAvailed = false;

    public void WatchVideoForGiftBox()
    {
    }

    #region Injection

    public void DisableInjection()
    {
        injectionPanel.SetActive(false);
    }

    public void EnableInjection()
    {
        // Offered at most once per scene. If a rewarded ad is ready, the ad option is shown.
        // Otherwise the medal option appears when the player has more than injectionPrice medals.
        // If neither holds, nothing is recorded, so a later call can still make the offer.
        if (injectionAlreadyShown)
        {
            return;
        }
        if (AdsManagerRG.Instance.UnityRewardedAdAvailable("rewardedVideo"))
        {
            injectionPanel.SetActive(true);
            injectionButtonAds.SetActive(true);
            injectionButtonMedals.SetActive(false);
            injectionAlreadyShown = true;
            powerUpNotifier.GetComponent<PowerUpNotifier>().Picked("Health Low! Use Recovery Kit!");
        }
        else if (GameStatisticsManager.Instance.totalMedals > injectionPrice)
        {
            injectionPanel.SetActive(true);
            injectionButtonAds.SetActive(false);
            injectionButtonMedals.SetActive(true);
            injectionAlreadyShown = true;
            ObjectivesManager.Instance.ShowNotificiationAlert("Health Low! Use Recovery Kit!", 0f);
        }
    }

    public void InjectionWithAds()
    {
        // Heals the tagged player by 150 at once and sets showInjectionAd.
        showInjectionAd = true;
        injectionPanel.SetActive(false);
        GameObject.FindGameObjectWithTag("Player").GetComponent<FPSPlayer>().HealPlayer(150);
        ObjectivesManager.Instance.ShowNotificiationAlert("Health Recovered! Ad will show at end.", 0f);
    }

    public void InjectionWithMedals()
    {
        injectionPanel.SetActive(false);
        // Deducts the medals and writes the new total to preferences immediately, before the
        // player's recovery kit is applied.
        GameStatisticsManager.Instance.totalMedals -= injectionPrice;
        PlayerPrefs.SetInt("StatstotalMedals", GameStatisticsManager.Instance.totalMedals);
        PlayerPrefs.Save();
        GameObject.FindGameObjectWithTag("Player").GetComponent<FPSPlayer>().RecoveryKitCalled();
        ObjectivesManager.Instance.ShowNotificiationAlert("Health Recovered!", 0f);
    }

    public void FailMissionWithWait(float sec)
    {
        // Sets the failure flags on both this class and GUI_Controller, then switches to FAILED
        // after the delay. A waitforSuccess that finishes later sees missionfailed and does
        // nothing.
        StartCoroutine(FailMissionIn(sec));
    }

    IEnumerator FailMissionIn(float secs)
    {
        yield return new WaitForSeconds(secs);
        GUI_Controller.resume = false;
        GUI_Controller.missionfailed = true;
        missionfailed = true;
        stateGame = GamePlayState.FAILED;
    }

    #endregion

    public void AnimateLowHealth()
    {
        // The enabled flag of the slider's child Animator records whether the low-health animation
        // is running, so repeated calls do not restart it. DeAnimateLowHealth turns it off the
        // same way.
        if (!healthCounter.GetComponentInChildren<Animator>().enabled)
        {
            healthCounter.GetComponentInChildren<Animator>().enabled = true;
            healthCounter.GetComponentInChildren<Animator>().Play("healthBarAnim");
        }
    }

    public void DeAnimateLowHealth()
    {
        if (healthCounter.GetComponentInChildren<Animator>().enabled)
        {
            healthCounter.GetComponentInChildren<Animator>().Stop();
            healthCounter.GetComponentInChildren<Animator>().enabled = false;
        }
    }

    public bool AllKilled()
    {
        // The same at-least quota test that most branches of CheckMissionEndStatus use.
        return KilledAnimals >= GameController.enemiesShouldDie;
    }
}
