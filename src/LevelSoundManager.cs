/*
 * Plays level audio through four AudioSources. Start first reads the "soundfx" and "music"
 * PlayerPrefs flags to mute or unmute the sources. It then uses GameState's current mission to
 * schedule delayed voice-overs and to pick a background clip. Voice-overs and sound effects run
 * through coroutines that wait a given number of seconds and then play a clip chosen by index from
 * the inspector arrays, so callers pass an array index and a delay. Other scripts reach the
 * manager through the static Instance to stop, pause or resume sounds and to switch mute groups.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;


public class LevelSoundManager : MonoBehaviour
{
    /// <summary>
    /// Only Awake sets this and nothing creates it lazily, so Instance is null until a manager in
    /// the scene has awoken, and a later manager replaces an earlier one.
    /// </summary>
    private static LevelSoundManager instance = null;
    public AudioSource voiceOverSource;
    public AudioSource soundEffectSource;
    public AudioSource backGroundSource;
    public AudioSource timerSource;

    /// <summary>
    /// Indexed by the int passed to PlayLevelASoundEffect; an index past the end throws when the
    /// coroutine fires after its delay, not when the call is made.
    /// </summary>
    public AudioClip[] LevelASoundEffects;
    public AudioClip[] LevelAVoiceOvers;
    /// <summary>
    /// Start reads index 0, 1 or 2 depending on the mission, so the array must be long enough for
    /// the index the current mission picks.
    /// </summary>
    public AudioClip[] LevelABackGroundMusic;

    public static LevelSoundManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        // Any value other than 1 counts as off, including the 0 that GetInt returns for a key that
        // was never saved.
        if (PlayerPrefs.GetInt("soundfx") == 1)
        {
            SoundFxOn();
        }
        else
        {
            SoundFxOff();
        }

        if (PlayerPrefs.GetInt("music") == 1)
        {
            MusicOn();
        }
        else
        {
            MusicOff();
        }

        // Each branch schedules voice-over clips by index and delay in seconds, and missions not
        // listed get none. Indexes repeat across missions, so what an index plays depends on the
        // clips assigned to this component's LevelAVoiceOvers.
        if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_First)
        {
            // Sound effect 0 plays once after 2 s, then voice-over 0 after 4 s, both timed from
            // Start.
            PlayLevelASoundEffect(0, false, 2);
            PlayLevelAVoiceOver(0, 4);
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Sniper)
        {
            PlayLevelAVoiceOver(3, 7);
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Getaway)
        {
            PlayLevelAVoiceOver(6, 3);
        }
        //Level 2
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Easy)
        {
            PlayLevelAVoiceOver(0, 3);
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Hostages)
        {
            // Both coroutines start now, so the delays run from Start rather than chaining: clip 1
            // plays at 8 s and clip 2 at 14 s.
            PlayLevelAVoiceOver(1, 8f);
            PlayLevelAVoiceOver(2, 14f);
        }
        //sea port level start
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part1)
        {
            // Three clips at 2, 5 and 9 seconds after Start.
            PlayLevelAVoiceOver(0, 2f);
            PlayLevelAVoiceOver(1, 5f);
            PlayLevelAVoiceOver(2, 9f);
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part2)
        {
            PlayLevelAVoiceOver(4, 2f);
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part1)
        {
            PlayLevelAVoiceOver(5, 2f);
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part2)
        {
            PlayLevelAVoiceOver(6, 2f);
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelBombs)
        {
            PlayLevelAVoiceOver(0, 8f);
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDark)
        {
            PlayLevelAVoiceOver(1, 6f);
        }

        //COMPOUND LEVEL
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Gunners)
        {
            PlayLevelAVoiceOver(0, 8f);
        }

        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Bombers)
        {
            PlayLevelAVoiceOver(2, 4);
        }
        
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Boss)
        {
            PlayLevelAVoiceOver(0, 7);
        }

        // Background selection is a separate chain from the voice-over chain, so a mission can get
        // music here without a voice-over above, or the reverse. Missions in none of these lists
        // get no background music.
        if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_First ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Easy ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNightStealth_Legendary ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Gunners ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Boss ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Documents ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelBombs ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelCollection ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDestruction ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part1 ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part1 ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBlockage ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSecond ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortCollection ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Endless ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortNight_Endless)
        {
            backGroundSource.clip = LevelABackGroundMusic[0];
            // Invoke looks the method up by name, so renaming PlayBackGroundMusic silently stops
            // this delayed start.
            Invoke("PlayBackGroundMusic", 1f);
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Sniper ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDaySniper_Legendary ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Hostages ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Bombers ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelDark ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelHostages_Legendary ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayBackwards_Part2 ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayToTunnel_Part2 ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayRescue_Hostage ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_PathwayDocuments ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortFirst ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Endless ||
            GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPort_Endless)
        {
            backGroundSource.clip = LevelABackGroundMusic[1];
            Invoke("PlayBackGroundMusic", 1f);
        }
        else if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_Getaway)
        {
            // Getaway uses clip 2 after a 3 s delay and also starts looping sound effect 2 after 1
            // s.
            backGroundSource.clip = LevelABackGroundMusic[2];
            Invoke("PlayBackGroundMusic", 3f);
            PlayLevelASoundEffect(2, true, 1f);
        }
    }


    //public functions
    public void PlayLevelAVoiceOver(int index, float wait)
    {
        // Returns at once; the clip plays after wait seconds on a coroutine of this component, so
        // disabling or destroying the GameObject before then drops the clip.
        StartCoroutine(PlayLevelAVoiceOverRoutine(index, wait));
    }

    public void PlayLevelASoundEffect(int index, bool loop, float wait)
    {
        StartCoroutine(PlayLevelASoundEffectRoutine(index, loop, wait));
    }

    /// <summary>
    /// Clearing loop keeps a later Play from ResumeBgMusic from running the effect again as a loop.
    /// </summary>
    public void StopLevelASoundEffect()
    {
        soundEffectSource.Stop();
        soundEffectSource.loop = false;
    }

    public void PlayBackGroundMusic()
    {
        backGroundSource.Play();
    }

    public void StopBackGroundMusic()
    {
        backGroundSource.Stop();
    }

    /// <summary>
    /// Pauses only the background and effect sources; voice-overs and the timer keep playing.
    /// </summary>
    public void PauseBgMusic()
    {
        backGroundSource.Pause();
        soundEffectSource.Pause();
    }

    /// <summary>
    /// Play after Pause continues from the paused position. For the effect source this brings back
    /// only a clip assigned by the looping path, because the one-shot path leaves clip null.
    /// </summary>
    public void ResumeBgMusic()
    {
        backGroundSource.Play();
        soundEffectSource.Play();
    }

    //private enumerators
    private IEnumerator PlayLevelAVoiceOverRoutine(int index, float wait)
    {
        // WaitForSeconds counts scaled time, so a timeScale of 0 holds the clip until time runs
        // again.
        yield return new WaitForSeconds(wait);

        voiceOverSource.Stop();
        voiceOverSource.PlayOneShot(LevelAVoiceOvers[index]);
    }

    private IEnumerator PlayLevelASoundEffectRoutine(int index, bool loop, float wait)
    {
        yield return new WaitForSeconds(wait);

        soundEffectSource.Stop();
        soundEffectSource.loop = loop;
        // Looping needs the clip set on the source because PlayOneShot cannot loop. The one-shot
        // path clears clip so that a later Play does not replay an earlier looped effect.
        if (loop)
        {
            soundEffectSource.clip = LevelASoundEffects[index];
            soundEffectSource.Play();
        }
        else
        {
            soundEffectSource.clip = null;
            soundEffectSource.PlayOneShot(LevelASoundEffects[index]);
        }
    }

    //timer sound
    public void PlayTimerSound()
    {
        timerSource.Play();
    }

    public void StopTimerSound()
    {
        timerSource.Stop();
    }

    //sound fx controls
    public void SoundFxOff()
    {
        // The sound-fx setting covers effects, voice-overs and the timer; only the background
        // source follows the music setting.
        soundEffectSource.mute = true;
        voiceOverSource.mute = true;
        timerSource.mute = true;
    }

    public void SoundFxOn()
    {
        soundEffectSource.mute = false;
        voiceOverSource.mute = false;
        timerSource.mute = false;
    }

    //music controls
    public void MusicOff()
    {
        backGroundSource.mute = true;
    }

    public void MusicOn()
    {
        backGroundSource.mute = false;
    }
}
