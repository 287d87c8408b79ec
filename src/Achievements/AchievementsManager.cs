/*
 * Tracks the player's lifetime kill, headshot, play-time, weapon and shot-distance counters and
 * forwards each change to the configured achievement tiers. The single instance is created on
 * first access to GetInstance: LoadAll restores every counter from PlayerPrefs, then
 * LoadAchievements builds allAchievements from a plist resource. Each Update method bumps a
 * counter, writes it back to PlayerPrefs and passes the new value, as a string, to
 * UpdateAchievements, which hands it to every Achievement registered under that type.
 * GetAchievementProgressCurrentValue reads the same counters back as strings.
 */
using System.Collections;
using UnityEngine;

namespace Achievements
{
	public class AchievementsManager
	{
		/// <summary>
		/// The string form of each member (for example "k_totalKills") is the key into
		/// allAchievements and the value matched in GetAchievementProgressCurrentValue, so the
		/// plist "type" entries must spell these names exactly; renaming a member breaks that link.
		/// </summary>
		public enum AchievementTypes
		{
			k_totalKills,
			k_totalHeadKills,
			k_totalTimePlayed,
			k_mission,

			k_weaponAK47Kills,
			k_weaponM4Kills,
			k_weaponMP5Kills,
			k_weaponM1911Kills,
			k_weaponShotgunKills,
			k_weaponSWAT_ShotgunKills,
			k_weaponFNP_90Kills,
			k_weaponUzi_CO2Kills,
			k_weaponSniperRifleKills,
			k_weaponSniperRifle_1Kills,
			k_weaponDRS_50_Kills,

			k_longest_30,
			k_longest_40,
			k_longest_50,
			k_longest_60,
			k_longest_70,
			k_longest_80,
			k_longest_90,
			k_longest_100,
			k_longest_110,
		}
		
		/// <summary>
		/// Each counter is stored in PlayerPrefs under achievementSaveGetDBKey plus the field name,
		/// read back in LoadAll and written in SaveAll and in the matching Update method.
		/// </summary>
		public int totalKills;
		public int totalHeadKills;
		/// <summary>
		/// Accumulated in memory by UpdateTime; it reaches PlayerPrefs only through
		/// UpdateTimeAchievement or SaveAll.
		/// </summary>
		public float totalTimePlayed;

		public int weaponAK47Kills;
		public int weaponM4Kills;
		public int weaponMP5Kills;
		public int weaponM1911Kills;
		public int weaponShotgunKills;
		public int weaponSWAT_ShotgunKills;
		public int weaponFNP_90Kills;
		public int weaponUzi_CO2Kills;
		public int weaponSniperRifleKills;
		public int weaponSniperRifle_1Kills;
		public int weaponDRS_50_Kills;

		/// <summary>
		/// Count of shots at or beyond each distance threshold; one long shot raises every lower
		/// threshold too (see UpdateLongestDistanceShot).
		/// </summary>
		public int k_longest_30;
		public int k_longest_40;
		public int k_longest_50;
		public int k_longest_60;
		public int k_longest_70;
		public int k_longest_80;
		public int k_longest_90;
		public int k_longest_100;
		public int k_longest_110;

		/// <summary>
		/// Prefix for every PlayerPrefs key written here, giving keys such as
		/// "ACHIEVEMENT_DB_totalKills".
		/// </summary>
		private string achievementSaveGetDBKey = "ACHIEVEMENT_DB_";



		/// <summary>
		/// Whole parsed plist; only its "Achievements" entry is read.
		/// </summary>
		public Hashtable achievementsData;

		/// <summary>
		/// Maps an AchievementTypes name to an ArrayList of Achievement objects, one per reward
		/// tier, in plist order.
		/// </summary>
		public Hashtable allAchievements;
		public int claimedUchievement;
		public int completedAchievements;

		public int unclaimedMedals;

		/// <summary>
		/// Private so that the only instance is the one built and loaded by GetInstance.
		/// </summary>
		private AchievementsManager()
		{

		}

