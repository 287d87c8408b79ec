/*
 * Toggles the saved Quality preference between 1 and 2 each time the object is clicked.
 */
using UnityEngine;

public class graphicsController : MonoBehaviour {
	public Texture2D HighTexture, LowTexture;
    public AudioClip btnClick;
	// Use this for initialization
	void Start () {
		// GetInt returns 0 for a key never saved, so on first run Quality defaults to 2.
		if(PlayerPrefs.GetInt("Quality")==0){
			
			PlayerPrefs.SetInt("Quality",2);
			
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(PlayerPrefs.GetInt("Quality")==1){
			
		}

	}
	void OnMouseDown(){
     
        if (PlayerPrefs.GetInt("soundfx") == 1)
        {

        }
        // Any value other than 1 becomes 1, so the stored value stays within 1 and 2.
        if (PlayerPrefs.GetInt("Quality")==1){
			
			PlayerPrefs.SetInt("Quality",2);
			
		}
		else{
			PlayerPrefs.SetInt("Quality",1);

		}
	}
}
