/*
 * Lazily built singleton holding mission metadata. On first GetInstance it parses the
 * MissionConfigurations plist from Resources, builds Mission objects in file order into
 * missionsList, and groups them by chapter into chaptersList. The other methods convert between an
 * enum value, a 1-based mission number, a 0-based sequence in missionsList and a (chapter, index
 * in chapter) pair.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2;
using I2.Loc;

public class MissionDetails
{
    //private members
    private static MissionDetails instance = null;

    //methods(private)
    private MissionDetails()
    {
    }

    public static MissionDetails GetInstance
    {
        get
        {
            // Both loading steps run once, on first access. ReadDataFromPlist must come first
            // because PopulateMissionsList adds into the chapter lists it creates.
            if (instance == null)
            {
                instance = new MissionDetails();
                instance.ReadDataFromPlist();
                instance.PopulateMissionsList();
            }
            return instance;
        }
    }

    [System.Serializable]
    public class Mission
    {
        public GameState.AllMissions enumValue;
        public string title;
        public string description;
        public string latLong;
        public string videoName;
        public string imageFileName;
        public int missionIndex;
        public int reward;

        public int playerHealth;

        public int chapter;
        public int SpriteNo;

        //translate function only to be used on currentLanguage
        public string Translate(string _description)
        {
            // Looks up the given text in the current language; TranslateName does the same lookup.
            return GameState.GetInstance.GetLocalizedString(_description, LocalizationManager.CurrentLanguage);
        }

        //translate function only to be used on currentLanguage
        public string TranslateName(string _name)
        {
            return GameState.GetInstance.GetLocalizedString(_name, LocalizationManager.CurrentLanguage);
        }

        public Mission()
        {
        }
    }

    //public members
    public ArrayList missionDetails;
    public ArrayList chapterDetails;
    public int totalChapters;
    public List<Mission> missionsList = new List<Mission>();
    public List<List<Mission>> chaptersList = new List<List<Mission>>();

    public List<int> starsQualificationsList = new List<int>();

    static Dictionary<string, int> sh;

    //public methods
    public void ReadDataFromPlist()
    {
        Hashtable root = new Hashtable();
        TextAsset missionConfigFile = (TextAsset) Resources.Load("Plists/MissionConfigurations");
        // If parsing returns false, missionDetails and chapterDetails stay null, and the foreach
        // in PopulateMissionsList throws.
        if (PlistManager.ParsePListFile(missionConfigFile.text, ref root))
        {
            missionDetails = root["Missions"] as ArrayList;
            chapterDetails = root["Chapters"] as ArrayList;
            totalChapters = int.Parse(root["totalChapters"].ToString());
            // Creates one empty list per chapter; a mission of chapter c goes into the list at
            // c-1.
            for (int i = 0; i < totalChapters; i++)
            {
                chaptersList.Add(new List<Mission>());
            }
        }
    }

    public void PopulateMissionsList()
    {
        foreach (Hashtable entry in chapterDetails)
        {
            // Adds one qualification value per chapter entry, in file order.
            int starQualif = int.Parse(entry["qualificationStars"].ToString());
            starsQualificationsList.Add(starQualif);
        }

        int missionIndex = 0;

        foreach (Hashtable entry in missionDetails)
        {
            Mission mission = new Mission();
            // Enum.Parse throws on a name that AllMissions does not define, and it is
            // case-sensitive.
            mission.enumValue = (GameState.AllMissions) System.Enum.Parse(typeof(GameState.AllMissions), entry["enumValue"].ToString());
            mission.title = entry["Title"].ToString();
            mission.description = entry["Description"].ToString();
            mission.reward = int.Parse(entry["reward"].ToString());
            mission.latLong = GetLatLong(mission.enumValue);
            
            mission.playerHealth = int.Parse(entry["playerHealth"].ToString());

            // videoName and SpriteNo are optional. A missing required key makes the Hashtable
            // return null, and the ToString call on it throws.
            if (entry.Contains("videoName"))
            {
                mission.videoName = entry["videoName"].ToString();
            }
            else
            {
                mission.videoName = System.String.Empty;
            }

            mission.imageFileName = GetFileName(mission.enumValue);
            mission.missionIndex = missionIndex;

            mission.chapter = int.Parse(entry["chapter"].ToString());

            if (entry.Contains("SpriteNo"))
            {
                mission.SpriteNo = int.Parse(entry["SpriteNo"].ToString());
            }
            else
            {
                mission.SpriteNo = 1;
            }

            missionsList.Add(mission);
            // Chapter 0 or below keeps the mission in missionsList but out of every chapter list;
            // a chapter above totalChapters throws.
            int index = mission.chapter - 1;
            if (index > -1)
            {
                chaptersList[index].Add(mission);
            }
            missionIndex++;
        }
    }

    private string GetFileName(GameState.AllMissions missionNum)
    {
        // Pads to two digits: value 7 gives "SL_07", and 12 gives "SL_12".
        int num = (int)missionNum;
        if (num < 10)
        {
            return ("SL_0" + num);
        }
        return ("SL_" + num);
    }

    private string GetLatLong(GameState.AllMissions missionNum)
    {
        // Chooses by the mission's scene name; any scene not listed gets the string after the
        // switch.
        switch (GameState.GetInstance.SceneName((int)missionNum))
        {
            case "GamePlay1":
                return "32° 32\" N, 69° 42\" E";
            case "GamePlay2":
                return "32° 22\" N, 69° 21\" E";
            case "GamePlay3":
                return "32° 22\" N, 69° 21\" E";
            case "GamePlay4":
                return "32° 32\" N, 69° 42\" E";
            case "GamePlay5":
                return "32° 51\" N, 69° 55\" E";
            case "GamePlay6":
                return "32° 41\" N, 69° 18\" E";
            case "GamePlay7":
                return "25° 41\" N, 59° 18\" E";
        }
        return "32° 22\" N, 69° 21\" E";
    }

    public int GetMissionNumberFromEnum(GameState.AllMissions enumVal)
    {
        for (int i = 0; i < missionsList.Count; i++)
        {
            if (missionsList[i].enumValue == enumVal)
            {
                // Returns a 1-based position, so the first mission gives 1; returns -1 when the
                // enum value is absent.
                return i + 1;
            }
        }

        return -1;
    }

    /// <summary>
    /// sequence is a 0-based index into missionsList. The result is (0-based chapter, position
    /// within that chapter).
    /// </summary>
    public Vector2 GetMissionChapterAndIndex(int sequence)
    {
        Mission missionToMatch = missionsList[sequence];
        for (int i = 0; i < chaptersList.Count; i++ )
        {
            foreach (Mission mission in chaptersList[i])
            {
                if (mission == missionToMatch)
                {
                    return new Vector2(i, chaptersList[i].IndexOf(mission));
                }
            }
        }
        // Vector3.zero converts to a zero Vector2, so a mission with no chapter reads as chapter
        // 0, index 0, the same as the first mission of chapter 1.
        return Vector3.zero;
    }
    
    /// <summary>
    /// Adds up the sizes of the earlier chapters, then index. With chapter sizes 5 and 4, chapter 1
    /// index 2 gives 5 + 2 = 7.
    /// </summary>
    public int GetSequenceNumber(int chapter, int index)
    {
        int ch = chapter;
        int sequence = 0;
        for (int i = 0; i < ch; i++)
        {
            sequence += chaptersList[i].Count;
        }
        sequence += index;
        return sequence;
    }
}
