/*
 * Campaign 2 button, sharing Compaign1Controller's static selection. Start shows its level list,
 * hides the locked text and clears the lock flag, so the texture swaps in Update and the mouse
 * handlers run. A click stops whichever campaign's level animation is playing, starts campaign
 * 2's, and sets the selection to 2.
 */
using UnityEngine;

public class Compaign2Controller : MonoBehaviour {
	
	public GameObject compaign1Levels;
	public GameObject compaign2Levels;
	public GameObject compaign3Levels;
	
	public Texture2D normalTex;
	public Texture2D hoverTex;
	public Texture2D LockedTex;
	
	public GameObject levels;
	public GameObject textLocked;
	
	public AudioClip btnClick;
	
	bool campaign2Locked = true;
	
	// Use this for initialization
	void Start () {
		levels.SetActive(true);
		textLocked.SetActive(false);
		GetComponent<GUITexture>().texture = normalTex;
		
		campaign2Locked = false;
	
	}
	
	// Update is called once per frame
	void Update () {
		
		
		// The selection is read every frame, so this texture follows clicks on any of the three
		// buttons.
		if(Compaign1Controller.compaingSelected == 2)
		{
			if(campaign2Locked==false)
			GetComponent<GUITexture>().texture = hoverTex;
		}
		else 
		{
			if(campaign2Locked==false)
			GetComponent<GUITexture>().texture = normalTex;	
		}
		
	}
	void OnMouseEnter(){
		if(campaign2Locked==false)
		GetComponent<GUITexture>().texture = hoverTex;	
	}
	
	void OnMouseExit(){
		if(campaign2Locked==false)
		GetComponent<GUITexture>().texture = normalTex;			
	}
	
	void OnMouseDown(){

		if(PlayerPrefs.GetInt("soundfx") == 1) 
		{

			GetComponent<AudioSource>().PlayOneShot (btnClick,0.3f);
		}
		// A selection of 2 matches neither branch, so clicking again only plays the sound.
		if(Compaign1Controller.compaingSelected == 1)
		{
			compaign1Animation cAni1= compaign1Levels.GetComponent<compaign1Animation>();
			cAni1.stopanimation();

			compaign2Animation cAni2= compaign2Levels.GetComponent<compaign2Animation>();
			cAni2.loadAnimation();
		}
		else if(Compaign1Controller.compaingSelected == 3)
		{
			compaign3Animation cAni3= compaign3Levels.GetComponent<compaign3Animation>();
			cAni3.stopanimation();

			compaign2Animation cAni2= compaign2Levels.GetComponent<compaign2Animation>();
			cAni2.loadAnimation();
		}

		Compaign1Controller.compaingSelected = 2;
	}
}