		public int GetUnclaimedAchievements()
		{
			// For example, 7 completed and 4 claimed gives 3; nothing here keeps the result from
			// going negative.
			int unclaimedN = this.completedAchievements - this.claimedUchievement;
			return unclaimedN;
		}

		public int GetUnclaimedMedals()
		{
			return unclaimedMedals;
		}
		
		/// <summary>
		/// Replaces both tables on each call, so calling it again discards the Achievement objects
		/// created before.
		/// </summary>
		public void LoadAchievements()
		{
			this.achievementsData = new Hashtable();
			this.allAchievements = new Hashtable();
			TextAsset achievementsFile = Resources.Load("Plists/Achievements") as TextAsset;
			// If parsing reports failure, allAchievements stays empty and every later
			// UpdateAchievements call only logs that the key is missing.
			if (PlistManager.ParsePListFile(achievementsFile.text, ref achievementsData))
			{
				//INIT ALL ACHIEVEMENTS;
				Hashtable achievements = (Hashtable)achievementsData["Achievements"];
				
				ArrayList allAchievementsTemp = (ArrayList)achievements["AllAchievements"];
				
				// Each entry needs a "type" string plus parallel "rewards" and "conditions" lists.
				foreach (Hashtable a_Temp in allAchievementsTemp)
				{
					ArrayList templist = new ArrayList();
					string type = (string)a_Temp["type"];
					ArrayList rewards = (ArrayList)a_Temp["rewards"];
					ArrayList conditions = (ArrayList)a_Temp["conditions"];
					
					// Rewards and conditions are paired by index, so conditions must have at least
					// as many entries as rewards; each reward is stored as a string and parsed to
					// int here.
					for(int i = 0; i < rewards.Count; i++)
					{
						int reward = int.Parse((string)rewards[i]);
						string condition = (string)conditions[i];
						Achievement a = new Achievement(type, reward, condition);
						templist.Add(a);
					}
					
					
					// Hashtable.Add throws if two entries share the same type.
					this.allAchievements.Add(type, templist);
				}
			}
		}
		
		private static AchievementsManager instance = null;
		
		/// <summary>
		/// Counters are loaded before the achievement list is built, on the first access only.
		/// </summary>
		public static AchievementsManager GetInstance
		{
			get{
				if (instance == null)
				{
					instance = new AchievementsManager();
					instance.LoadAll();
					instance.LoadAchievements();
				}
				return instance;
			}
		}
		
		
		#region Update Achievements

