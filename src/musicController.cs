/*
 * Runs the music toggle button. The saved music preference (1 on, 2 off) sets both its icon and
 * whether the bgmusic object is active. Update re-reads it every frame, so changes made elsewhere
 * show immediately.
 */
using UnityEngine;

public class musicController : MonoBehaviour {
	public Texture2D OnTexture,OffTexture;
	public GameObject bgmusic;
    public AudioClip btnClick;
	// Use this for initialization
	void Start () {
		
		// 0 means the key was never saved, so the first launch starts with music on.
		if (PlayerPrefs.GetInt ("music") == 0) {
			
			PlayerPrefs.SetInt ("music", 1);
			
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// Deactivating bgmusic here also stops its Update from running while music is off.
		if(PlayerPrefs.GetInt("music")==1){
			this.GetComponent<GUITexture>().texture=OnTexture;
			bgmusic.SetActive(true);
		}else{
			this.GetComponent<GUITexture>().texture=OffTexture;
			bgmusic.SetActive(false);
		}
	}
	void OnMouseDown(){
        if (PlayerPrefs.GetInt("soundfx") == 1)
        {
            GetComponent<AudioSource>().PlayOneShot(btnClick);

        }
       
		// Flips between 1 and 2; any other stored value becomes 1. The icon is set now rather than
		// waiting for the next Update.
		if (PlayerPrefs.GetInt ("music") == 1) {
			
			PlayerPrefs.SetInt ("music", 2);
			this.GetComponent<GUITexture>().texture=OffTexture;
		} else {
			PlayerPrefs.SetInt ("music", 1);
			this.GetComponent<GUITexture>().texture=OnTexture;
			
		}
	}
}
