/*
 * Runs the mission-selection menu: it picks a chapter, shows that chapter's mission list, sets
 * each mission's lock state and stars from PlayerPrefs and the star totals, and starts the chosen
 * mission. Start must run first, because it loads the mission scroller and builds the per-chapter
 * progress-bar lists that the lock, star and loading code index by chapter and mission. A mission
 * that is not yet downloaded goes through DownloadScene and the download panel instead. When the
 * panel closes, PlayLevel runs again for the stored current mission. A shared static Instance and
 * the startingLevel flag keep a second mission from starting while one loads.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class LevelManager : MonoBehaviour
{
	public GameObject heroicPanel;
	public GameObject legendaryPanel;
	float startSwipe, endSwipe;
	float scrollDuration;
	public RectTransform contentLevels, contentLevelsLegendary;
	public float dist;
	/// <summary>
	/// Set in Awake, so the LevelManager that woke most recently is the one returned.
	/// </summary>
	public static LevelManager Instance {
		get {
			return instance;
		}
	}
	private static LevelManager instance = null;
	public RectTransform[] levelList;
	public int levelIndex = 1;
	public GameObject[] levelLocks, levelLocksLegendary, completedMissions;
	public GameObject[] playButtons;
	public GameObject[] selectionFrames, selectionFramesLegendary;
	AudioClip btnClick;
	/// <summary>
	/// Progress counts loaded from PlayerPrefs; each loading method rereads "MissionsCompleted"
	/// before it uses it.
	/// </summary>
	public int missionsCompleted, missionsCompletedLegendary;
	int unlockedCount;

	public Image[] rewardStarsLegendary, progressBarLegendary;

	public float minSwipeDist = 10.0f;
	public float maxSwipeTime = 20.0f;
	bool startScroll;
	Vector2 startPos;
	float swipeStartTime;
	public GameObject nextBtnGun, prevBtnGun;
	ScrollRect scroller;

	public GameObject[] downloadButtons, downloadButtonsLegendary;
	public GameObject downloadPanel;
	public Image downloadBar;
	public Text downloadText;
	public Text errorText, downloadTextHeading;
	public PELDADOR_DownloadingScreen sceneAssetDownloader;

	/// <summary>
	/// Scene name of the last mission started in PlayerPrefs-driven PlayLevel; the actual load goes
	/// through an intro scene.
	/// </summary>
	public string levelname = "GamePlay1";
	public int loadlevel = 1;
	/// <summary>
	/// Holds the mission number being opened, or -1 when none is pending; OpenMissionStatement uses
	/// it to ignore repeat taps.
	/// </summary>
	private int lastSelectedMission = -1;
	public GameObject missions;
	public Text missionsText;
    MissionScroller missionScroller;
    public MissionScrollerMultiple missionScrollerMultiple;

	Color textColorActive = new Color(223.0f / 255.0f, 170.0f / 255.0f, 12.0f / 255.0f, 1.0f);
	Color textColorInActive = new Color(51.0f / 255.0f, 49.0f / 255.0f, 23.0f / 255.0f, 1.0f);

    public Text titleText;
    public GameObject missionsCanvas;
    public GameObject chaptersCanvas;
    public bool chapterSelected = false;

    public GameObject chapterLockDialogue;
    public Text chapterLockText;

    public Image chapterLockProgress;
    /// <summary>
    /// Becomes true once a downloaded mission starts loading; after that, locked-mission taps are
    /// ignored and lastSelectedMission is never cleared.
    /// </summary>
    bool startingLevel = false;

	public GameObject[] BtnDescription, BtnDescriptionLegendary;

	public Text[] missionMainStatements;

	public string[] missionSecStatements;

	public Text missionMainText;
	public Text missionSecText;
	/// <summary>
	/// Secondary statement text that Update reveals one character at a time, with indexSecStatement
	/// as the position and timer as the delay.
	/// </summary>
	private string tempStatement;
	private bool setStatement = false;
	private float timer;
	private int indexSecStatement = 0;
	/// <summary>
	/// Outer list is indexed by chapter, inner list by mission slot within that chapter; Start
	/// builds one inner list per chapter.
	/// </summary>
	public List<List<Image>> rewardStars = new List<List<Image>>();
	public List<List<Image>> progressBar = new List<List<Image>>();
	private bool showBlinkingOnStatement;
	public GameObject missionErrorNotification;
	public Text missionErrorText;

	public bool legendarySelected = false;

    public GameObject chapterLockedWindow;
    public Text percentageText;
    public Text fractionText;
    public Image progressIMage;

    /// <summary>
    /// Fills the lock dialogue from the selected chapter's star requirement: with 10 stars earned
    /// of 15 required, the text reads "10 / 15" and the bar fills to about 0.67.
    /// </summary>
    public void EnableChapterLock() {
        chapterLockDialogue.SetActive(true);
        int currentChapter = selectedChapter;

        int requiredStars = MissionDetails.GetInstance.starsQualificationsList[currentChapter];
        
        int starsEarned = GameState.GetInstance.GetTotalStarsForCurrentMode();
        
        float percent = ((float)starsEarned / (float)requiredStars) * 100.0f;

        chapterLockText.text = starsEarned + " / " + requiredStars;
        chapterLockProgress.fillAmount = percent/100.0f;
    }

    public void DisableChapterLock() {
        chapterLockDialogue.SetActive(false);
    }

    /// <summary>
    /// Refreshes the chapter button states before switching canvases, so the chapter grid never
    /// shows stale locks.
    /// </summary>
    public void OpenChapterSelection() {
        CheckAndUpdateChapterLockState();
        missionsCanvas.SetActive(false);
        chaptersCanvas.SetActive(true);
        chapterSelected = false;
        CheckMissionLocksCompletedRewards();
        titleText.text = GameState.GetInstance.GetLocalizedString("Select Chapter", I2.Loc.LocalizationManager.CurrentLanguage).ToUpper();
        DisableChapterLock();
    }

    /// <summary>
    /// The lock dialogue is shown over the mission list only when the selected chapter still lacks
    /// enough stars.
    /// </summary>
    public void OpenMissionSelection() {
        missionsCanvas.SetActive(true);
        chaptersCanvas.SetActive(false);
        chapterSelected = true;
        CheckMissionLocksCompletedRewards();
        titleText.text = GameState.GetInstance.GetLocalizedString("Select Mission", I2.Loc.LocalizationManager.CurrentLanguage).ToUpper();
        if(ChapterCheckLockedWarning(selectedChapter)) {
            EnableChapterLock();
        } else {
            DisableChapterLock();
        }
    }

	// Use this for initialization
	void Awake()
	{ 
		// Last instance to wake overwrites the static reference.
		instance = this;
	}

	/// <summary>
	/// Greys out the missions button, then turns it back on only if the web service answers without
	/// error and its JSON "check" field is true; a failed request leaves it disabled.
	/// </summary>
	IEnumerator TestEnableMissions() {
		DisableMission();
		var url = "http://scores.example/btlfieldws/ws/battleField?auth_token=YOUR_AUTH_TOKEN";
		WWW www = new WWW(url);
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) {
			Debug.Log("Error" + www.error);
		} else {
			// The decoded response must be a Hashtable holding a bool under "check", or the cast
			// throws.
			Hashtable resps = (Hashtable)easy.JSON.JsonDecode(www.text);
			Debug.Log("Success Get Scores = " + www.text);

			bool canGetScores = (bool)resps ["check"];
			if (canGetScores) {
				EnableMission();
			} else {
				Debug.Log("Not Enabled");
			}
		}
		yield return null;
	}

	/// <summary>
	/// Sets the button, its raycast target and the label colour together, so the button looks and
	/// acts enabled.
	/// </summary>
	void EnableMission() {
		missions.GetComponent<Button> ().interactable = true;
		missions.GetComponent<Image> ().raycastTarget = true;
		missionsText.color = textColorActive;
	}

	void DisableMission() {
		missions.GetComponent<Button> ().interactable = false;
		missions.GetComponent<Image> ().raycastTarget = false;
		missionsText.color = textColorInActive;
	}

	/// <summary>
	/// Order matters: LoadMissions must fill the scroller before SelectChapter and the progress-bar
	/// loops index its scrollTransform and scrollItems.
	/// </summary>
	void Start()
	{
        EnableEndlessNormalImages();
        missionScrollerMultiple = GetComponent<MissionScrollerMultiple>();
        missionScrollerMultiple.LoadMissions();
        // Reopens the chapter chosen last time; it defaults to 0 when the key has never been
        // saved.
        selectedChapter = PlayerPrefs.GetInt("lastSelectedChapter");
        CheckAndUpdateChapterLockState();
        SelectChapter(selectedChapter);
        
        for(int i=0; i<MissionDetails.GetInstance.totalChapters; i++) {
            progressBar.Add(new List<Image>());
            rewardStars.Add(new List<Image>());
        }
        
        // Copies each scroll item's progress bar so that LoadRoutine can find it by chapter and
        // slot; rewardStars stays empty here.
        for (int chap=0; chap < MissionDetails.GetInstance.totalChapters; chap++) {
            for(int mis=0; mis<missionScrollerMultiple.scrollItems[chap].Count; mis++) {
                progressBar[chap].Add(missionScrollerMultiple.scrollItems[chap][mis].progressBar);
            }
        }
                
		LoadLocalGame.UnLoadCurrentGame();
		btnClick = GUIManager.Instance.msnSelect;
		missionsCompleted = PlayerPrefs.GetInt("MissionsCompleted",0);
		missionsCompletedLegendary = PlayerPrefs.GetInt("MissionsCompletedLegendary",0);
		CheckMissionLocksCompletedRewards();
		showBlinkingOnStatement = true;

		StartCoroutine(BlinkingStatementDash());
		Reset();

		// Example: with 13 missions done GunSetup gets 11, with 5 done it gets 4, and with 0 done
		// it is not called.
		if (missionsCompleted == 13) {
			GunSetup (missionsCompleted - 2);
		} else if(missionsCompleted > 0 && missionsCompleted < 13) {
			GunSetup (missionsCompleted - 1);
		}

		if (missionsCompletedLegendary == 13) {
			GunSetupLegendary (missionsCompletedLegendary - 2);
		} else if(missionsCompletedLegendary > 0 && missionsCompletedLegendary < 13) {
			GunSetupLegendary (missionsCompletedLegendary - 1);
		}

	}

	public void Reset()
	{
	}

	/// <summary>
	/// Returns early when the scroller is missing or has no chapters, since every later step
	/// indexes scrollItems[0] and beyond.
	/// </summary>
	public void CheckMissionLocksCompletedRewards()
	{
        if(!missionScrollerMultiple || missionScrollerMultiple.scrollItems.Count < 1) {
            return;
        }
		missionsCompleted = PlayerPrefs.GetInt("MissionsCompleted",0);

        //first chapter
        missionScrollerMultiple.scrollItems[0][0].UnlockMission();
		// First chapter unlocks by count: with MissionsCompleted at 2, slots 0, 1 and 2 unlock and
		// the rest lock.
		for(int m1=0; m1<missionScrollerMultiple.scrollItems[0].Count ; m1++) {
			if(m1 <= missionsCompleted) {
				missionScrollerMultiple.scrollItems[0][m1].UnlockMission();
			} else {
				missionScrollerMultiple.scrollItems[0][m1].LockMission();
			}
		}

        // Middle chapters run from 1 to totalChapters-2. Slot 0 follows the chapter's star lock,
        // and a later slot changes only when its "MissionUnlockedNumber" flag is 1. Slots with
        // flag 0 keep whatever state they had.
        for(int ch=1; ch<MissionDetails.GetInstance.totalChapters-1; ch++) {
            if(!ChapterCheckLockedWarning(ch)) {
                missionScrollerMultiple.scrollItems[ch][0].UnlockMission();
            } else {
                missionScrollerMultiple.scrollItems[ch][0].LockMission();
            }
            for(int m1=1; m1<missionScrollerMultiple.scrollItems[ch].Count ; m1++) {
                int missionSequenceNew = MissionDetails.GetInstance.GetSequenceNumber(ch, m1);
                if(PlayerPrefs.GetInt("MissionUnlockedNumber"+missionSequenceNew, 0) == 1 && !ChapterCheckLockedWarning(ch)){
                    missionScrollerMultiple.scrollItems[ch][m1].UnlockMission();
                } else if(PlayerPrefs.GetInt("MissionUnlockedNumber"+missionSequenceNew, 0) == 1) {
                    missionScrollerMultiple.scrollItems[ch][m1].LockMission();
                }
            }
        }
        // The last chapter's slots all follow the star lock state of chapter 2, not of the last
        // chapter itself.
        int lastChapter = MissionDetails.GetInstance.totalChapters - 1;
        if(!ChapterCheckLockedWarning(2)) {
            missionScrollerMultiple.scrollItems[lastChapter][0].UnlockMission();
        } else {
            missionScrollerMultiple.scrollItems[lastChapter][0].LockMission();
        }

        //last chapter
        for(int m1=1; m1<missionScrollerMultiple.scrollItems[lastChapter].Count ; m1++) {
            if(!ChapterCheckLockedWarning(2)) {
                missionScrollerMultiple.scrollItems[lastChapter][m1].UnlockMission();
            } else {
                missionScrollerMultiple.scrollItems[lastChapter][m1].LockMission();
            }
        }
	}

	public void CheckMissionLocksCompletedRewardsLegendary()
	{
		
	}

	/// <summary>
	/// missionNum is 1-based, since missionsList is read at missionNum-1. Downloaded missions load
	/// at once, others start a download with currentMission already set, so the later retry knows
	/// which mission to play.
	/// </summary>
	public void PlayLevel(int missionNum)
	{
		// The click sound plays only when the "soundfx" setting is exactly 1.
		if (PlayerPrefs.GetInt ("soundfx") == 1) {
			GetComponent<AudioSource> ().PlayOneShot (btnClick);
		}

		missionsCompleted = PlayerPrefs.GetInt ("MissionsCompleted", 0);
		Debug.Log ("missionsCompleted: " + missionsCompleted);
		Debug.Log ("missionNum: " + missionNum);
		int levelNum = PlayerPrefs.GetInt ("currentLevel") - 1;
		if (levelNum < 0) {
			levelNum = 0;
		}
		if (GameState.GetInstance.CheckIsGameDownloaded (missionNum)) {
            startingLevel = true;
			levelname = GameState.GetInstance.SceneName (missionNum);
            if(TimeEvents.instance != null) {
                TimeEvents.instance.AddMissionNum(missionNum);
            }
			GameState.GetInstance.currentMission = (GameState.AllMissions) missionNum;
            GameState.GetInstance.currentMissionTitle = MissionDetails.GetInstance.missionsList[missionNum-1].title;
            // Stores the enum-derived mission number as "currentLevel" and passes it to
            // LoadRoutine, which turns it back into a chapter and slot.
            int n = MissionDetails.GetInstance.GetMissionNumberFromEnum(GameState.GetInstance.currentMission);
            PlayerPrefs.SetInt ("currentLevel", n);
			Debug.Log ("Current Mission = " + GameState.GetInstance.currentMission);
			StartCoroutine (LoadRoutine (n));
		} else {
			GameState.GetInstance.currentMission = (GameState.AllMissions) missionNum;
			DownloadScene (missionNum);
		}
	}

	/// <summary>
	/// Shows the mission's progress bar and fills it by 0.05 every 0.05 s, so the fill takes about
	/// twenty steps, roughly one second. Mission 1 then opens "GameIntro" and every other mission
	/// opens "MissionIntro".
	/// </summary>
	IEnumerator LoadRoutine(int num) {
        // x is the chapter and y the slot within it, both used to index progressBar.
        Vector2 missionChapterIndexes = MissionDetails.GetInstance.GetMissionChapterAndIndex(num-1);
        int ch = (int) missionChapterIndexes.x;
        int index = (int) missionChapterIndexes.y;
        progressBar [ch][index].transform.parent.gameObject.SetActive (true);
		float progress = 0;
		
		while (progress < 1) {
			progress += 0.05f;
            progressBar [ch][index].fillAmount = progress;
			yield return new WaitForSeconds (0.05f);
		}
        if(num == 1) {
            SceneManager.LoadScene ("GameIntro");
        } else {
		    SceneManager.LoadScene ("MissionIntro");
        }
		yield return null;
	}

    public void PlayLevelLegendary(int missionNum) {
        
    }

	/// <summary>
	/// Same timed fill as LoadRoutine, but it indexes the flat legendary bar array at num-1 and
	/// always opens "MissionIntro".
	/// </summary>
	IEnumerator LoadRoutineLegendary(int num) {
		progressBarLegendary [num-1].transform.parent.gameObject.SetActive (true);
		float progress = 0;
		while (progress < 1) {
			progress += 0.05f;
			progressBarLegendary [num-1].fillAmount = progress;
			yield return new WaitForSeconds (0.05f);
		}
		SceneManager.LoadScene ("MissionIntro");
		yield return null;
	}

   /// <summary>
   /// For every chapter and slot, reads the saved reward count under "rewards" + game mode +
   /// (sequence+1). It scales that count by 0.33, so 3 rewards gives 0.99 and 2 gives 0.66.
   /// </summary>
   public void CalculateAndShowStars() {
        missionsCompleted = PlayerPrefs.GetInt("MissionsCompleted",0);
        
        for(int ch = 0; ch<missionScrollerMultiple.scrollItems.Count; ch++) {
            for(int i=0; i < missionScrollerMultiple.scrollItems[ch].Count; i++) {
                int missionSequenceNew = MissionDetails.GetInstance.GetSequenceNumber(ch, i);
                float rewardsLevel = 0.33f * PlayerPrefs.GetInt("rewards" + GameState.GetInstance.currentGameMode + (missionSequenceNew+1).ToString(),0);
                missionScrollerMultiple.scrollItems[ch][i].AssignStars(rewardsLevel);
            }
        }
	}

	public void CalculateAndShowStarsLegendary() {
		
	}

	/// <summary>
	/// Ignores taps while a mission is pending. If PlayLevel did not start a load, for example
	/// because it opened a download instead, the guard clears so another tap works.
	/// </summary>
	public void OpenMissionStatement(int num)
	{
		if (lastSelectedMission != -1) {
			return;
		}
		lastSelectedMission = num;
		if (legendarySelected) {
			PlayLevelLegendary(num);
		} else {
			PlayLevel (num);
		}
		if (!startingLevel) {
			lastSelectedMission = -1;
		}
	}

	/// <summary>
	/// num indexes missionMainStatements and missionSecStatements directly, so it is 0-based.
	/// Update starts typing after the 0.1 s timer runs out.
	/// </summary>
	void SetMissionStatement(int num)
	{
		missionSecText.text = string.Empty;
		tempStatement = missionSecStatements [num];
		missionMainText.text = missionMainStatements [num].text;
		setStatement = true;
		timer = 0.1f;
		indexSecStatement = 0;
	}

	/// <summary>
	/// Clears statement text and stops typing, then lights the red marker (child 1) on lock num-1
	/// for 2.1 s. Calling RedLockedOFF first cancels any pending hide, so repeated taps restart the
	/// timer.
	/// </summary>
	public void LockedClicked(int num)
	{
		if (startingLevel) {
			return;
		}

		for(int i = 0; i < BtnDescription.Length; i++) {
			BtnDescription [i].SetActive (false);
		}

		showBlinkingOnStatement = true;

		missionSecText.text = string.Empty;
		missionMainText.text = string.Empty;
		setStatement = false;

		RedLockedOFF ();
		// num is 1-based here.
		levelLocks [num - 1].transform.GetChild (1).gameObject.SetActive (true);
		Invoke ("RedLockedOFF", 2.1f);
	}

	void RedLockedOFF()
	{
		CancelInvoke ("RedLockedOFF");
		for (int i = 0; i < levelLocks.Length; i++) {
			levelLocks [i].transform.GetChild (1).gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Typewriter effect: after the initial delay, one character is appended each time the 0.05 s
	/// timer expires, and typing stops when the index reaches the statement length.
	/// </summary>
	void Update()
	{
		if (timer > 0) {
			timer -= Time.deltaTime;
		}
		if(setStatement && timer < 0) {
			timer = 0.05f;
			missionSecText.text += tempStatement[indexSecStatement];
			indexSecStatement++;
			if(indexSecStatement >= tempStatement.Length) {
				setStatement = false;
			}
		}
	}

	public void GunSetup(int num)
	{
	}

	/// <summary>
	/// &amp;&amp; binds tighter than ||, so -1 needs levelIndex &gt;= 2 and 1 needs levelIndex
	/// below levelList.Length-2. Any num above 1 is always added, and other values leave levelIndex
	/// alone.
	/// </summary>
	public void GunSetupLegendary(int num)
	{
		if (num == -1 && levelIndex >= 2 || num == 1 && levelIndex < levelList.Length - 2 || num > 1)
			levelIndex += num;
		scrollDuration = 0.33f;
		StartCoroutine (ScrollToNextLegendary (num, 0));
	}

	IEnumerator ScrollToNextLegendary(int xValue = 2, float secs = 0.5f)
	{
		
		yield return new WaitForFixedUpdate ();
	}

	IEnumerator BlinkingStatementDash()
	{
		yield return new WaitForSeconds(0.33f);
	}

	/// <summary>
	/// Only mission 4 has a rule: the primary weapon must be one of the three sniper variants.
	/// Otherwise it shows the error and hides every play button and matching selection frame.
	/// </summary>
	bool CheckMissionValidity(int missionNumber) {
		if(missionNumber == 4) {
			if(GameState.GetInstance.primaryWeapon != GameState.AllGuns.Sniper &&
				GameState.GetInstance.primaryWeapon != GameState.AllGuns.Sniper_1 &&
				GameState.GetInstance.primaryWeapon != GameState.AllGuns.Sniper_2) {

				missionErrorText.text = "Primary weapon must be a Sniper Rifle for this mission";
				missionErrorNotification.SetActive(true);
				for (int i = 0; i < playButtons.Length; i++)
				{
					playButtons [i].SetActive (false);
					selectionFrames [i].SetActive (false);
				}
				return false;
			}
		}
		missionErrorNotification.SetActive(false);
		return true;
	}
    
	public void TakeToShop() {
		GUIManager.Instance.showWeapons();
	}

	/// <summary>
	/// Resets the panel to 0% and hides any earlier error before handing the scene name to the
	/// downloader.
	/// </summary>
	public void DownloadScene(int index) {
		errorText.gameObject.SetActive (false);
		downloadText.gameObject.SetActive (true);
		downloadTextHeading.gameObject.SetActive(true);

		Debug.Log ("index: " + index);
		downloadBar.fillAmount = 0;
		downloadText.text = "0% Done";
		downloadPanel.SetActive (true);
		UpdateDownloadPanel (0);
		sceneAssetDownloader.DownloadScene (GameState.GetInstance.SceneName (index));
	}

	/// <summary>
	/// Shows the bar full, then after one second hides the panel and retries PlayLevel with the
	/// mission stored before the download.
	/// </summary>
	public void CloseDownloadPanel() {
		UpdateDownloadPanel (1);
		Invoke ("CloseDownloadPanelAfterAWhile", 1);
	}

	void CloseDownloadPanelAfterAWhile()
	{
		downloadPanel.SetActive (false);

		PlayLevel ((int)GameState.GetInstance.currentMission);
	}
    
	/// <summary>
	/// Hides the panel and tells the downloader the download failed, so no retry follows.
	/// </summary>
	public void CloseDownloadPanelButton() {
		downloadPanel.SetActive (false);
		sceneAssetDownloader.DownloadFailed ();
	}

	/// <summary>
	/// The percentage is truncated, not rounded: 0.456 shows "45% Done".
	/// </summary>
	public void UpdateDownloadPanel(float progress) {
		downloadBar.fillAmount = progress;
		downloadText.text = ((int)(progress * 100)).ToString() + "% Done";
	}

	public void ShowDownloadError(string err) {
		errorText.text = "Download Error: " + err;
		errorText.gameObject.SetActive (true);
		downloadText.gameObject.SetActive (false);
		downloadTextHeading.gameObject.SetActive (false);
	}

	bool MissionAlreadyDownloaded() {
		return false;
	}
    
	public void SwitchToLegendary() {
	}

	public void SwitchToHeroic() {
	}

    /// <summary>
    /// Only the chosen chapter's scroll list stays active. The choice is saved at once under
    /// "lastSelectedChapter", which Start reads back.
    /// </summary>
    public void SelectChapter(int ch) {
        CheckAndUpdateChapterLockState();
        foreach(RectTransform r in missionScrollerMultiple.scrollTransform) {
            r.gameObject.SetActive(false);
        }
        missionScrollerMultiple.scrollTransform[ch].gameObject.SetActive(true);
        selectedChapter = ch;
        PlayerPrefs.SetInt("lastSelectedChapter", selectedChapter);
        PlayerPrefs.Save();
        OpenMissionSelection();
    }

    /// <summary>
    /// Returns true while the chapter is locked: 10 stars earned against 15 required gives true,
    /// and 15 gives false.
    /// </summary>
    public bool ChapterCheckLockedWarning(int ch) {
        int requiredStars = MissionDetails.GetInstance.starsQualificationsList[ch];
        int starsEarned = GameState.GetInstance.GetTotalStarsForCurrentMode();
        if(starsEarned >= requiredStars) {
            return false;
        } else {
            return true;
        }
    }

    /// <summary>
    /// Fills the locked-chapter window: 10 of 15 stars shows "66%", because the percent is
    /// truncated, along with "10/15" and a fill of about 0.67.
    /// </summary>
    public void ShowWarningChapterWarning() {
        int currentChapter = selectedChapter;

        int requiredStars = MissionDetails.GetInstance.starsQualificationsList[currentChapter];
        
        int starsEarned = GameState.GetInstance.GetTotalStarsForCurrentMode();
        
        float percent = ((float)starsEarned / (float)requiredStars) * 100.0f;

        percentageText.text = ((int)percent).ToString() + "%";
        fractionText.text = starsEarned + "/" + requiredStars;
        progressIMage.fillAmount = percent/100.0f;

        chapterLockedWindow.SetActive(true);
    }

    public void HideChapterLockWindow() {
        chapterLockedWindow.SetActive(false);
    }

    /// <summary>
    /// Button i is checked against starsQualificationsList[i], so that list needs at least as many
    /// entries as there are buttons. State 0 marks a reached requirement and 1 a locked one.
    /// </summary>
    public void CheckAndUpdateChapterLockState() {
        for(int i=0; i<chapterButtons.Length; i++) {            
            int requiredStars = MissionDetails.GetInstance.starsQualificationsList[i];
            int starsEarned = GameState.GetInstance.GetTotalStarsForCurrentMode();
            if(starsEarned >= requiredStars) {
                chapterButtons[i].SetStateNew(0);
            } else {
                chapterButtons[i].SetStateNew(1);
            }
        }
    }

    /// <summary>
    /// Hides the normal endless-mode images before showing the tournament ones, so only one set is
    /// visible.
    /// </summary>
    public void EnableEndlessTornamentImages() {
        foreach(GameObject g in endlessNormalImages) {
            g.SetActive(false);
        }

        foreach(GameObject g in endlessTournamentImages) {
            g.SetActive(true);
        }
    }

    public void EnableEndlessNormalImages() {
        foreach(GameObject g in endlessTournamentImages) {
            g.SetActive(false);
        }

        foreach(GameObject g in endlessNormalImages) {
            g.SetActive(true);
        }
    }
    public GameObject[] endlessNormalImages, endlessTournamentImages;

    public int selectedChapter = 0;
    public ChapterButton[] chapterButtons;
}