		/// <summary>
		/// Returns the current counter for a type name as a decimal string, or "0" when the name
		/// matches no branch.
		/// </summary>
		public string GetAchievementProgressCurrentValue(string achievementType)
		{
			string result = "0";

			// This test stands apart from the else-if chain below; a "k_totalKills" match matches
			// no later branch, so its value is kept.
			if (achievementType == AchievementTypes.k_totalKills.ToString())
			{
				result = "" + this.totalKills;
			}
			
			if (achievementType == AchievementTypes.k_totalHeadKills.ToString())
			{
				result = "" + this.totalHeadKills;
			}
			else if (achievementType == AchievementTypes.k_mission.ToString())
			{
				// Mission progress is not a field here; it is read from the unprefixed
				// "MissionsCompleted" key.
				result = "" + PlayerPrefs.GetInt("MissionsCompleted");
			}
			else if (achievementType == AchievementTypes.k_totalTimePlayed.ToString())
			{
				// The cast applies before the division, so this is integer division: 150.7 becomes
				// 150, and 150 / 60 gives "2".
				result = "" + (int)this.totalTimePlayed / 60;
			}
			
			else if (achievementType == AchievementTypes.k_longest_30.ToString())
			{
				result = "" + this.k_longest_30;
			}
			else if (achievementType == AchievementTypes.k_longest_40.ToString())
			{
				result = "" + this.k_longest_40;
			}
			else if (achievementType == AchievementTypes.k_longest_50.ToString())
			{
				result = "" + this.k_longest_50;
			}
			else if (achievementType == AchievementTypes.k_longest_60.ToString())
			{
				result = "" + this.k_longest_60;
			}
			else if (achievementType == AchievementTypes.k_longest_70.ToString())
			{
				result = "" + this.k_longest_70;
			}
			else if (achievementType == AchievementTypes.k_longest_80.ToString())
			{
				result = "" + this.k_longest_80;
			}
			else if (achievementType == AchievementTypes.k_longest_90.ToString())
			{
				result = "" + this.k_longest_90;
			}
			else if (achievementType == AchievementTypes.k_longest_100.ToString())
			{
				result = "" + this.k_longest_100;
			}
			else if (achievementType == AchievementTypes.k_longest_110.ToString())
			{
				result = "" + this.k_longest_110;
			}
			
			else if (achievementType == AchievementTypes.k_weaponAK47Kills.ToString())
			{
				result = "" + this.weaponAK47Kills;
			}
			else if (achievementType == AchievementTypes.k_weaponM4Kills.ToString())
			{
				result = "" + this.weaponM4Kills;
			}
			else if (achievementType == AchievementTypes.k_weaponMP5Kills.ToString())
			{
				result = "" + this.weaponMP5Kills;
			}
			else if (achievementType == AchievementTypes.k_weaponM1911Kills.ToString())
			{
				result = "" + this.weaponM1911Kills;
			}
			else if (achievementType == AchievementTypes.k_weaponShotgunKills.ToString())
			{
				result = "" + this.weaponShotgunKills;
			}
			else if (achievementType == AchievementTypes.k_weaponSWAT_ShotgunKills.ToString())
			{
				result = "" + this.weaponSWAT_ShotgunKills;
			}
			else if (achievementType == AchievementTypes.k_weaponFNP_90Kills.ToString())
			{
				result = "" + this.weaponFNP_90Kills;
			}
			else if (achievementType == AchievementTypes.k_weaponUzi_CO2Kills.ToString())
			{
				result = "" + this.weaponUzi_CO2Kills;
			}
			else if (achievementType == AchievementTypes.k_weaponSniperRifleKills.ToString())
			{
				result = "" + this.weaponSniperRifleKills;
			}
			else if (achievementType == AchievementTypes.k_weaponSniperRifle_1Kills.ToString())
			{
				result = "" + this.weaponSniperRifle_1Kills;
			}
			else if (achievementType == AchievementTypes.k_weaponDRS_50_Kills.ToString())
			{
				result = "" + this.weaponDRS_50_Kills;
			}

			return result;
		}

		/// <summary>
		/// Missing keys default to 0, so a first run starts every counter at zero.
		/// </summary>
		public void LoadAll()
		{
			this.totalKills = PlayerPrefs.GetInt(achievementSaveGetDBKey + "totalKills", 0);
			this.totalHeadKills = PlayerPrefs.GetInt(achievementSaveGetDBKey + "totalHeadKills", 0);
			this.totalTimePlayed = PlayerPrefs.GetFloat(achievementSaveGetDBKey + "totalTimePlayed", 0);

			this.weaponAK47Kills = PlayerPrefs.GetInt(achievementSaveGetDBKey + "weaponAK47Kills", 0);
			this.weaponM4Kills = PlayerPrefs.GetInt(achievementSaveGetDBKey + "weaponM4Kills", 0);
			this.weaponMP5Kills = PlayerPrefs.GetInt(achievementSaveGetDBKey + "weaponMP5Kills", 0);
			this.weaponM1911Kills = PlayerPrefs.GetInt(achievementSaveGetDBKey + "weaponM1911Kills", 0);
			this.weaponShotgunKills = PlayerPrefs.GetInt(achievementSaveGetDBKey + "weaponShotgunKills", 0);
			this.weaponSWAT_ShotgunKills = PlayerPrefs.GetInt(achievementSaveGetDBKey + "weaponSWAT_ShotgunKills", 0);
			this.weaponFNP_90Kills = PlayerPrefs.GetInt(achievementSaveGetDBKey + "weaponFNP_90Kills", 0);
			this.weaponUzi_CO2Kills = PlayerPrefs.GetInt(achievementSaveGetDBKey + "weaponUzi_CO2Kills", 0);
			this.weaponSniperRifleKills = PlayerPrefs.GetInt(achievementSaveGetDBKey + "weaponSniperRifleKills", 0);
			this.weaponSniperRifle_1Kills = PlayerPrefs.GetInt(achievementSaveGetDBKey + "weaponSniperRifle_1Kills", 0);
			this.weaponDRS_50_Kills = PlayerPrefs.GetInt(achievementSaveGetDBKey + "weaponDRS_50_Kills", 0);

			this.k_longest_30 = PlayerPrefs.GetInt(achievementSaveGetDBKey + "k_longest_30", 0);
			this.k_longest_40 = PlayerPrefs.GetInt(achievementSaveGetDBKey + "k_longest_40", 0);
			this.k_longest_50 = PlayerPrefs.GetInt(achievementSaveGetDBKey + "k_longest_50", 0);
			this.k_longest_60 = PlayerPrefs.GetInt(achievementSaveGetDBKey + "k_longest_60", 0);
			this.k_longest_70 = PlayerPrefs.GetInt(achievementSaveGetDBKey + "k_longest_70", 0);
			this.k_longest_80 = PlayerPrefs.GetInt(achievementSaveGetDBKey + "k_longest_80", 0);
			this.k_longest_90 = PlayerPrefs.GetInt(achievementSaveGetDBKey + "k_longest_90", 0);
			this.k_longest_100 = PlayerPrefs.GetInt(achievementSaveGetDBKey + "k_longest_100", 0);
			this.k_longest_110 = PlayerPrefs.GetInt(achievementSaveGetDBKey + "k_longest_110", 0);
		}
		
