/*
 * Models one achievement whose completion, progress and claim state come from comparing a numeric
 * condition with the current counter that AchievementsManager reports for its type. The
 * constructor scales the reward, builds the id, marks completion, and reads the claimed flag from
 * PlayerPrefs. It also feeds the manager's shared tallies of completed, claimed and
 * unclaimed-medal counts, then builds the localized text and progress. UpdateList is the later
 * path when the counter changes, and Claim moves the reward out of the unclaimed total. Every
 * construction adds to those shared tallies.
 */
#region

using UnityEngine;

#endregion

namespace Achievements
{

    public class Achievement
    {
        /// <summary>
        /// Prefix for the PlayerPrefs key holding the claimed flag; the full key appends id.
        /// </summary>
        string achievementClaimedKey = "ACHIEVEMENT_CLAIMED_";

        /// <summary>
        /// Built from the unscaled reward, type and condition, so two achievements share a saved
        /// claim flag only if all three match.
        /// </summary>
        public string id;
        public string text;
        public string originalText;
        public int reward;
        /// <summary>
        /// Target count kept as a string and parsed with int.Parse wherever it is compared, so it
        /// must be an integer string.
        /// </summary>
        public string condition;
        public string type;

        /// <summary>
        /// completed and claimed are 0/1 flags rather than bools; claimed mirrors the PlayerPrefs
        /// value.
        /// </summary>
        public int completed;
        public int claimed;
        /// <summary>
        /// Current counter divided by condition; it is not clamped, so 150 of 100 gives 1.5.
        /// </summary>
        public float progress;

        public Achievement(string _type, int _reward, string _condition)
        {
            reward = _reward;
            // Only 60 percent of the given reward is kept, rounded up: 10 becomes 6, and 7 becomes
            // 5 because 4.2 is rounded up.
            reward = Mathf.CeilToInt(reward * 0.6f);
            condition = _condition;
            type = _type;
            // The id uses _reward before scaling, e.g. reward 10, type k_mission and condition 5
            // give "10_k_mission_5".
            id = _reward + "_" + type + "_" + condition;
            // Completion must be known before the claim check below, because only completed,
            // unclaimed achievements add to unclaimedMedals.
            UpdateCompleted(AchievementsManager.GetInstance.GetAchievementProgressCurrentValue(type));

            claimed = PlayerPrefs.GetInt(achievementClaimedKey + id, 0);

            // A claimed achievement counts toward the manager's claimed total, while an unclaimed
            // but completed one adds its scaled reward to the medals still waiting to be claimed.
            if (claimed == 1)
            {
                AchievementsManager.GetInstance.claimedUchievement++;
            }
            else
            {
                if (completed == 1)
                {
                    AchievementsManager.GetInstance.unclaimedMedals += reward;
                }
            }
            UpdateText();
            UpdateProgress();
        }

        public void Reset()
        {
            // Only the saved flag is cleared; the claimed field and the manager's tallies keep
            // their values until the achievement is built again.
            PlayerPrefs.SetInt(achievementClaimedKey + id, 0);
        }

        public void ShowData()
        {
            Debug.Log("Id = " + id + " Completed = " + completed + " Claimed = " + claimed);
        }

        public void Claim()
        {
            // The flag is saved first so the claim survives a restart; the reward then leaves
            // unclaimedMedals, and the analytics event uses the localized text.
            PlayerPrefs.SetInt(achievementClaimedKey + id, 1);
            claimed = 1;
            AchievementsManager.GetInstance.claimedUchievement++;
            AchievementsManager.GetInstance.unclaimedMedals -= reward;
            AnalyticsManager.GetInstance.AchievementClaimed(text);
        }

