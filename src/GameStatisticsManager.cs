/*
 * Keeps the player's lifetime statistics in PlayerPrefs as two parallel sets, one for Heroic mode
 * and one for every other mode, plus medals and cash that all modes share, and mirrors them in
 * public fields. Awake writes first-launch prefs and Start loads the saved values.
 * UpdateCurrentLevelStatsToTotalStats folds the per-mission counters gathered during play into the
 * matching set and then saves everything. Kill points and medals go through coroutines that step
 * the totals each fixed update and save when finished, while popup texts count up beside them. In
 * endless tournament play, TournamentSaveStats keeps separate running totals under keys prefixed
 * by the tournament ID and pushes them to TournamentServices.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Loads and saves stats for the player.
/// </summary>
public class GameStatisticsManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and each Awake overwrites it, so other scripts reach the most recently
    /// awakened instance.
    /// </summary>
    private static GameStatisticsManager instance = null;
    public static GameStatisticsManager Instance { get { return instance; } }

    // Stored Stats for Heroic
    public int totalKills = 0;
    public int totalheadKills = 0;
    public int totalShotsFired = 0;
    public int totalShotsHitEnemy = 0;
    /// <summary>
    /// Derived in LoadStats from hits over shots as a truncated percentage and never written to
    /// PlayerPrefs.
    /// </summary>
    public int accuracy = 0;
    public float totalKillPoints = 0;
    public int longestShotDistance = 0;
    public float totalTimePlayed = 0;

    // Stored Stats for Legendary
    public int totalKillsLegendary = 0;
    public int totalheadKillsLegendary = 0;
    public int totalShotsFiredLegendary = 0;
    public int totalShotsHitEnemyLegendary = 0;
    public int accuracyLegendary = 0;
    public float totalKillPointsLegendary = 0;
    public int longestShotDistanceLegendary = 0;
    public float totalTimePlayedLegendary = 0;

    public int totalMedals = 0;
    /// <summary>
    /// Starting cash. On first launch EnablePlayerPrefs writes this value to PlayerPrefs (in a
    /// non-debug build), and after that LoadStats replaces it with the saved amount.
    /// </summary>
    public int totalCash = 1000;

    // Stats For Current Mission
    public int killsCurrentLevel = 0;
    public int headKillsCurrentLevel = 0;
    public int shotsFiredCurrentLevel = 0;
    public int shotsHitEnemyCurrentLevel = 0;
    public int accuracyCurrentLevel = 0;

    /// <summary>
    /// An int here while the lifetime kill-point totals are floats, because UpdateTotalKillPoints
    /// grows those totals in fractional steps.
    /// </summary>
    public int killPointsCurrentLevel = 0;
    /// <summary>
    /// A float during the mission that is truncated when folded into the int lifetime records, e.g.
    /// 87.9 becomes 87.
    /// </summary>
    public float longestShotDistanceCurrentLevel = 0;
    /// <summary>
    /// The divisor for the time criterion in CalculateRewardedStarts. ResetCurrentLevelPoints
    /// leaves it unchanged.
    /// </summary>
    public float totalTimePlayedCurrentLevel = 0;


    public int KillPointsToMedals = 35000;

    public Text killpointsText;
    public Text killpointsHeadText;
    /// <summary>
    /// These popup objects also act as busy flags: while one is active, new kill points of that
    /// kind wait in GiveKillPoints until it is hidden.
    /// </summary>
    public GameObject killPointsObj;
    public GameObject killPointsHeadObj;
    public AudioClip headShotAudio;


    public int[] missionCashOnSuccess;
    public int[] missionCashOnFail;

    /// <summary>
    /// Instance must be assigned before EnablePlayerPrefs runs, because that method writes through
    /// Instance. The prefs are then saved at once so the first-launch values persist even if no
    /// stat is ever saved.
    /// </summary>
    void Awake()
    {
        // Used for sharing instance between scripts
        instance = this;
        // Enable all PlayerPrefs for testing
        EnablePlayerPrefs();

        PlayerPrefs.Save();

        TournamentServices.pushScoresComplete += OnPushScoresFailed;
        TournamentServices.pushScoresFailed += OnPushScoresFailed;

        Debug.Log("FireBase");
    }

    /// <summary>
    /// Removes the same handlers that Awake added, so TournamentServices keeps no delegates to this
    /// component once it is disabled.
    /// </summary>
    void OnDisable()
    {
        TournamentServices.pushScoresComplete -= OnPushScoresFailed;
        TournamentServices.pushScoresFailed -= OnPushScoresFailed;
    }

    // Load Stats On Start of Game
    void Start()
    {

        // Keeps this GameObject alive across scene loads, so the stats and Instance survive
        // mission changes.
        DontDestroyOnLoad(this);

        // Runs after Awake, so on a first launch it reads back the medals and cash that were just
        // written.
        LoadStats();

    }

    // ONLY FOR DEBUG
    private void EnableTestPlayerPrefs()
    {
        // Marks missions as completed and unlocks indices 0 through totalMissionsHeroic inclusive,
        // which is one entry more than that count.
        PlayerPrefs.SetInt("MissionsCompleted", 24);

        for (int i = 0; i < (GameState.GetInstance.totalMissionsHeroic + 1); i++)
        {
            PlayerPrefs.SetInt("MissionUnlockedNumber" + i, 1);
        }
    }

    // Used For Debugging
    private void EnablePlayerPrefs()
    {
        // firstTimeLoaded reads as 0 until it is set to 1 below, so this block runs only once for
        // a fresh PlayerPrefs store.
        if (PlayerPrefs.GetInt("firstTimeLoaded") == 0)
        {
            PlayerPrefs.SetInt("Grenades", 3);
            PlayerPrefs.SetInt("HasArmor", 1);
            // Debug builds replace the default medals and cash with a large value before these are
            // written.
            if (Debug.isDebugBuild)
            {
                Instance.totalMedals = 99999789;
                Instance.totalCash = 99999789;
            }
            PlayerPrefs.SetInt("StatstotalMedals", Instance.totalMedals);
            PlayerPrefs.SetInt("StatstotalCash", Instance.totalCash);
            PlayerPrefs.SetInt("firstTimeLoaded", 1);
            PlayerPrefs.SetInt("autofire", 1);
        }
    }

    // Loads all stats In Game
    public void LoadStats()
    {
        totalKills = PlayerPrefs.GetInt("StatstotalKills", 0);
        totalheadKills = PlayerPrefs.GetInt("StatstotalheadKills", 0);
        totalShotsFired = PlayerPrefs.GetInt("StatstotalShotsFired", 0);
        totalShotsHitEnemy = PlayerPrefs.GetInt("StatstotalShotsHitEnemy", 0);
        totalKillPoints = PlayerPrefs.GetFloat("StatstotalKillPoints", 0);
        longestShotDistance = PlayerPrefs.GetInt("StatslongestShotDistance", 0);
        totalTimePlayed = PlayerPrefs.GetFloat("StatstotalTimePlayed", 0);

        // Zero shots would divide by zero, so accuracy is 0 in that case. Otherwise 45 hits from
        // 60 shots gives 75, and 2 from 3 gives 66 because the cast truncates.
        if (totalShotsFired == 0)
        {
            accuracy = 0;
        }
        else
        {
            accuracy = (int)((float)totalShotsHitEnemy / (float)totalShotsFired * 100f);
        }


        totalKillsLegendary = PlayerPrefs.GetInt("StatstotalKillsLegendary", 0);
        totalheadKillsLegendary = PlayerPrefs.GetInt("StatstotalheadKillsLegendary", 0);
        totalShotsFiredLegendary = PlayerPrefs.GetInt("StatstotalShotsFiredLegendary", 0);
        totalShotsHitEnemyLegendary = PlayerPrefs.GetInt("StatstotalShotsHitEnemyLegendary", 0);
        totalKillPointsLegendary = PlayerPrefs.GetFloat("StatstotalKillPointsLegendary", 0);
        longestShotDistanceLegendary = PlayerPrefs.GetInt("StatslongestShotDistanceLegendary", 0);
        totalTimePlayedLegendary = PlayerPrefs.GetFloat("StatstotalTimePlayedLegendary", 0);

        if (totalShotsFiredLegendary == 0)
        {
            accuracyLegendary = 0;
        }
        else
        {
            accuracyLegendary = (int)((float)totalShotsHitEnemyLegendary / (float)totalShotsFiredLegendary * 100f);
        }

        // Shared And Not Stored According to Modes
        totalMedals = PlayerPrefs.GetInt("StatstotalMedals", 0);
        totalCash = PlayerPrefs.GetInt("StatstotalCash", 0);
    }

    // Saves all stats
    public void SaveStats()
    {
        // Writes the same keys that LoadStats reads. The accuracy fields are skipped because
        // LoadStats recomputes them, and Save at the end flushes everything.
        PlayerPrefs.SetInt("StatstotalKills", totalKills);
        PlayerPrefs.SetInt("StatstotalheadKills", totalheadKills);
        PlayerPrefs.SetInt("StatstotalShotsFired", totalShotsFired);
        PlayerPrefs.SetInt("StatstotalShotsHitEnemy", totalShotsHitEnemy);
        PlayerPrefs.SetFloat("StatstotalKillPoints", totalKillPoints);
        PlayerPrefs.SetInt("StatslongestShotDistance", longestShotDistance);
        PlayerPrefs.SetFloat("StatstotalTimePlayed", totalTimePlayed);

        PlayerPrefs.SetInt("StatstotalKillsLegendary", totalKillsLegendary);
        PlayerPrefs.SetInt("StatstotalheadKillsLegendary", totalheadKillsLegendary);
        PlayerPrefs.SetInt("StatstotalShotsFiredLegendary", totalShotsFiredLegendary);
        PlayerPrefs.SetInt("StatstotalShotsHitEnemyLegendary", totalShotsHitEnemyLegendary);
        PlayerPrefs.SetFloat("StatstotalKillPointsLegendary", totalKillPointsLegendary);
        PlayerPrefs.SetInt("StatslongestShotDistanceLegendary", longestShotDistanceLegendary);
        PlayerPrefs.SetFloat("StatstotalTimePlayedLegendary", totalTimePlayedLegendary);

        PlayerPrefs.SetInt("StatstotalMedals", totalMedals);
        PlayerPrefs.SetInt("StatstotalCash", totalCash);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds the current mission's counters to per-tournament running totals and pushes them. It
    /// does nothing unless a tournament ID is stored and the game is in endless mode.
    /// </summary>
    public void TournamentSaveStats()
    {
        // Copies the mission counters first; distance and time are truncated to int because the
        // tournament totals are stored as ints.
        int killsLevel = killsCurrentLevel;
        int headKillsLevel = headKillsCurrentLevel;
        int shotsFiredLevel = shotsFiredCurrentLevel;
        int shotsHitLevel = shotsHitEnemyCurrentLevel;
        int longestShotLevel = (int)longestShotDistanceCurrentLevel;
        int totalTimePlayedLevel = (int)totalTimePlayedCurrentLevel;

        string tournamentID = PlayerPrefs.GetString(TournamentManager.tournamentID, string.Empty);

        if (tournamentID == string.Empty || !GameController.Instance.isEndless)
        {
            return;
        }

        // GetTournamentKey returns the tournament ID itself, so each tournament's totals live
        // under keys made of the ID followed by the stat name, kept apart from the lifetime stats.
        string key = GetTournamentKey();

        int kills = PlayerPrefs.GetInt( key + "StatstotalKills", 0);
        int headkills = PlayerPrefs.GetInt( key + "StatstotalheadKills", 0);
        int shotsFired = PlayerPrefs.GetInt( key + "StatstotalShotsFired", 0);
        int shotsHit = PlayerPrefs.GetInt( key + "StatstotalShotsHitEnemy", 0);
        int longestShot = PlayerPrefs.GetInt( key + "StatslongestShotDistance", 0);
        int totalTime = PlayerPrefs.GetInt( key + "StatstotalTimePlayed", 0);

        // Each counter is stored as the old value plus the mission value; e.g. 10 saved kills plus
        // 3 this mission stores and pushes 13.
        PlayerPrefs.SetInt( key + "StatstotalKills", kills + killsLevel);
        PlayerPrefs.SetInt( key + "StatstotalheadKills", headkills + headKillsLevel);
        PlayerPrefs.SetInt( key + "StatstotalShotsFired", shotsFired + shotsFiredLevel);
        PlayerPrefs.SetInt( key + "StatstotalShotsHitEnemy", shotsHit + shotsHitLevel);
        // The longest shot is a maximum, not a sum, so it is replaced only when this mission beats
        // it.
        if(longestShotLevel > longestShot)
        {
            PlayerPrefs.SetInt( key + "StatslongestShotDistance", longestShotLevel);
        }
        PlayerPrefs.SetInt( key + "StatstotalTimePlayed", totalTime + totalTimePlayedLevel);

        PlayerPrefs.Save();

        // Failed or unfinished missions report "0". On success, the value pushed is whatever int
        // is stored under currentLevel.
        string stars = "0";
        if (GUIManagerInGame.Instance.stateGame == GUIManagerInGame.GamePlayState.SUCCESS)
        {
            stars = PlayerPrefs.GetInt("currentLevel").ToString();
        }

        // These values are read after Save, so the pushed longest shot is the stored maximum. The
        // default argument is used only if that key is missing.
        TournamentServices.Instance.PushScores(PlayerPrefs.GetString(TournamentManager.userEmail), PlayerPrefs.GetString(TournamentManager.userID), PlayerPrefs.GetString(TournamentManager.userName), PlayerPrefs.GetString(TournamentManager.tournamentID),
                                (kills + killsLevel).ToString(), (headkills + headKillsLevel).ToString(), (shotsFired + shotsFiredLevel).ToString(), (shotsHit + shotsHitLevel).ToString(),
                                PlayerPrefs.GetInt( key + "StatslongestShotDistance", longestShotLevel).ToString(), (totalTime + totalTimePlayedLevel).ToString(), stars);
    }

    string GetTournamentKey()
    {
        return PlayerPrefs.GetString(TournamentManager.tournamentID, string.Empty);
    }

    // Updates total stats when a mission finishes
    public void UpdateCurrentLevelStatsToTotalStats()
    {
        // Accuracy has to be computed first because GameOverStats below receives
        // accuracyCurrentLevel.
        UpdateCurrentLevelAccuracy();

        // The mode is compared by the enum's name string, so any mode other than Heroic adds into
        // the Legendary set.
        if (GameState.GetInstance.currentGameMode == GameState.GameMode.Heroic.ToString())
        {
            // Kill points are not added here; UpdateTotalKillPoints already adds them to the
            // lifetime total as they are earned.
            totalKills = totalKills + killsCurrentLevel;
            totalheadKills = totalheadKills + headKillsCurrentLevel;
            totalShotsFired = totalShotsFired + shotsFiredCurrentLevel;
            totalShotsHitEnemy = totalShotsHitEnemy + shotsHitEnemyCurrentLevel;
            totalTimePlayed = totalTimePlayed + totalTimePlayedCurrentLevel;

            // Checks if longest shot distance was exceeded
            if (longestShotDistanceCurrentLevel > longestShotDistance)
            {
                longestShotDistance = (int)longestShotDistanceCurrentLevel;
            }
        }
        else
        {
            totalKillsLegendary = totalKillsLegendary + killsCurrentLevel;
            totalheadKillsLegendary = totalheadKillsLegendary + headKillsCurrentLevel;
            totalShotsFiredLegendary = totalShotsFiredLegendary + shotsFiredCurrentLevel;
            totalShotsHitEnemyLegendary = totalShotsHitEnemyLegendary + shotsHitEnemyCurrentLevel;
            totalTimePlayedLegendary = totalTimePlayedLegendary + totalTimePlayedCurrentLevel;

            // Checks if longest shot distance was exceeded
            if (longestShotDistanceCurrentLevel > longestShotDistanceLegendary)
            {
                longestShotDistanceLegendary = (int)longestShotDistanceCurrentLevel;
            }
        }

        // Shows this mission's figures on the game-over screen, with the longest shot truncated to
        // whole units.
        GUIManagerInGame.Instance.GameOverStats(headKillsCurrentLevel, accuracyCurrentLevel, (int)longestShotDistanceCurrentLevel, 0);

        // Saves both sets plus the shared medals and cash in one pass.
        SaveStats();
    }

    /// <summary>
    /// Scores four criteria: headshot ratio and hit ratio count 0 to 1 each, long shot and speed
    /// count 0 to 0.5 each, so the rounded sum is 0 to 3 stars.
    /// </summary>
    public int CalculateRewardedStarts()
    {
        float stars = 0;
        float headKill;
        float shot;
        float shotDist;
        float time;

        headKill = killsCurrentLevel == 0 ? 0 : ((float)headKillsCurrentLevel / (float)killsCurrentLevel);
        shot = shotsFiredCurrentLevel == 0 ? 0 : ((float)shotsHitEnemyCurrentLevel / (float)shotsFiredCurrentLevel);
        // Distance earns 0.005 per unit and caps at 0.5 from 100 units. Time earns 0.5 when the
        // mission ends within the ideal time and less when slower; e.g. ideal 127 with 254 played
        // gives 0.25. Zero time played gives infinity, which the clamp turns into 0.5.
        shotDist = 0.5f * longestShotDistanceCurrentLevel / 100;
        time = 0.5f * IdealMissionTime() / totalTimePlayedCurrentLevel;

        headKill = Mathf.Clamp(headKill, 0, 1);
        shot = Mathf.Clamp(shot, 0, 1);
        shotDist = Mathf.Clamp(shotDist, 0, 0.5f);
        time = Mathf.Clamp(time, 0.0f, 0.5f);

        // Example: 4 headshots from 8 kills (0.5), 15 hits from 20 shots (0.75), a 60-unit shot
        // (0.3) and 127 ideal over 200 played (0.3175) sum to 1.8675, which is returned as 2.
        stars = headKill + shot + shotDist + time;
        Debug.Log("Stars Calculated: " + stars + " ---- Criterias: " + headKill + "," + shot + "," + shotDist + "," + time);
        return Mathf.RoundToInt(stars);
    }

    /// <summary>
    /// These flags make each new kill-point or medal coroutine wait while an earlier one of the
    /// same kind is still stepping its total.
    /// </summary>
    private bool updatingPrev = false;
    private bool updatingPrevMeds = false;

    // Used to align killPoints near total : docking effect
    IEnumerator UpdateTotalKillPoints(int points, bool positive)
    {
        while (updatingPrev)
        {
            yield return new WaitForFixedUpdate();
        }

        updatingPrev = true;
        // The points are spread over 30 fixed updates, e.g. 300 points adds 10 per step. The mode
        // is checked at every step, and the float total absorbs fractional deltas such as 100/30.
        float delta = (float)points / 30f;
        for (float i = 0; i < 30; i++)
        {
            if (GameState.GetInstance.currentGameMode == GameState.GameMode.Heroic.ToString())
            {
                if (positive)
                {
                    totalKillPoints += delta;
                }
                else
                {
                    totalKillPoints -= delta;
                }
            }
            else
            {
                if (positive)
                {
                    totalKillPointsLegendary += delta;
                }
                else
                {
                    totalKillPointsLegendary -= delta;
                }
            }


            yield return new WaitForFixedUpdate();
        }

        // The flag is cleared before saving so the next waiting update can start. The total is
        // saved only after all 30 steps are done.
        updatingPrev = false;
        SaveStats();
    }

    IEnumerator UpdateTotalMedals(int medals, bool subtract)
    {
        while (updatingPrevMeds)
        {
            yield return new WaitForFixedUpdate();
        }

        updatingPrevMeds = true;
        // Moves the total by one medal per fixed update. A count of zero or less changes nothing
        // but still saves.
        for (int i = 0; i < medals; i++)
        {

            if (subtract)
            {
                totalMedals -= 1;
            }
            else
            {
                totalMedals++;
            }


            yield return new WaitForFixedUpdate();
        }

        updatingPrevMeds = false;
        SaveStats();
    }

    public void AddMedals(int meds)
    {
        // Invoke finds OffMedalAnim by name, so renaming that method would stop the banner from
        // hiding after 2.5 seconds.
        GUIManagerInGame.Instance.medalsGainedAnim.SetActive(true);
        Invoke("OffMedalAnim", 2.5f);

        StartCoroutine(UpdateTotalMedals(meds, false));
    }

    /// <summary>
    /// Unlike AddMedals, this applies the whole amount at once, with no animation, and writes and
    /// flushes only the medals key.
    /// </summary>
    public void IncrementMedals(int medalsToAdd)
    {
        totalMedals = totalMedals + medalsToAdd;
        PlayerPrefs.SetInt("StatstotalMedals", totalMedals);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes and flushes only the cash key; a negative amount lowers the cash.
    /// </summary>
    public void IncrementCash(int cashToAdd)
    {
        totalCash = totalCash + cashToAdd;
        PlayerPrefs.SetInt("StatstotalCash", totalCash);
        PlayerPrefs.Save();
    }

    void OffMedalAnim()
    {
        // Checks that the in-game GUI still exists, because the delayed call can arrive after a
        // scene change while this object persists.
        if (GUIManagerInGame.Instance)
            GUIManagerInGame.Instance.medalsGainedAnim.SetActive(false);
    }

    void OffCashAnim()
    {
        if (GUIManagerInGame.Instance)
            GUIManagerInGame.Instance.cashGainedAnim.SetActive(false);
    }

    /// <summary>
    /// Uses the same truncated percentage as LoadStats: 7 hits from 9 shots gives 77, and zero
    /// shots gives 0.
    /// </summary>
    public void UpdateCurrentLevelAccuracy()
    {
        if (shotsFiredCurrentLevel == 0)
        {
            accuracyCurrentLevel = 0;
        }
        else
        {
            accuracyCurrentLevel = (int)((float)shotsHitEnemyCurrentLevel / (float)shotsFiredCurrentLevel * 100f);
        }
    }

    IEnumerator GiveKillPointsWhenFree(int points)
    {
        // Polls each fixed update until the popup is hidden, then calls GiveKillPoints again,
        // which may defer once more if another grant took the popup first.
        while (killPointsObj.activeSelf)
        {
            yield return new WaitForFixedUpdate();
        }

        GiveKillPoints(points, false);
    }

    IEnumerator GiveHeadKillPointsWhenFree(int points)
    {
        while (killPointsHeadObj.activeSelf)
        {
            yield return new WaitForFixedUpdate();
        }

        GiveKillPoints(points, true);
    }

    /// <summary>
    /// Grants points only when the matching popup is free and defers otherwise, so quick successive
    /// kills show one after another instead of overwriting the text.
    /// </summary>
    public void GiveKillPoints(int points, bool head)
    {
        if (head && killPointsHeadObj.activeSelf)
        {
            StartCoroutine(GiveHeadKillPointsWhenFree(points));
            return;
        }
        else if (!head && killPointsObj.activeSelf)
        {
            StartCoroutine(GiveKillPointsWhenFree(points));
            return;
        }

        // The mission tally rises at once, while the lifetime total and the popup counter animate
        // in parallel.
        killPointsCurrentLevel += points;
        StartCoroutine(UpdateTotalKillPoints(points, true));
        StartCoroutine(UpdateKillPointsUI(points, head));

        if (head)
        {
            killPointsHeadObj.SetActive(true);
            // The sound plays only when the soundfx pref is 1, and it needs an AudioSource on the
            // same GameObject.
            if(PlayerPrefs.GetInt("soundfx") == 1)
                GetComponent<AudioSource>().PlayOneShot(headShotAudio);
        }
        else
        {
            killPointsObj.SetActive(true);
        }
    }

    /// <summary>
    /// Adds the points to both totals without a popup or sound and without waiting for a popup to
    /// be free.
    /// </summary>
    public void GiveBonusPts(int points)
    {
        killPointsCurrentLevel += points;
        StartCoroutine(UpdateTotalKillPoints(points, true));
    }

    IEnumerator UpdateKillPointsUI(int points, bool head)
    {
        if (!head)
        {
            // i grows by Time.deltaTime each step, so the text counts up over about a second; e.g.
            // 200 points at i = 0.5 shows +100, and the exact value is set after the loop.
            for (float i = 0; i <= 1; i += Time.deltaTime)
            {
                killpointsText.text = "+" + ((int)(points * i)).ToString();
                yield return new WaitForFixedUpdate();
            }
            killpointsText.text = "+" + points;

            // Hiding the popup is what releases any grant waiting in GiveKillPointsWhenFree.
            yield return new WaitForSeconds(0.25f);
            killPointsObj.SetActive(false);
        }

        if (head)
        {
            for (float i = 0; i <= 1; i += Time.deltaTime)
            {
                killpointsHeadText.text = "+" + ((int)(points * i)).ToString();
                yield return new WaitForFixedUpdate();
            }
            killpointsHeadText.text = "+" + points;

            yield return new WaitForSeconds(0.25f);
            killPointsHeadObj.SetActive(false);
        }
    }

    // Reset
    public void ResetCurrentLevelPoints()
    {
        // Clears the mission counters for the next mission.
        killsCurrentLevel = 0;
        headKillsCurrentLevel = 0;
        shotsFiredCurrentLevel = 0;
        shotsHitEnemyCurrentLevel = 0;
        accuracyCurrentLevel = 0;
        killPointsCurrentLevel = 0;
        longestShotDistanceCurrentLevel = 0;
    }

    /// <summary>
    /// Target completion time per mission, in the same units as totalTimePlayedCurrentLevel, used
    /// by the time criterion; missions not listed use 60. Endless missions use 9999, so any run up
    /// to that length gets the full 0.5.
    /// </summary>
    float IdealMissionTime()
    {
      switch(GameState.GetInstance.currentMission){
            case GameState.AllMissions.k_JungleNight_First:
                return 127;
            case GameState.AllMissions.k_JungleNight_Sniper:
                return 108;
            case GameState.AllMissions.k_JungleNight_Getaway:
                return 127;
            case GameState.AllMissions.k_JungleDay_Easy:
                return 93;
            case GameState.AllMissions.k_JungleDay_Hostages:
                return 174;
            case GameState.AllMissions.k_TunnelBombs:
                return 151;
            case GameState.AllMissions.k_TunnelDark:
                return 118;
            case GameState.AllMissions.k_PathwayToTunnel_Part1:
                return 87;
            case GameState.AllMissions.k_PathwayToTunnel_Part2:
                return 71;
            case GameState.AllMissions.k_CompoundNight_Boss:
                return 116;
            case GameState.AllMissions.k_CompoundDay_Gunners:
                return 164;
            case GameState.AllMissions.k_CompoundDay_Bombers:
                return 94;
            case GameState.AllMissions.k_PathwayBackwards_Part1:
                return 72;
            case GameState.AllMissions.k_PathwayBackwards_Part2:
                return 122;
            case GameState.AllMissions.k_TunnelHostages_Legendary:
                return 180;
            case GameState.AllMissions.k_JungleDaySniper_Legendary:
                return 180;
            case GameState.AllMissions.k_JungleNightStealth_Legendary:
                return 180;
            case GameState.AllMissions.k_CompoundNight_StealthHostage:
                return 180;
            case GameState.AllMissions.k_CompoundNight_Documents:
                return 180;
            case GameState.AllMissions.k_TunnelCollection:
                return 180;
            case GameState.AllMissions.k_TunnelDestruction:
                return 180;
            case GameState.AllMissions.k_PathwayRescue_Hostage:
                return 390;
            case GameState.AllMissions.k_PathwayDocuments:
                return 330;
            case GameState.AllMissions.k_PathwayBlockage:
                return 210;
            case GameState.AllMissions.k_SeaPortFirst:
                return 300;
            case GameState.AllMissions.k_SeaPortSecond:
                return 210;
            case GameState.AllMissions.k_SeaPortCollection:
                return 240;
            case GameState.AllMissions.k_SeaPortSniper:
                return 240;
            case GameState.AllMissions.k_SeaPortEnemySnipers:
                return 180;
            case GameState.AllMissions.k_SeaPortSniper2:
                return 210;
            case GameState.AllMissions.k_SeaPortEnemyBazookas:
                return 240;
            case GameState.AllMissions.k_SeaPortNight_CarGunners:
                return 240;
            case GameState.AllMissions.k_SeaPortNight_CarProtect:
                return 300;
            case GameState.AllMissions.k_SeaPortNight_Flares:
                return 300;
            case GameState.AllMissions.k_SeaPortNight_Thunder:
                return 300;
            case GameState.AllMissions.k_SeaPortNight_Escape:
                return 300;
            case GameState.AllMissions.k_JungleDay_Endless:
                return 9999;
            case GameState.AllMissions.k_JungleNight_Endless:
                return 9999;
            case GameState.AllMissions.k_SeaPort_Endless:
                return 9999;
            case GameState.AllMissions.k_SeaPortNight_Endless:
                return 9999;
                
            default:
                return 60;
        }

    }

    /// <summary>
    /// Handlers for TournamentServices results; both bodies are empty, so a push result changes no
    /// state here.
    /// </summary>
    void OnPushScoresComplete(string responce)
    {
    }

    void OnPushScoresFailed(string error)
    {
    }
}
