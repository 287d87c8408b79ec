/*
 * Toggles sound effects. It stores soundfx as 1 (on) or 2 (off), defaults it to on when unset and
 * keeps its icon in sync every frame. The other menu scripts read the same key before playing
 * click sounds.
 */
using UnityEngine;

public class soundfxController : MonoBehaviour {
	public Texture2D OnTexture,OffTexture;
    public AudioClip btnClick;

	// Use this for initialization
	void Start () {
		
		// 0 means the key was never saved, so effects start enabled.
		if(PlayerPrefs.GetInt("soundfx")==0){
			
			PlayerPrefs.SetInt("soundfx",1);
			
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if(PlayerPrefs.GetInt("soundfx")==1){
			this.GetComponent<GUITexture>().texture=OnTexture;
		}else{
			this.GetComponent<GUITexture>().texture=OffTexture;
		}
	}
	
	void OnMouseDown(){
		
		if (PlayerPrefs.GetInt ("soundfx") == 1) {
			
			PlayerPrefs.SetInt ("soundfx", 2);
			this.GetComponent<GUITexture>().texture=OffTexture;
			
		} else {
			PlayerPrefs.SetInt ("soundfx", 1);
			this.GetComponent<GUITexture>().texture=OnTexture;
			
		}
        // Checked after the flip, so the click sound plays only when effects are being turned on.
        if (PlayerPrefs.GetInt("soundfx") == 1)
        {
            GetComponent<AudioSource>().PlayOneShot(btnClick);

        }
	}
}