        public void UpdateList(string _value, int _reward)
        {
            // Refreshes progress, then marks completion once when _value reaches condition; an
            // already completed achievement is left unchanged.
            UpdateProgress();
            if (completed == 0)
            {
                // Both strings go through int.Parse, so a value of "12" against condition "10"
                // completes it, and a non-numeric string throws FormatException.
                if (int.Parse(_value) >= int.Parse(condition))
                {
                    completed = 1;

                    AchievementsManager.GetInstance.completedAchievements++;
                    AnalyticsManager.GetInstance.AchievementUnlocked(text);
                    // Unlike the constructor, the amount added here comes from the _reward
                    // argument.
                    AchievementsManager.GetInstance.unclaimedMedals += _reward;
                }
            }
        }

        /// <summary>
        /// Sets completed and bumps the manager's count when the current value meets the condition;
        /// it never sets completed back to 0.
        /// </summary>
        void UpdateCompleted(string _value)
        {
            if (int.Parse(_value) >= int.Parse(condition))
            {
                completed = 1;
                AchievementsManager.GetInstance.completedAchievements++;
            }
        }

        void UpdateProgress()
        {
            string val = AchievementsManager.GetInstance.GetAchievementProgressCurrentValue(type);
            // Float division avoids integer truncation: 30 kills toward 100 gives 0.3 instead of
            // 0.
            progress = (float)int.Parse(val) / (float)int.Parse(condition);
        }

