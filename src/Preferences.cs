/*
 * Sets gun unlock flags in PlayerPrefs at startup and exposes the last awakened instance through
 * Instance. Start creates keys gun1Unlock to gun18Unlock with value 0 when they are missing.
 * UnlockAllGuns then sets gun1Unlock to gun19Unlock to 1, so every gun reads as unlocked after
 * each launch, whatever the seeded values were.
 */
using UnityEngine;

public class Preferences : MonoBehaviour {
    private static Preferences instance = null;

    public static Preferences Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // i runs from 0 to 17, producing keys numbered 1 to 18.
        for (int i = 0; i < 18; i++)
        {
            if (!PlayerPrefs.HasKey("gun" + (i + 1) + "Unlock"))
            {
                PlayerPrefs.SetInt("gun" + (i + 1) + "Unlock", 0);
            }
        }

        UnlockAllGuns();
        PlayerPrefs.Save();
    }

    //all gun unlock nativly
    void UnlockAllGuns() {
        PlayerPrefs.SetInt("gun1Unlock", 1);
        PlayerPrefs.SetInt("gun2Unlock", 1);
        PlayerPrefs.SetInt("gun3Unlock", 1);
        PlayerPrefs.SetInt("gun4Unlock", 1);
        PlayerPrefs.SetInt("gun5Unlock", 1);
        PlayerPrefs.SetInt("gun6Unlock", 1);
        PlayerPrefs.SetInt("gun7Unlock", 1);
        PlayerPrefs.SetInt("gun8Unlock", 1);
        PlayerPrefs.SetInt("gun9Unlock", 1);
        PlayerPrefs.SetInt("gun10Unlock", 1);
        PlayerPrefs.SetInt("gun11Unlock", 1);
        PlayerPrefs.SetInt("gun12Unlock", 1);
        PlayerPrefs.SetInt("gun13Unlock", 1);
        PlayerPrefs.SetInt("gun14Unlock", 1);
        PlayerPrefs.SetInt("gun15Unlock", 1);
        PlayerPrefs.SetInt("gun16Unlock", 1);
        PlayerPrefs.SetInt("gun17Unlock", 1);
        PlayerPrefs.SetInt("gun18Unlock", 1);
        PlayerPrefs.SetInt("gun19Unlock", 1);

        PlayerPrefs.Save();
    }

    void OnApplicationQuit()
    {
        // Removes the splash key on quit so it does not carry into the next session.
        PlayerPrefs.DeleteKey("splash");
    }

    void Update()
    {
    }
}
