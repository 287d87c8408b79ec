/*
 * Reads the saved count of open levels for this campaign, raising a zero count to one. It then
 * shows the unlocked or locked object for each of sixteen slots.
 */
using UnityEngine;

public class Campaign3_Unlock : MonoBehaviour {

	void Awake(){
		
		// Awake runs before Start, so unlockedCount is already set when the loop reads it.
		if(PlayerPrefs.GetInt("campaign3Completed") == 0){			
			PlayerPrefs.SetInt("campaign3Completed",1);			
		}		
		unlockedCount =  PlayerPrefs.GetInt("campaign3Completed");
	}

	// Use this for initialization
	void Start () {			
		for (int i=1; i<=16; i++) {
			// With a saved count of 5, slots 1 to 5 show unlocked and slots 6 to 16 show locked.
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