        /// <summary>
        /// Builds display text from words fetched for the current I2 language, choosing the layout
        /// by comparing type with each AchievementTypes name; a type matching none leaves text
        /// unchanged.
        /// </summary>
        public void UpdateText()
        {
            if (type == AchievementsManager.AchievementTypes.k_totalKills.ToString())
            {
                string kill = GameState.GetInstance.GetLocalizedString("Kill", I2.Loc.LocalizationManager.CurrentLanguage); //"Kill";
                string enemies = GameState.GetInstance.GetLocalizedString("Enemies", I2.Loc.LocalizationManager.CurrentLanguage); //"Enemies";
                text = kill + " " + condition + " " + enemies;
            }

            else if (type == AchievementsManager.AchievementTypes.k_mission.ToString())
            {
                string clearMission = GameState.GetInstance.GetLocalizedString("Clear Mission", I2.Loc.LocalizationManager.CurrentLanguage); //"Clear Mission";
                text = clearMission + " " + condition;

            }
            else if (type == AchievementsManager.AchievementTypes.k_longest_30.ToString() ||
                        type == AchievementsManager.AchievementTypes.k_longest_40.ToString() ||
                        type == AchievementsManager.AchievementTypes.k_longest_50.ToString() ||
                        type == AchievementsManager.AchievementTypes.k_longest_60.ToString() ||
                        type == AchievementsManager.AchievementTypes.k_longest_70.ToString() ||
                        type == AchievementsManager.AchievementTypes.k_longest_80.ToString() ||
                        type == AchievementsManager.AchievementTypes.k_longest_90.ToString() ||
                        type == AchievementsManager.AchievementTypes.k_longest_100.ToString() ||
                        type == AchievementsManager.AchievementTypes.k_longest_110.ToString())
            {
                // The distance comes from the type name, not from condition: "k_longest_30" yields
                // "30".
                string cond = type.Replace("k_longest_", string.Empty);
                string dist = GameState.GetInstance.GetLocalizedString("Distance Shot", I2.Loc.LocalizationManager.CurrentLanguage);// "Distance Shot";
                string m = GameState.GetInstance.GetLocalizedString("meters", I2.Loc.LocalizationManager.CurrentLanguage);
                text = dist + " " + cond + "(" + m + ")";
            }
            else if (type == AchievementsManager.AchievementTypes.k_totalTimePlayed.ToString())
            {
                string bonus = GameState.GetInstance.GetLocalizedString("Loyalty Bonus", I2.Loc.LocalizationManager.CurrentLanguage);// "Loyalty Bonus";
                string min = GameState.GetInstance.GetLocalizedString("minutes", I2.Loc.LocalizationManager.CurrentLanguage);
                text = bonus + " " + condition + "(" + min + ")";
            }
            else if (type == AchievementsManager.AchievementTypes.k_totalHeadKills.ToString())
            {
                string headshots = GameState.GetInstance.GetLocalizedString("HeadShots", I2.Loc.LocalizationManager.CurrentLanguage);// "HeadShots";
                // Here the count comes first, e.g. condition "50" gives "50 " followed by the
                // localized HeadShots word.
                text = condition + " " + headshots;
            }
            else if (type == AchievementsManager.AchievementTypes.k_weaponAK47Kills.ToString())
            {
                string kills = GameState.GetInstance.GetLocalizedString("Kills", I2.Loc.LocalizationManager.CurrentLanguage);// "Kills";
                // Weapon names stay in English and only the word for kills is localized, giving
                // text like "AK-47 [100] " followed by that word.
                text = "AK-47 " + "[" + condition + "] " + kills;
            }
            else if (type == AchievementsManager.AchievementTypes.k_weaponM4Kills.ToString())
            {
                string kills = GameState.GetInstance.GetLocalizedString("Kills", I2.Loc.LocalizationManager.CurrentLanguage);// "Kills";
                text = "M-4 " + "[" + condition + "] " + kills;
            }
            else if (type == AchievementsManager.AchievementTypes.k_weaponMP5Kills.ToString())
            {
                string kills = GameState.GetInstance.GetLocalizedString("Kills", I2.Loc.LocalizationManager.CurrentLanguage);// "Kills";
                text = "MP-5 " + "[" + condition + "] " + kills;
            }
            else if (type == AchievementsManager.AchievementTypes.k_weaponM1911Kills.ToString())
            {
                string kills = GameState.GetInstance.GetLocalizedString("Kills", I2.Loc.LocalizationManager.CurrentLanguage);// "Kills";
                text = "M-1911 " + "[" + condition + "] " + kills;
            }
            else if (type == AchievementsManager.AchievementTypes.k_weaponShotgunKills.ToString())
            {
                string kills = GameState.GetInstance.GetLocalizedString("Kills", I2.Loc.LocalizationManager.CurrentLanguage);// "Kills";
                text = "Shotgun " + "[" + condition + "] " + kills;
            }
            else if (type == AchievementsManager.AchievementTypes.k_weaponSWAT_ShotgunKills.ToString())
            {
                string kills = GameState.GetInstance.GetLocalizedString("Kills", I2.Loc.LocalizationManager.CurrentLanguage);// "Kills";
                text = "SWAT Shotgun " + "[" + condition + "] " + kills;
            }
            else if (type == AchievementsManager.AchievementTypes.k_weaponFNP_90Kills.ToString())
            {
                string kills = GameState.GetInstance.GetLocalizedString("Kills", I2.Loc.LocalizationManager.CurrentLanguage);// "Kills";
                text = "FNP-90 " + "[" + condition + "] " + kills;
            }
            else if (type == AchievementsManager.AchievementTypes.k_weaponUzi_CO2Kills.ToString())
            {
                string kills = GameState.GetInstance.GetLocalizedString("Kills", I2.Loc.LocalizationManager.CurrentLanguage);// "Kills";
                text = "Uzi-CO2 " + "[" + condition + "] " + kills;
            }
            else if (type == AchievementsManager.AchievementTypes.k_weaponSniperRifleKills.ToString())
            {
                string kills = GameState.GetInstance.GetLocalizedString("Kills", I2.Loc.LocalizationManager.CurrentLanguage);// "Kills";
                text = "Sniper " + "[" + condition + "] " + kills;
            }
            else if (type == AchievementsManager.AchievementTypes.k_weaponSniperRifle_1Kills.ToString())
            {
                string kills = GameState.GetInstance.GetLocalizedString("Kills", I2.Loc.LocalizationManager.CurrentLanguage);// "Kills";
                text = "Dragunov Sniper " + "[" + condition + "] " + kills;
            }
            else if (type == AchievementsManager.AchievementTypes.k_weaponDRS_50_Kills.ToString())
            {
                string kills = GameState.GetInstance.GetLocalizedString("Kills", I2.Loc.LocalizationManager.CurrentLanguage);// "Kills";
                text = "DRS-50 Sniper " + "[" + condition + "] " + kills;
            }
        }
    }

}
