/*
 * A mission entry in a scroll list. AssignMission fills the image, title and description from a
 * MissionDetails.Mission and leaves the entry locked. LockMission, UnlockMission and AssignStars
 * are public for the list to set state, and chapter 3 entries hide their stars. PlayMission opens
 * the mission through LevelManager only when the entry is unlocked; otherwise it may show a
 * chapter warning.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class MissionScrollItem : MonoBehaviour
{
    public Image missionImage;
    public Text missionTitle;
    public Text missionDescription;
    public Image starsImage;
    public Image progressBar;
    public GameObject lockImage;

    public bool locked;

    public string original;

    public MissionDetails.Mission mission;

    public void AssignMission(MissionDetails.Mission m)
    {
        Sprite[] sprites;
        // Loads every sprite under Resources/Missions/Maps1 on each call. SpriteNo indexes this
        // array, so sprite order decides the image, and the default SpriteNo of 1 is the second
        // sprite.
        sprites = Resources.LoadAll<Sprite>("Missions/Maps1");
        mission = m;
        missionImage.sprite = sprites [m.SpriteNo];
        missionTitle.text = m.title;
        // Keeps the untranslated description so that Translate can look it up again in the current
        // language.
        original = m.description;
        Translate();
        LockMission();
    }

    void OnEnable()
    {
        // mission is null until AssignMission runs, so an enable before then changes nothing.
        if(mission != null)
        {
            missionDescription.text = mission.Translate(mission.description);
            missionTitle.text = mission.TranslateName(mission.title);
            if (mission.chapter == 3)
            {
                starsImage.gameObject.SetActive(false);
                starsImage.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    public void Translate()
    {
        missionDescription.text = GameState.GetInstance.GetLocalizedString(original, LocalizationManager.CurrentLanguage);
    }

    public void PlayMission()
    {
        // The FirstPlay counter goes up on every press, locked entries included.
        PlayerPrefs.SetInt("FirstPlay", PlayerPrefs.GetInt("FirstPlay") + 1);
        Debug.Log("PlayMissionCalled: " + mission.enumValue);
        // Both the locked flag and the lock image must show the entry as unlocked.
        if (!locked && !lockImage.activeSelf)
        {
            Debug.Log("PlayMission: " + mission.enumValue);
            LevelManager.Instance.OpenMissionStatement((int)mission.enumValue);
        }
        else
        {
            if(LevelManager.Instance.ChapterCheckLockedWarning(LevelManager.Instance.selectedChapter))
            {
                //show chapter warning
                LevelManager.Instance.ShowWarningChapterWarning();
            }
        }
    }

    public void AssignStars(float fill)
    {
        if (mission.chapter == 3)
        {
            starsImage.gameObject.SetActive(false);
            starsImage.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            starsImage.fillAmount = fill;
        }
    }

    public void LockMission()
    {
        lockImage.SetActive(true);
        locked = true;
        missionDescription.gameObject.SetActive(false);
        // Tints the image grey at half brightness; UnlockMission restores white.
        missionImage.color = new Color(0.5f, 0.5f, 0.5f);
    }

    public void UnlockMission()
    {
        lockImage.SetActive(false);
        locked = false;
        missionDescription.gameObject.SetActive(true);
        missionImage.color = new Color(1f, 1f, 1f);
    }
}
