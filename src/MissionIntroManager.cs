/*
 * Shows the loading screen before a mission. OnEnable picks a random background sprite, and Start
 * schedules LoadMission after 0.25 s; LoadMission shows the loading text and loads the current
 * mission's scene, or "Tutorial". There is also a typed-text chain entered through TitleAnimation,
 * which Start does not call: title, day, date, then place. Each step pauses the audio for
 * lineDelay, resumes it, then types its line with a callback to the next step. The last callback
 * and SkipPressed both end in LastCallBack, which cancels pending invokes and loads the mission.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MissionIntroManager : MonoBehaviour {

    public Image loading;
    [System.Serializable]
    public class Texts
    {
        public string titleText;
        public string dayText;
        public string dateText;
        public string placeText;
        public string videoName;

        public Texts()
        {
            videoName = string.Empty;
        }
    }

    public Texts tutText;

    private Texts currentText;

    public Text title;
    public Text day;
    public Text date;
    public Text place;

    private int missionNumber;

    public GameObject loadingText;
    public GameObject skipButton;

    public AudioSource audioSource;
    public AudioSource musicSource;

    public List<Sprite> allLoadingScreens = new List<Sprite>();
    public List<Texts> allTexts = new List<Texts>();
    public List<Texts> allTextsLegendary = new List<Texts>();

    public float typingSpeed = 0.1f;
    public float lineDelay = 1.5f;

    private void OnEnable()
    {
        loading.sprite = allLoadingScreens[Random.Range(0, allLoadingScreens.Count)];
    }

    void Start ()
    {
        // allTexts is emptied and tutText is used as the text for every mission in this flow.
        allTexts.Clear();
        currentText = tutText;

        // The short delay lets frames draw the loading sprite before LoadScene runs.
        Invoke("LoadMission", 0.25f);
    }

    void TitleAnimation()
    {
        audioSource.Pause();
        // The pause before each Play leaves a silent gap of lineDelay seconds between lines, so
        // the audio sounds only while a line is typing.
        Invoke("PlayTitleAnimation", lineDelay);
    }

    void PlayTitleAnimation()
    {
        audioSource.Play();
        TypeTextComponentUtility.TypeText(title, currentText.titleText, typingSpeed, () => 
        {
            DayAnimation();
        });
    }

    void DayAnimation()
    {
        audioSource.Pause();
        Invoke("PlayDayAnimation", lineDelay);
    }

    void PlayDayAnimation()
    {
        audioSource.Play();
        TypeTextComponentUtility.TypeText(day, currentText.dayText, typingSpeed, () =>
        {
            DateAnimation();
        });
    }

    void DateAnimation()
    {
        audioSource.Pause();
        Invoke("PlayDateAnimation", lineDelay);
    }

    void PlayDateAnimation()
    {
        audioSource.Play();
        TypeTextComponentUtility.TypeText(date, currentText.dateText, typingSpeed, () =>
        {
            PlaceAnimation();
        });
    }

    void PlaceAnimation()
    {
        audioSource.Pause();
        Invoke("PlayPlaceAnimation", lineDelay);
    }

    void PlayPlaceAnimation()
    {
        audioSource.Play();
        TypeTextComponentUtility.TypeText(place, currentText.placeText, typingSpeed, () =>
        {
            LastCallBack();
        });
    }


    void LastCallBack()
    {
        StopAllCoroutines();
        // Cancels pending Play* invokes and the LoadMission scheduled in Start, so LoadMission is
        // not reached twice.
        CancelInvoke();
        skipButton.SetActive(false);
        audioSource.Pause();
        LoadMission();
    }

    void LoadMission()
    {
        Debug.Log("LOADING MISSION");
        loadingText.SetActive(true);
        audioSource.Pause();

        if(GameState.GetInstance.currentMission != GameState.AllMissions.k_Tutorial)
        {
            // SceneName maps the mission's enum int to a scene name; the tutorial has its own
            // scene.
            SceneManager.LoadScene(GameState.GetInstance.SceneName((int)GameState.GetInstance.currentMission));
        }
        else
        {
            SceneManager.LoadScene("Tutorial");
        }
    }

    string GetVideoNameForMission()
    {
        return currentText.videoName;
    }

    public void SkipPressed()
    {
        // Stopping each TypeTextComponent's coroutines stops the typing, so it cannot overwrite
        // the full text set below or run its callback later.
        title.GetComponent<TypeTextComponent>().StopAllCoroutines();
        date.GetComponent<TypeTextComponent>().StopAllCoroutines();
        day.GetComponent<TypeTextComponent>().StopAllCoroutines();
        place.GetComponent<TypeTextComponent>().StopAllCoroutines();

        title.text = currentText.titleText;
        date.text = currentText.dateText;
        day.text = currentText.dayText;
        place.text = currentText.placeText;
        LastCallBack();
    }
}
