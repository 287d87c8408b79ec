/*
 * Keeps a saved count of how many of sixteen level slots are open, forcing it to at least one, and
 * shows each slot's unlocked or locked object to match.
 */
using UnityEngine;

public class Campaign2_Unlock : MonoBehaviour {

	void Awake(){
		
		// A missing key reads as 0, so the first run saves 1 and level one is always open.
		if(PlayerPrefs.GetInt("campaign2Completed") == 0){			
			PlayerPrefs.SetInt("campaign2Completed",1);			
		}		
		unlockedCount =  PlayerPrefs.GetInt("campaign2Completed");
	}

	// Use this for initialization
	void Start () {			
		// Both arrays need at least 16 entries; slot i is open when i ≤ count, so a count of 3
		// opens slots 1 to 3.
		for (int i=1; i<=16; i++) {
			if(i <= unlockedCount){				
				unlocked[i-1].SetActive(true);
				locked[i-1].SetActive(false);
			}else{
				unlocked[i-1].SetActive(false);
				locked[i-1].SetActive(true);
			}
		
		}

	}

	public GameObject[] locked;
	public GameObject[] unlocked;
	public int unlockedCount;
}
