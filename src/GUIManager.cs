/*
 * Runs the main-menu screen: it switches which menu panels are visible, keeps the medal, cash,
 * star and statistics labels in step with shared game state every frame, and routes the hardware
 * back key. Menu opens go through the ShowMenuButton coroutine, which closes any open panel and
 * then calls ShowMenu, sometimes after a one-second wait. The Heroic/Legendary choice is saved in
 * PlayerPrefs and mirrored into GameState, LevelManager and the stats labels. Start reaches the
 * AdsManagerRG, LevelManager, GameStatisticsManager and TournamentManager singletons directly, so
 * they must exist before it runs. Debug-only panels and key shortcuts edit saved progress
 * directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ArabicSupport;
using System;
using UnityEngine.SceneManagement;

public class GUIManager : MonoBehaviour
{

    /// <summary>
    /// Holds the most recently awoken GUIManager; it stays null until Awake runs, so scripts that
    /// read Instance earlier get null.
    /// </summary>
    private static GUIManager instance = null;
    public static GUIManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Played through this object's AudioSource by ButtonClick, MissionSelect, GunBuy and
    /// GunUpgrade, each only when the saved "soundfx" value is 1.
    /// </summary>
    public AudioClip btnClick, msnSelect, upgradeSound, buySound;
    public GameObject gunpannelGui, shopGui, mainGui, Settingobject, mapGui, mapGuiWorld, statsGui, LanguagesPanel, Settingspanel, lockGUn, selectGun;
    public GameObject[] flaresBtns;
    public GameObject splash;
    public GameObject soldierImage;
    public GameObject backButton;
    public GameObject flames;
    public Text totalKillStats, totalHeadShotKillStats, overallAccuracyStats, longestShotStats, totalTimeStats, totalMedalsStats;
    public Text MainMenuMedals;
    public GameObject ScrollContent;
    public Sprite heroicSprite, legendarySprite;
    public Image gameModeImage;
    public Text gameModeText;
  
    public Text starsText,starsTextReal;

    /// <summary>
    /// Scratch field that GetTimeString overwrites and returns, so it only ever holds the last
    /// formatted value.
    /// </summary>
    private string timeString;
    public ClickCheck clickCheck;

    public GameObject quitMenuObj;

    public GameObject achievements;
    public Text questsText;
    /// <summary>
    /// When true, EnableCR fires the "animate" trigger on the button's Animator; when false,
    /// EnableCR does nothing.
    /// </summary>
    public bool showCR;
    public GameObject cRButton;

	public GameObject languageSelectionParent, languageSelectionBlocker;

    public GameObject HeroicSelected;
    public GameObject Heroic;
    public GameObject LegendarySelected;
    public GameObject Legendary;
    public GameObject HeroicSelectedSettings;
    public GameObject HeroicSettings;
    public GameObject LegendarySelectedSettings;
    public GameObject LegendarySettings;
    public GameObject ModeErrorNotificationObject;
    public GameObject AdTestMenuObj;
    public GameObject watchVideoMission;
    /// <summary>
    /// Set by WatchVideoForMission as soon as the rewarded ad is requested, not when it finishes;
    /// Start clears it.
    /// </summary>
    public bool missionVideoAvailed;

    public GameObject watchVideoShop;
    public bool shopVideoAvailed;

    public GameObject adRewardPopup;

    public GameObject leaderBoardMenu, leaderBoardLOGINPANEL;

    public GameObject weaponBuyPopup, weaponUpgradePopup, ratePopup;
    public GameObject achievementsObj;

    public RectTransform worldCanvas;
    public RectTransform screenCanvas;

    /// <summary>
    /// Gates the debug panels in DebugInit and every keyboard shortcut in Update; when false,
    /// DebugInit also forces player damage back on.
    /// </summary>
    public  bool debugMode;
    public GameObject[] debugPanels;
    public GameObject playerDamageOn;
    public GameObject playerDamageOff;
    public InputField additionalStars;

    void Awake()
    {
        // Frees assets and managed memory left over from the previous scene before this menu
        // builds itself.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // Assigned unconditionally, so a second GUIManager would replace the first as the shared
        // instance.
        instance = this;
    }

    public void ShowAchievements()
    {
        achievements.SetActive(true);
        mainGui.SetActive(false);
    }

    /// <summary>
    /// Shows the count of unclaimed achievement medals padded to at least two digits.
    /// </summary>
    public void UpdateQuestsCount()
    {
		int medalsAvailable= Achievements.AchievementsManager.GetInstance.GetUnclaimedMedals ();
        questsText.text = ""+medalsAvailable;
		// Example: 7 medals gives "07", while 12 stays "12".
		if (medalsAvailable<10) 
		{
			questsText.text = "0"+medalsAvailable;
		}
    }

    public void EnableCR()
    {
        if (showCR)
        {
            cRButton.GetComponent<Animator>().SetTrigger("animate");
        }
    }

    public void DisableCR()
    {
    }

    /// <summary>
    /// Order matters: the language prompt, banner and debug state come first, then the screen
    /// choice, and stats are loaded before the saved mode refills the stats labels.
    /// </summary>
    void Start()
    {
        // A missing "firstTimeLanguage" key reads as 0, so a fresh install shows the language
        // picker together with its input blocker.
        if(PlayerPrefs.GetInt("firstTimeLanguage", 0) == 0)
        {
            
            languageSelectionParent.SetActive(true);
            languageSelectionBlocker.SetActive(true);
        }
        else
        {
            languageSelectionParent.SetActive(false);
            languageSelectionBlocker.SetActive(false);
        }

        AdsManagerRG.Instance.AdmobHideBanner();
        DebugInit();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        UpdateQuestsCount();

        shopVideoAvailed = false;
        missionVideoAvailed = false;

        clickCheck = GetComponent<ClickCheck>();
        // Set when returning from gameplay to the mission list; it is cleared at once, so a later
        // load of this scene opens the main menu instead.
        if (GameState.GetInstance.openMissionScreen)
        {
            GameState.GetInstance.openMissionScreen = false;
            Debug.LogWarning("turning off OPenMission:" + GameState.GetInstance.openMissionScreen);
            mapGui.SetActive(true);
            soldierImage.SetActive(false);
            splash.SetActive(false);
            mainGui.SetActive(false);
            mapGuiWorld.SetActive(true);
            Settingobject.SetActive(false);
            gunpannelGui.SetActive(false);
            LevelManager.Instance.OpenMissionSelection();
            // ShowMapGui runs after a one-second delay rather than immediately, once the map
            // objects above are already on.
            Invoke("ShowMapGui", 1f);
            TournamentManager.Instance.CheckTournamentsAndShowButton();
        }
        else
        {
            ShowMainMenu();
        }
        // Resets time scale in case the previous scene left the game paused or slowed.
        Time.timeScale = 1;
        GameStatisticsManager.Instance.LoadStats();
        // Restores the saved mode through both the stats-tab buttons (the Clicked methods) and the
        // settings buttons plus game state (the ModeSelected methods).
        if(GameState.GetInstance.currentGameMode==GameState.GameMode.Heroic.ToString())
        {
            HeroicClicked();
            HeroicModeSelected();
        }
        else
        {
            LegendaryClicked();
            LegendaryModeSelected();
        }

        CopyComponent(screenCanvas, worldCanvas);
    }

    /// <summary>
    /// Default landing view: soldier art and main menu on, the map, settings and gun panels off.
    /// </summary>
    void ShowMainMenu()
    {
        soldierImage.SetActive(true);
        splash.SetActive(false);
        mainGui.SetActive(true);
        mapGui.SetActive(false);
       
        mapGuiWorld.SetActive(false);
        Settingobject.SetActive(false);
        gunpannelGui.SetActive(false);

        TournamentManager.Instance.CheckTournamentsAndShowButton();
    }

    /// <summary>
    /// Only the "setting" name hides anything; "map" and "gun" pass through unchanged, leaving
    /// ShowMenu to hide those panels.
    /// </summary>
    void HideMenuRevAnim(string strBtn)
    {
        if (strBtn == "setting")
        {
            HideSettings();
        }
    }

    /// <summary>
    /// Turns on the panel named by strBtn and hides the others; an unknown name changes nothing.
    /// Stats is the only view that shows the banner here, and it does so after the hide helpers,
    /// which hide the banner.
    /// </summary>
    void ShowMenu(string strBtn)
    {
        if (strBtn == "map")
        {
            mapGui.SetActive(true);
            mapGuiWorld.SetActive(true);
            hideWeapons();
            HideStatsGui();
            HideSettings();
            mainGui.SetActive(false);
        }

        if (strBtn == "gun")
        {
            GetComponent<ShopManagerNew>().ShowShopMenu();
            HideSettings();
            HideMapGui();
            HideStatsGui();
            ActivateAnimator();
            mainGui.SetActive(false);
        }

        if (strBtn == "setting")
        {
            Settingobject.SetActive(true);
            HideMapGui();
            hideWeapons();
            HideStatsGui();
            mainGui.SetActive(false);
        }

        if (strBtn == "stats")
        {
            statsGui.SetActive(true);
            HideMapGui();
            hideWeapons();
            HideSettings();
            mainGui.SetActive(false);
            AdsManagerRG.Instance.AdmobShowBanner();
        }
    }

    public void ActivateAnimator()
    {
    }

    public void DisableAnimator()
    {
    }

    /// <summary>
    /// If the map, gun panel or settings is open it is closed first, with a one-second wait for gun
    /// or settings before the new view opens; with none open the switch is immediate. The map wins
    /// when several are active.
    /// </summary>
    IEnumerator ShowMenuButton(string strBtn)
    {
        if (mapGui.activeSelf || gunpannelGui.activeSelf || Settingobject.activeSelf)
        {
            if (mapGui.activeSelf)
            {
                HideMenuRevAnim("map");
                ShowMenu(strBtn);
                yield break;
            }
            else
            if (gunpannelGui.activeSelf)
            {
                HideMenuRevAnim("gun");
                yield return new WaitForSeconds(1f);
                ShowMenu(strBtn);
                yield break;
            }
            else
            if (Settingobject.activeSelf)
            {
                HideMenuRevAnim("setting");
                yield return new WaitForSeconds(1f);
                ShowMenu(strBtn);
                yield break;
            }
        }
        else
        {
            ShowMenu(strBtn);
        }


    }

    public void ShowMapGui()
    {
        // Star totals for both modes are recomputed before the map opens so the chapter view shows
        // current values.
        LevelManager.Instance.CalculateAndShowStars();
        LevelManager.Instance.CalculateAndShowStarsLegendary();
        StartCoroutine(ShowMenuButton("map"));

		// First visit only: a missing key reads as 0, so the tutorial funnel step is logged once
		// and the flag is then stored as 1.
		if(PlayerPrefs.GetInt("TutorialComplete")!=1)
		{
			AnalyticsManager.GetInstance.FunnelTutorialWithStep (FunnelTutorialSteps.display_missions, "select_missions");
			PlayerPrefs.SetInt("TutorialComplete", 1);
			GetComponent<Tutorial>().isCompleteTutorialDone ();
		}
    }

    public void HideMapGui()
    {
        AdsManagerRG.Instance.AdmobHideBanner();
        mapGui.SetActive(false);
        mapGuiWorld.SetActive(false);
        LevelManager.Instance.Reset();
    }

    /// <summary>
    /// Back goes one level at a time: from a selected chapter's missions to chapter selection,
    /// otherwise out of the map to the main menu.
    /// </summary>
    public void BackFromMapGui() // go back from map selection screen.
    {
        if (LevelManager.Instance.chapterSelected)
        {
            LevelManager.Instance.OpenChapterSelection();
        }
        else
        {
            soldierImage.SetActive(true);
            mainGui.SetActive(true);
            HideMapGui();
        }
    }

    public void ShowStatsGui()
    {
        StartCoroutine(ShowMenuButton("stats"));

    }

    public void BackFromStatsGui()
    {
        mainGui.SetActive(true);
        HideStatsGui();
    }
    public void HideStatsGui()
    {
        AdsManagerRG.Instance.AdmobHideBanner();
        statsGui.SetActive(false);
    }

    /// <summary>
    /// Toggles settings against the main menu; the banner is shown on both paths, including when
    /// settings close.
    /// </summary>
    public void ShowSetting()
    {
        AdsManagerRG.Instance.AdmobShowBanner();
        if (Settingobject.activeSelf == true)
        {
            Settingobject.SetActive(false);
            mainGui.SetActive(true);
        }
        else
        {
            Settingobject.SetActive(true);
            mainGui.SetActive(false);
        }
    }

    /// <summary>
    /// Back first leaves the language sub-panel for the main settings panel; only a second back
    /// closes settings entirely.
    /// </summary>
    public void BackFromSettings()
    {
        if (LanguagesPanel.activeSelf == true)
        {
            LanguagesPanel.SetActive(false);
            Settingspanel.SetActive(true);   

        }
        else
        {
            mainGui.SetActive(true);

            HideSettings();
        }
    }
    public void HideSettings()
    {
        AdsManagerRG.Instance.AdmobHideBanner();
        Settingobject.SetActive(false);
    }

    public void BackFromWeapons()
    {
        // Back is ignored until the shop tutorial has reached shop_closed; after that it also
        // clears any buy or upgrade confirmation and the not-enough-medals notice before hiding
        // the shop.
        if (GetComponent<ShopManagerNew>().tutorialState == ShopManagerNew.TutorialState.shop_closed)
        {
            mainGui.SetActive(true);
            weaponBuyPopup.SetActive(false);
            weaponUpgradePopup.SetActive(false);
            GetComponent<ShopManagerNew>().notEnoughMedals.SetActive(false);
            hideWeapons();
        }
    }
    public void hideWeapons()
    {
        GetComponent<ShopManagerNew>().HideShopMenu();
    }
    public void showWeapons()
    {
        // The first shop opening moves its tutorial from not_started to shop_opened; later
        // openings leave the state alone.
        if(GetComponent<ShopManagerNew>().tutorialState == ShopManagerNew.TutorialState.not_started)
        {
            GetComponent<ShopManagerNew>().UpdateTutorialStateTo(ShopManagerNew.TutorialState.shop_opened);
            
        }
        StartCoroutine(ShowMenuButton("gun"));
    }

    /// <summary>
    /// Changes only the stats screen's mode tabs and figures; the saved mode is changed by
    /// HeroicModeSelected.
    /// </summary>
    public void HeroicClicked()
    {
        UpdateStatsFunc(true);
        HeroicSelected.SetActive(true);
        Heroic.SetActive(false);
        LegendarySelected.SetActive(false);
        Legendary.SetActive(true);
    }

    public void LegendaryClicked()
    {
        UpdateStatsFunc(false);
        HeroicSelected.SetActive(false);
        Heroic.SetActive(true);
        LegendarySelected.SetActive(true);
        Legendary.SetActive(false);
    }

    /// <summary>
    /// Saves Heroic as the mode in PlayerPrefs and GameState, then refreshes the mode badge, cash
    /// label and star fraction before LevelManager switches over.
    /// </summary>
    public void HeroicModeSelected()
    {
        UpdateStatsFunc(true);
        HeroicSelectedSettings.SetActive(true);
        HeroicSettings.SetActive(false);
        LegendarySelectedSettings.SetActive(false);
        LegendarySettings.SetActive(true);
        PlayerPrefs.SetString("BattleField_GameMode", GameState.GameMode.Heroic.ToString());
        GameState.GetInstance.currentGameMode = GameState.GameMode.Heroic.ToString();
        gameModeImage.sprite = heroicSprite;
        gameModeText.text = GameState.GetInstance.currentGameMode;
        starsText.text = GameStatisticsManager.Instance.totalCash.ToString();
        // The denominator allows three stars per Heroic mission, e.g. 20 missions show as "x/60".
        starsTextReal.text = GameState.GetInstance.GetTotalStarsForCurrentMode().ToString()+"/"+ (GameState.GetInstance.totalMissionsHeroic*3);
        LevelManager.Instance.SwitchToHeroic();
    }

    public void LegendaryModeSelected()
    {
        Debug.Log(PlayerPrefs.GetInt("MissionsCompleted"));
        // Legendary opens only after at least totalMissionsHeroic Heroic missions are completed;
        // otherwise nothing changes except that the error notice appears.
        if (PlayerPrefs.GetInt("MissionsCompleted", 0) >= GameState.GetInstance.totalMissionsHeroic)
        {
            UpdateStatsFunc(false);
            HeroicSelectedSettings.SetActive(false);
            HeroicSettings.SetActive(true);
            LegendarySelectedSettings.SetActive(true);
            LegendarySettings.SetActive(false);
            PlayerPrefs.SetString("BattleField_GameMode", GameState.GameMode.Legendary.ToString());
            GameState.GetInstance.currentGameMode = GameState.GameMode.Legendary.ToString();
            gameModeImage.sprite = legendarySprite;
            gameModeText.text = GameState.GetInstance.currentGameMode;
            LevelManager.Instance.CalculateAndShowStarsLegendary();
            starsText.text = GameStatisticsManager.Instance.totalCash.ToString();
            LevelManager.Instance.SwitchToLegendary();
        }
        else
        {
            ModeErrorNotificationObject.SetActive(true);
        }
    }


    /// <summary>
    /// Fills the stats labels from GameStatisticsManager for the chosen mode; the medal and cash
    /// totals are shared by both modes.
    /// </summary>
    public void UpdateStatsFunc(bool isHeroic)
    {

        if (isHeroic)
        {
            totalKillStats.text = GameStatisticsManager.Instance.totalKills.ToString();
            totalHeadShotKillStats.text = GameStatisticsManager.Instance.totalheadKills.ToString();
            overallAccuracyStats.text = GameStatisticsManager.Instance.accuracy.ToString() + "%";
            longestShotStats.text = GameStatisticsManager.Instance.longestShotDistance.ToString() + "m";
            // Time played is truncated to whole seconds before formatting.
            totalTimeStats.text = GetTimeString((int)GameStatisticsManager.Instance.totalTimePlayed);
        }
        else
        {
            totalKillStats.text = GameStatisticsManager.Instance.totalKillsLegendary.ToString();
            totalHeadShotKillStats.text = GameStatisticsManager.Instance.totalheadKillsLegendary.ToString();
            overallAccuracyStats.text = GameStatisticsManager.Instance.accuracyLegendary.ToString() + "%";
            longestShotStats.text = GameStatisticsManager.Instance.longestShotDistanceLegendary.ToString() + "m";
            totalTimeStats.text = GetTimeString((int)GameStatisticsManager.Instance.totalTimePlayedLegendary);
        }

        totalMedalsStats.text = GameStatisticsManager.Instance.totalMedals.ToString();
        starsText.text = GameStatisticsManager.Instance.totalCash.ToString();
    }

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
    public void EmailClicked()
    {
        string email = GameState.GetInstance.supportEmail;
        string subject = MyEscapeURL("FEEDBACK/SUGGESTION");        
        // The body carries app version, build code, device model and OS between separator lines,
        // so support mail arrives with device details.
        string body = MyEscapeURL("\n\n\n\n________\n\nPlease Do Not Modify This\n\nApp Version:" + CurrentBundleVersion.version + "\n\nApp Build Code:" + CurrentBundleCode.bundleCode + "\n\nModel: " + SystemInfo.deviceModel + "\n\nOS: " + SystemInfo.operatingSystem + "\n\n________");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

	public void ShowMediation()
	{
	}

	public void FacebookButton()
	{
    }

    public void FacebookButtonClose()
    {
    }

    public void ButtonClick()
    {
        // A missing "soundfx" key reads as 0, so sound stays off until the setting is stored as 1.
        if(PlayerPrefs.GetInt("soundfx")==1)
        {
            GetComponent<AudioSource>().PlayOneShot(btnClick);
        }
    }

    public void MissionSelect()
    {
        if (PlayerPrefs.GetInt("soundfx") == 1)
            GetComponent<AudioSource>().PlayOneShot(msnSelect);
    }
    public void GunBuy()
    {
        if (PlayerPrefs.GetInt("soundfx") == 1)
            GetComponent<AudioSource>().PlayOneShot(buySound);
    }
    public void GunUpgrade()
    {
        if (PlayerPrefs.GetInt("soundfx") == 1)
            GetComponent<AudioSource>().PlayOneShot(upgradeSound);
    }

    public void LeaderBoardButton()
    {
        // A stored "userNameGooglePlay" key counts as logged in; without it only the login panel
        // opens. The leaderboard tab opened follows the current mode.
        if (PlayerPrefs.HasKey("userNameGooglePlay"))
        {
            AdsManagerRG.Instance.AdmobShowBanner();
            leaderBoardMenu.SetActive(true);
            mainGui.SetActive(false);

            if (GameState.GetInstance.currentGameMode == GameState.GameMode.Heroic.ToString())
            {
                GetLeaderboardWebService.Instance.HeroicClicked();
            }
            else
            {
                GetLeaderboardWebService.Instance.LegendaryClicked();
            }
        }
        else
        {
            leaderBoardLOGINPANEL.SetActive(true);
        }
    }

    public  void HideLeaderboardLoginPanel()
    {
        leaderBoardLOGINPANEL.SetActive(false);
    }
    public void LeaderBoardFB()
    {
		// GetString returns an empty string for a missing key, so this returns early both when no
		// user id is saved and when it is shorter than two characters.
		string userID = PlayerPrefs.GetString (TournamentManager.userID);
		if(userID.Length<2)
		{
			return;
		}
		// Builds the leaderboard name as the user id, "*", then the user name, only when none is
		// stored, so LeaderBoardButton below then passes its login check.
		if (!PlayerPrefs.HasKey ("userNameGooglePlay") || PlayerPrefs.GetString ("userNameGooglePlay", "") == "") {
			PlayerPrefs.SetString ("userNameGooglePlay", PlayerPrefs.GetString (TournamentManager.userID) + "*" + PlayerPrefs.GetString (TournamentManager.userName));
		}
        PlayerPrefs.Save();
        LeaderBoardButton();
    }

    public void LeaderBoardBack()
    {
        AdsManagerRG.Instance.AdmobHideBanner();
        leaderBoardMenu.SetActive(false);
        mainGui.SetActive(true);
    }

    public string GetTimeString(int seconds)
    {
        // Whole hours and minutes only, leftover seconds dropped and no padding; e.g. 7384 gives 2
        // hours, remainder 184 gives 3 minutes, so "2h:3m".
        int hours = seconds / 3600;
        seconds = seconds % 3600;

        int mins = seconds / 60;

        timeString = hours.ToString() + "h:" + mins.ToString() + "m";
        return timeString;
    }
    /// <summary>
    /// Per-frame refresh of the medal, cash and star labels, plus flame visibility, the mission
    /// video button, debug shortcuts and back-key routing.
    /// </summary>
    void Update()
    {
        MainMenuMedals.text = GameStatisticsManager.Instance.totalMedals.ToString();
        totalMedalsStats.text = GameStatisticsManager.Instance.totalMedals.ToString();
        starsText.text= GameStatisticsManager.Instance.totalCash.ToString();
        starsTextReal.text= GameState.GetInstance.GetTotalStarsForCurrentMode().ToString() + "/" + (GameState.GetInstance.totalMissionsHeroic * 3);

        // The flames effect shows only while none of the listed overlay menus is open.
        if (mapGui.activeSelf || gunpannelGui.activeSelf || Settingobject.activeSelf || statsGui.activeSelf || IAP.Instance.IAPMenuObj.activeSelf || shopGui.activeSelf || achievementsObj.activeSelf || leaderBoardMenu.activeSelf)
        {
            flames.SetActive(false);
        }
        else
        {
            flames.SetActive(true);
        }

        // The mission video button needs the map open with a rewarded ad ready, Heroic progress
        // incomplete, a chapter with index 0 or 1 selected, and that chapter not locked.
        if (mapGui.activeSelf && AdsManagerRG.Instance.UnityRewardedAdAvailable("rewardedVideo"))
        {
            if (PlayerPrefs.GetInt("MissionsCompleted", 0) < GameState.GetInstance.totalMissionsHeroic &&
                LevelManager.Instance.selectedChapter < 2 &&
                (LevelManager.Instance.chapterSelected == true) &&
                LevelManager.Instance.ChapterCheckLockedWarning(LevelManager.Instance.selectedChapter) == false)
            {
                watchVideoMission.SetActive(true);
            }
            else
            {
                watchVideoMission.SetActive(false);
            }
        }
        else
        {
            watchVideoMission.SetActive(false);
        }

        // GetKeyUp is true only on the release frame, so each shortcut fires once per press while
        // its modifier is held; Right Ctrl+N is checked before Left Shift+N.
        if (debugMode && Input.GetKey(KeyCode.RightControl) && Input.GetKeyUp(KeyCode.N))
        {
            ForceLockAllMission();
        }
        else if (debugMode && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyUp(KeyCode.N))
        {
            ForceUnlockNextMission();
        }

        if (debugMode && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyUp(KeyCode.G))
        {
            clickCheck.ForceBuySelectedWeapon();
        }

        // Left Shift+R wipes every saved pref and reloads the current scene.
        if (debugMode && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyUp(KeyCode.R))
        {
                PlayerPrefs.DeleteAll();
                PlayerPrefs.Save();
            Application.LoadLevel(Application.loadedLevel);
        }

        // The first matching case wins, in priority order: tickets, tournament, popups and the
        // starter dialog before full menus, so one press closes only the topmost item. While the
        // language picker is open the press is swallowed with no action.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ButtonClick();

            if(TicketsManager.Instance.ticketsPanel.activeSelf)
            {
                if (TicketsManager.Instance.webViewPanel.activeSelf)
                {
                    TicketsManager.Instance.CloseWebView();
                }
                else
                {
                    TicketsManager.Instance.CloseTicketsMenu();
                }
            }
            else  if (TournamentManager.Instance.tournamentPopup.activeSelf || TournamentManager.Instance.tournamentLeaderBoard.activeSelf)
            {
                TournamentManager.Instance.AndroidBack();
            }
            else
            if (adRewardPopup.activeSelf)
            {
                adRewardPopup.GetComponentInParent<AdRewardPopup>().HidePopup();
            }
            else
          if (weaponBuyPopup.activeSelf)
            {
                GetComponent<ShopManagerNew>().VanishConfirmPurchase();
            }
            else
          if (weaponUpgradePopup.activeSelf)
            {
                GetComponent<ShopManagerNew>().VanishConfirmUpgrade();
            }
            else
            if (ratePopup.activeSelf)
            {
                GameObject.Find("RateScript").GetComponent<RateScript>().Later();
            }
            else
            if (GetComponent<StarterPackManager>().starterDialogue.activeSelf)
            {
                GetComponent<StarterPackManager>().starterDialogue.SetActive(false);
            }
            else if(languageSelectionParent.activeSelf)
            {
            }
            else
            if (!shopGui.activeSelf && !achievementsObj.activeSelf && !quitMenuObj.activeSelf && !Settingobject.activeSelf && !mapGui.activeSelf && !gunpannelGui.activeSelf && !statsGui.activeSelf && !IAP.Instance.IAPMenuObj.activeSelf && !leaderBoardMenu.activeSelf && !GetComponent<StarterPackManager>().starterDialogue.activeSelf) 
            {
                // Reached only when none of the listed menus or the starter dialog is open, so
                // back from the bare main menu asks to quit.
                ShowQuitDialogue();
            }
            else
            if (!shopGui.activeSelf && !achievementsObj.activeSelf && quitMenuObj.activeSelf && !Settingobject.activeSelf && !mapGui.activeSelf && !gunpannelGui.activeSelf && !statsGui.activeSelf && !IAP.Instance.IAPMenuObj.activeSelf && !leaderBoardMenu.activeSelf)
            {
                // A back press while the quit dialog is the only listed menu open dismisses it.
                HideQuitDialogue();
            }
            else
            if (!shopGui.activeSelf && !achievementsObj.activeSelf && Settingobject.activeSelf && !quitMenuObj.activeSelf && !mapGui.activeSelf && !gunpannelGui.activeSelf && !statsGui.activeSelf && !IAP.Instance.IAPMenuObj.activeSelf && !leaderBoardMenu.activeSelf)
            {
                BackFromSettings();
            }
            else
            if (!shopGui.activeSelf && !achievementsObj.activeSelf && gunpannelGui.activeSelf && !quitMenuObj.activeSelf && !Settingobject.activeSelf && !mapGui.activeSelf && !statsGui.activeSelf && !IAP.Instance.IAPMenuObj.activeSelf && !leaderBoardMenu.activeSelf)
            {
                BackFromWeapons();
            }
            else
            if (shopGui.activeSelf && !achievementsObj.activeSelf && !gunpannelGui.activeSelf && !quitMenuObj.activeSelf && !Settingobject.activeSelf && !mapGui.activeSelf && !statsGui.activeSelf && !IAP.Instance.IAPMenuObj.activeSelf && !leaderBoardMenu.activeSelf)
            {
                // The shop panel backs out through the same path as the gun panel.
                BackFromWeapons();
            }
            else
            if (!shopGui.activeSelf && !achievementsObj.activeSelf && mapGui.activeSelf && !quitMenuObj.activeSelf && !Settingobject.activeSelf && !gunpannelGui.activeSelf && !statsGui.activeSelf && !IAP.Instance.IAPMenuObj.activeSelf && !leaderBoardMenu.activeSelf)
            {
                BackFromMapGui();
            }
            else
            if (!shopGui.activeSelf && !achievementsObj.activeSelf && !quitMenuObj.activeSelf && !Settingobject.activeSelf && !mapGui.activeSelf && !gunpannelGui.activeSelf && statsGui.activeSelf && !IAP.Instance.IAPMenuObj.activeSelf && !leaderBoardMenu.activeSelf)
            {
                BackFromStatsGui();
            }
            else
            if (!shopGui.activeSelf && !achievementsObj.activeSelf && leaderBoardMenu.activeSelf)
            {
                LeaderBoardBack();
            }
            else
            if (!shopGui.activeSelf && !achievementsObj.activeSelf && IAP.Instance.IAPMenuObj.activeSelf)
            {
                IAP.Instance.HideIAPMenu();
            }
            else
            if (shopGui.activeSelf && !achievementsObj.activeSelf && IAP.Instance.IAPMenuObj.activeSelf)
            {
                // Reached when the IAP menu is open over the shop; only the IAP menu is closed.
                IAP.Instance.HideIAPMenu();
            }
            else
            if (!shopGui.activeSelf && achievementsObj.activeSelf)
            {
                achievementsObj.GetComponent<AchievementsUI>().Back();
            }
            
        }
    }


    public void Rate()
    {
        // Editor and other platforms fall back to otherURL; Android and iPhone use their store
        // links.
        var url = GameState.GetInstance.otherURL;
        if (Application.platform == RuntimePlatform.Android)
        {
            url = GameState.GetInstance.googlePlayURL;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            url = GameState.GetInstance.appleAppStoreURL;
        }
        Application.OpenURL(url);
    }

    public void NMA()
    {
        var url = "https://play.google.com/store/apps/details?id=com.example.app";
        // Only iPhone switches to the App Store listing; every other platform opens the Play
        // listing.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            url = "https://itunes.apple.com/app/idAPP_STORE_ID";
        }
        Application.OpenURL(url);
    }

    public void ShowQuitDialogue()
    {
        quitMenuObj.SetActive(true);
    }

    public void HideQuitDialogue()
    {
        quitMenuObj.SetActive(false);
    }

    public void QuitApplication()
    {
      
        Application.Quit();
    }





    //Ad view and rewards :--



    public void WatchVideoForMission()
    {
        AdsManagerRG.Instance.UnityShowRewardedAd(GameState.AdRewardType.mission_unlock, "rewardedVideo", 0);
        // Marked as used immediately after the request, without waiting for the ad result.
        missionVideoAvailed = true;
    }

    public void WatchVideoForWeapon()
    {
    }



    /// <summary>
    /// Debug helper that advances progress by one mission in the current mode; it does nothing when
    /// the selected chapter is locked.
    /// </summary>
    public void ForceUnlockNextMission()
    {
        if (LevelManager.Instance.ChapterCheckLockedWarning(LevelManager.Instance.selectedChapter))
        {
            return;
        }

        if (GameState.GetInstance.currentGameMode == GameState.GameMode.Heroic.ToString())
        {
            int currentMissionsCompleted = PlayerPrefs.GetInt("MissionsCompleted", 0);
            int selectedChapter = LevelManager.Instance.selectedChapter;
            if (selectedChapter == 0)
            {
                // Chapter 0 progress is a completed-missions counter, so unlocking is an increment
                // followed by a lock refresh.
                currentMissionsCompleted += 1;
                PlayerPrefs.SetInt("MissionsCompleted", currentMissionsCompleted);
                PlayerPrefs.Save();
                LevelManager.Instance.CheckMissionLocksCompletedRewards();
            }
            else
            {
                Debug.Log("CHAPTER 2 - Unlocking");
                // Later chapters use per-mission "MissionUnlockedNumber" keys numbered after
                // chapter 0; e.g. with 10 missions in chapter 0 the scan starts at key 11 and sets
                // the first key still 0 to 1.
                int chapter1Count = MissionDetails.GetInstance.chaptersList[0].Count + 1;
                Debug.Log("Chapter1 Count: " + chapter1Count);
                for (int h = 0; h < MissionDetails.GetInstance.chaptersList[selectedChapter].Count; h++)
                {
                    if (PlayerPrefs.GetInt("MissionUnlockedNumber" + (chapter1Count + h), 0) == 0)
                    {
                        PlayerPrefs.SetInt("MissionUnlockedNumber" + (chapter1Count + h), 1);
                        PlayerPrefs.Save();
                        LevelManager.Instance.CheckMissionLocksCompletedRewards();
                        // Setting h to the count ends the loop after the first unlock, so one call
                        // opens one mission.
                        h = MissionDetails.GetInstance.chaptersList[selectedChapter].Count;
                        Debug.Log("Unlocking.. " + (chapter1Count + h));
                    }
                    else
                    {
                        Debug.Log("AlreadyUnlocked: " + (chapter1Count + h));
                    }
                }
            }
        }
        else
        {
            // Legendary keeps a single counter that is incremented whatever chapter is selected.
            int currentMissionsCompletedLegendary = PlayerPrefs.GetInt("MissionsCompletedLegendary", 0);
            currentMissionsCompletedLegendary += 1;
            PlayerPrefs.SetInt("MissionsCompletedLegendary", currentMissionsCompletedLegendary);
            PlayerPrefs.Save();
            LevelManager.Instance.CheckMissionLocksCompletedRewardsLegendary();
        }
    }

    public void ForceUnlockAllMission()
    {
        int currentMissionsCompleted = GameState.GetInstance.totalMissionsHeroic;
        PlayerPrefs.SetInt("MissionsCompleted", currentMissionsCompleted);
        PlayerPrefs.Save();
        LevelManager.Instance.CheckMissionLocksCompletedRewards();
        // Scrolls the mission list to the last mission, index total minus one.
        GetComponent<MissionScroller>().ScrollToIndex(currentMissionsCompleted - 1);
    }

    public void ForceLockAllMission()
    {
        // Progress resets to one completed mission rather than zero.
        int currentMissionsCompleted = 1;
        PlayerPrefs.SetInt("MissionsCompleted", currentMissionsCompleted);
        PlayerPrefs.Save();
        LevelManager.Instance.CheckMissionLocksCompletedRewards();
    }

    void CopyComponent(RectTransform screenS, RectTransform worldS)
    {
    }

    /// <summary>
    /// In normal builds playerDamage is written as 1 without an explicit Save here; in either case
    /// the on/off indicators are then synced to the stored value, which defaults to 1.
    /// </summary>
    public void DebugInit()
    {
        if(debugMode)
        {
            foreach (GameObject panel in debugPanels)
                panel.SetActive(true);
            additionalStars.text = PlayerPrefs.GetString("additionalStarsField");
        }
        else
        {
            foreach (GameObject panel in debugPanels)
                panel.SetActive(false);

            PlayerPrefs.SetInt("playerDamage", 1);
        }

        if (PlayerPrefs.GetInt("playerDamage", 1) == 1)
        {
            playerDamageOn.SetActive(true);
            playerDamageOff.SetActive(false);
        }
        else
        {
            playerDamageOn.SetActive(false);
            playerDamageOff.SetActive(true);
        }

    }

    public void TogglePlayerDamage()
    {
        // Flips saved playerDamage between 1 and 0, with a missing key counting as 1, then saves
        // and mirrors it on the indicators.
        if (PlayerPrefs.GetInt("playerDamage", 1) == 1)
        {
            PlayerPrefs.SetInt("playerDamage", 0);
        }
        else
        {
            PlayerPrefs.SetInt("playerDamage", 1);
        }
        PlayerPrefs.Save();

        if (PlayerPrefs.GetInt("playerDamage", 1) == 1)
        {
            playerDamageOn.SetActive(true);
            playerDamageOff.SetActive(false);
        }
        else
        {
            playerDamageOn.SetActive(false);
            playerDamageOff.SetActive(true);
        }

    }

    /// <summary>
    /// Wipes every pref, destroys the statistics manager's object along with its in-memory totals,
    /// then loads the first scene in the build.
    /// </summary>
    public void ResetProgress()
    {
        PlayerPrefs.DeleteAll();
        Destroy(GameStatisticsManager.Instance.gameObject);
       PlayerPrefs.Save();
        SceneManager.LoadScene(0);
    }

    public void FreeMedals(int medalsRewardAmount)
    {
        // The medals are credited even when no AdRewardPopup exists; the popup only confirms the
        // reward.
        GameStatisticsManager.Instance.IncrementMedals(medalsRewardAmount);
        if(AdRewardPopup.Instance)
        {
            AdRewardPopup.Instance.ShowPopup(GameState.AdRewardType.low_currency_medals, medalsRewardAmount, true);
        }
    }

    public void FreeCash(int cashRewardAmount)
    {
        // As with medals, the cash is credited first and the popup is skipped when no
        // AdRewardPopup instance exists.
        GameStatisticsManager.Instance.IncrementCash(cashRewardAmount);
        if (AdRewardPopup.Instance)
        {
            AdRewardPopup.Instance.ShowPopup(GameState.AdRewardType.low_currency_cash, cashRewardAmount, true);
        }
    }
}