		/// <summary>
		/// Writes every counter, including totalTimePlayed, which the per-event methods otherwise
		/// persist only in UpdateTimeAchievement.
		/// </summary>
		public void SaveAll()
		{
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "totalKills", this.totalKills);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "totalHeadKills", this.totalHeadKills);
			PlayerPrefs.SetFloat(achievementSaveGetDBKey + "totalTimePlayed", this.totalTimePlayed);

			PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponAK47Kills", this.weaponAK47Kills);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponM4Kills", this.weaponM4Kills);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponMP5Kills", this.weaponMP5Kills);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponM1911Kills", this.weaponM1911Kills);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponShotgunKills", this.weaponShotgunKills);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponSWAT_ShotgunKills", this.weaponSWAT_ShotgunKills);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponFNP_90Kills", this.weaponFNP_90Kills);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponUzi_CO2Kills", this.weaponUzi_CO2Kills);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponSniperRifleKills", this.weaponSniperRifleKills);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponSniperRifle_1Kills", this.weaponSniperRifle_1Kills);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponDRS_50_Kills", this.weaponDRS_50_Kills);

			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_30", this.k_longest_30);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_40", this.k_longest_40);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_50", this.k_longest_50);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_60", this.k_longest_60);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_70", this.k_longest_70);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_80", this.k_longest_80);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_90", this.k_longest_90);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_100", this.k_longest_100);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_110", this.k_longest_110);
		}
		
		
		/// <summary>
		/// Sends the new value to every tier listed under the type; each Achievement receives its
		/// own reward alongside the value.
		/// </summary>
		private void  UpdateAchievements (AchievementTypes type, string value)
		{
			if (this.allAchievements.ContainsKey(type.ToString()))
			{
				ArrayList listA = (ArrayList)this.allAchievements[type.ToString()];
				
				foreach (Achievement a in listA)
				{
					a.UpdateList(value, a.reward);
				}
			}
			else
			{
				// Types absent from the plist are logged and skipped, so the counters still
				// advance and persist.
				Debug.Log("Achievements List With Key ["+type.ToString()+"] does not exists");
			}
		}
		
		/// <summary>
		/// Counter is incremented and saved before the achievements are told, so PlayerPrefs
		/// already holds the new total.
		/// </summary>
		public void UpdateTotalKills()
		{
			this.totalKills++;
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "totalKills", this.totalKills);

			UpdateAchievements(AchievementTypes.k_totalKills, "" + this.totalKills);
		}

		public void UpdateHeadKills()
		{
			this.totalHeadKills++;
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "totalHeadKills", this.totalHeadKills);

			UpdateAchievements(AchievementTypes.k_totalHeadKills, "" + this.totalHeadKills);
		}
		
		/// <summary>
		/// Only adds to memory; call UpdateTimeAchievement or SaveAll to persist the total.
		/// </summary>
		public void UpdateTime(float deltaTime)
		{
			this.totalTimePlayed += deltaTime;
		}

		public void UpdateTimeAchievement()
		{
			// Same integer-minute conversion as GetAchievementProgressCurrentValue, e.g. 359.9
			// gives 359 / 60 = 5.
			int totalTime = (int)this.totalTimePlayed / 60;
			
			UpdateAchievements(AchievementTypes.k_totalTimePlayed, "" + totalTime);
			
			PlayerPrefs.SetFloat(achievementSaveGetDBKey + "totalTimePlayed", this.totalTimePlayed);
		}
		
		/// <summary>
		/// The value is passed straight through; no counter is kept here for missions.
		/// </summary>
		public void UpdateMissions(int _num)
		{
			UpdateAchievements(AchievementTypes.k_mission, "" + _num);
		}
		
		/// <summary>
		/// Bands are inclusive lower bounds checked from the top down, and every threshold at or
		/// below the distance is incremented. For example, 75 raises k_longest_30 through
		/// k_longest_70 and notifies those five types; exactly 100 falls in the 100 band; anything
		/// under 30 changes nothing.
		/// </summary>
		public void UpdateLongestDistanceShot(float distance)
		{
			if (distance >= 110)
			{
				this.k_longest_30++;
				this.k_longest_40++;
				this.k_longest_50++;
				this.k_longest_60++;
				this.k_longest_70++;
				this.k_longest_80++;
				this.k_longest_90++;
				this.k_longest_100++;
				this.k_longest_110++;

				UpdateAchievements(AchievementTypes.k_longest_30, "" + this.k_longest_30);
				UpdateAchievements(AchievementTypes.k_longest_40, "" + this.k_longest_40);
				UpdateAchievements(AchievementTypes.k_longest_50, "" + this.k_longest_50);
				UpdateAchievements(AchievementTypes.k_longest_60, "" + this.k_longest_60);
				UpdateAchievements(AchievementTypes.k_longest_70, "" + this.k_longest_70);
				UpdateAchievements(AchievementTypes.k_longest_80, "" + this.k_longest_80);
				UpdateAchievements(AchievementTypes.k_longest_90, "" + this.k_longest_90);
				UpdateAchievements(AchievementTypes.k_longest_100, "" + this.k_longest_100);
				UpdateAchievements(AchievementTypes.k_longest_110, "" + this.k_longest_110);
			}
			else if (distance >= 100)
			{
				this.k_longest_30++;
				this.k_longest_40++;
				this.k_longest_50++;
				this.k_longest_60++;
				this.k_longest_70++;
				this.k_longest_80++;
				this.k_longest_90++;
				this.k_longest_100++;

				UpdateAchievements(AchievementTypes.k_longest_30, "" + this.k_longest_30);
				UpdateAchievements(AchievementTypes.k_longest_40, "" + this.k_longest_40);
				UpdateAchievements(AchievementTypes.k_longest_50, "" + this.k_longest_50);
				UpdateAchievements(AchievementTypes.k_longest_60, "" + this.k_longest_60);
				UpdateAchievements(AchievementTypes.k_longest_70, "" + this.k_longest_70);
				UpdateAchievements(AchievementTypes.k_longest_80, "" + this.k_longest_80);
				UpdateAchievements(AchievementTypes.k_longest_90, "" + this.k_longest_90);
				UpdateAchievements(AchievementTypes.k_longest_100, "" + this.k_longest_100);
			}
			else if (distance >= 90)
			{
				this.k_longest_30++;
				this.k_longest_40++;
				this.k_longest_50++;
				this.k_longest_60++;
				this.k_longest_70++;
				this.k_longest_80++;
				this.k_longest_90++;

				UpdateAchievements(AchievementTypes.k_longest_30, "" + this.k_longest_30);
				UpdateAchievements(AchievementTypes.k_longest_40, "" + this.k_longest_40);
				UpdateAchievements(AchievementTypes.k_longest_50, "" + this.k_longest_50);
				UpdateAchievements(AchievementTypes.k_longest_60, "" + this.k_longest_60);
				UpdateAchievements(AchievementTypes.k_longest_70, "" + this.k_longest_70);
				UpdateAchievements(AchievementTypes.k_longest_80, "" + this.k_longest_80);
				UpdateAchievements(AchievementTypes.k_longest_90, "" + this.k_longest_90);
			}
			else if (distance >= 80)
			{
				this.k_longest_30++;
				this.k_longest_40++;
				this.k_longest_50++;
				this.k_longest_60++;
				this.k_longest_70++;
				this.k_longest_80++;

				UpdateAchievements(AchievementTypes.k_longest_30, "" + this.k_longest_30);
				UpdateAchievements(AchievementTypes.k_longest_40, "" + this.k_longest_40);
				UpdateAchievements(AchievementTypes.k_longest_50, "" + this.k_longest_50);
				UpdateAchievements(AchievementTypes.k_longest_60, "" + this.k_longest_60);
				UpdateAchievements(AchievementTypes.k_longest_70, "" + this.k_longest_70);
				UpdateAchievements(AchievementTypes.k_longest_80, "" + this.k_longest_80);
			}	
			else if (distance >= 70)
			{
				this.k_longest_30++;
				this.k_longest_40++;
				this.k_longest_50++;
				this.k_longest_60++;
				this.k_longest_70++;

				UpdateAchievements(AchievementTypes.k_longest_30, "" + this.k_longest_30);
				UpdateAchievements(AchievementTypes.k_longest_40, "" + this.k_longest_40);
				UpdateAchievements(AchievementTypes.k_longest_50, "" + this.k_longest_50);
				UpdateAchievements(AchievementTypes.k_longest_60, "" + this.k_longest_60);
				UpdateAchievements(AchievementTypes.k_longest_70, "" + this.k_longest_70);
			}
			else if (distance >= 60)
			{
				this.k_longest_30++;
				this.k_longest_40++;
				this.k_longest_50++;
				this.k_longest_60++;

				UpdateAchievements(AchievementTypes.k_longest_30, "" + this.k_longest_30);
				UpdateAchievements(AchievementTypes.k_longest_40, "" + this.k_longest_40);
				UpdateAchievements(AchievementTypes.k_longest_50, "" + this.k_longest_50);
				UpdateAchievements(AchievementTypes.k_longest_60, "" + this.k_longest_60);
			}
			else if (distance >= 50)
			{
				this.k_longest_30++;
				this.k_longest_40++;
				this.k_longest_50++;

				UpdateAchievements(AchievementTypes.k_longest_30, "" + this.k_longest_30);
				UpdateAchievements(AchievementTypes.k_longest_40, "" + this.k_longest_40);
				UpdateAchievements(AchievementTypes.k_longest_50, "" + this.k_longest_50);
			}
			else if (distance >= 40)
			{
				this.k_longest_30++;
				this.k_longest_40++;

				UpdateAchievements(AchievementTypes.k_longest_30, "" + this.k_longest_30);
				UpdateAchievements(AchievementTypes.k_longest_40, "" + this.k_longest_40);
			}
			else if (distance >= 30)
			{
				this.k_longest_30++;
				
				UpdateAchievements(AchievementTypes.k_longest_30, "" + this.k_longest_30);
			}

			// All nine distance counters are written on every call, even when the shot matched no
			// band.
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_30", this.k_longest_30);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_40", this.k_longest_40);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_50", this.k_longest_50);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_60", this.k_longest_60);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_70", this.k_longest_70);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_80", this.k_longest_80);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_90", this.k_longest_90);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_100", this.k_longest_100);
			PlayerPrefs.SetInt(achievementSaveGetDBKey + "k_longest_110", this.k_longest_110);
		}

		/// <summary>
		/// Credits the kill to the weapon GameState currently reports; it must be called while that
		/// weapon is still the current one.
		/// </summary>
		public void UpdateWeaponKills()
		{
			Debug.Log("Current Weapon Achievement = " + GameState.GetInstance.currentWeapon.ToString());

			switch (GameState.GetInstance.currentWeapon)
			{
			case GameState.AllGuns.AK47:
				this.weaponAK47Kills++;
				UpdateAchievements(AchievementTypes.k_weaponAK47Kills, "" + this.weaponAK47Kills);
				PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponAK47Kills", this.weaponAK47Kills);
				break;
				
			case GameState.AllGuns.M4:
				this.weaponM4Kills++;
				UpdateAchievements(AchievementTypes.k_weaponM4Kills, "" + this.weaponM4Kills);
				PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponM4Kills", this.weaponM4Kills);
				break;
				
			case GameState.AllGuns.Mp5:
				this.weaponMP5Kills++;
				UpdateAchievements(AchievementTypes.k_weaponMP5Kills, "" + this.weaponMP5Kills);
				PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponMP5Kills", this.weaponMP5Kills);
				break;
				
			case GameState.AllGuns.M1911:
				this.weaponM1911Kills++;
				UpdateAchievements(AchievementTypes.k_weaponM1911Kills, "" + this.weaponM1911Kills);
				PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponM1911Kills", this.weaponM1911Kills);
				break;
				
			case GameState.AllGuns.Shotgun:
				this.weaponShotgunKills++;
				UpdateAchievements(AchievementTypes.k_weaponShotgunKills, "" + this.weaponShotgunKills);
				PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponShotgunKills", this.weaponShotgunKills);
				break;
				
			// Some GameState.AllGuns members feed counters with different names: Shotgun_1 to
			// weaponSWAT_ShotgunKills, M4_3 to weaponFNP_90Kills, AK47_2 to weaponUzi_CO2Kills and
			// Sniper_2 to weaponDRS_50_Kills.
			case GameState.AllGuns.Shotgun_1:
				this.weaponSWAT_ShotgunKills++;
				UpdateAchievements(AchievementTypes.k_weaponSWAT_ShotgunKills, "" + this.weaponSWAT_ShotgunKills);
				PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponSWAT_ShotgunKills", this.weaponSWAT_ShotgunKills);
				break;
				
			case GameState.AllGuns.M4_3:
				this.weaponFNP_90Kills++;
				UpdateAchievements(AchievementTypes.k_weaponFNP_90Kills, "" + this.weaponFNP_90Kills);
				PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponFNP_90Kills", this.weaponFNP_90Kills);
				break;
				
			case GameState.AllGuns.AK47_2:
				this.weaponUzi_CO2Kills++;
				UpdateAchievements(AchievementTypes.k_weaponUzi_CO2Kills, "" + this.weaponUzi_CO2Kills);
				PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponUzi_CO2Kills", this.weaponUzi_CO2Kills);
				break;
				
			case GameState.AllGuns.Sniper:
				this.weaponSniperRifleKills++;
				UpdateAchievements(AchievementTypes.k_weaponSniperRifleKills, "" + this.weaponSniperRifleKills);
				PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponSniperRifleKills", this.weaponSniperRifleKills);
				break;
				
			case GameState.AllGuns.Sniper_1:
				this.weaponSniperRifle_1Kills++;
				UpdateAchievements(AchievementTypes.k_weaponSniperRifle_1Kills, "" + this.weaponSniperRifle_1Kills);
				PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponSniperRifle_1Kills", this.weaponSniperRifle_1Kills);
				break;
				
			case GameState.AllGuns.Sniper_2:
				this.weaponDRS_50_Kills++;
				UpdateAchievements(AchievementTypes.k_weaponDRS_50_Kills, "" + this.weaponDRS_50_Kills);
				PlayerPrefs.SetInt(achievementSaveGetDBKey + "weaponDRS_50_Kills", this.weaponDRS_50_Kills);
				break;
				
			// Any other weapon leaves all counters and achievements untouched.
			default:
				break;
			}
			
			
		}
	}
	#endregion
}
