/*
 * Turns a saved unlock count into the visible state of sixteen level slots. A count of zero or an
 * unset key is replaced by one before the slots are drawn.
 */
using UnityEngine;

public class Campaign6_Unlock : MonoBehaviour {
	
	void Awake(){
		
		// Only zero is rewritten, so a higher saved count is kept as it is.
		if(PlayerPrefs.GetInt("campaign6Completed") == 0){			
			PlayerPrefs.SetInt("campaign6Completed",1);			
		}		
		unlockedCount =  PlayerPrefs.GetInt("campaign6Completed");
	}
	
	// Use this for initialization
	void Start () {			
		for (int i=1; i<=16; i++) {
			// A count of 2 leaves slot 1 and 2 open and locks slots 3 to 16.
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
