/*
 * Keeps a static copy of the saved coin balance, reread every frame. A zero or missing balance is
 * replaced by a 600-coin starting grant, which earning picks up on the next Update.
 */
using UnityEngine;

public class Coins : MonoBehaviour {

    public static int earning = 0;
	// Use this for initialization
	void Start () 
    {
        if (PlayerPrefs.GetInt("Earnings") == 0)
        {
            PlayerPrefs.SetInt("Earnings", 600);
        }
        else
        {
            earning = PlayerPrefs.GetInt("Earnings");
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        earning = PlayerPrefs.GetInt("Earnings");
	}
}
