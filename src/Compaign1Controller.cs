/*
 * Campaign 1 button of a three-button selector whose buttons share the static compaingSelected.
 * Each frame this button shows its hover texture only while its campaign is selected. A click
 * plays a sound, stops the previously selected campaign's level-list animation, starts campaign
 * 1's, and records the selection.
 */
using UnityEngine;

public class Compaign1Controller : MonoBehaviour {

	public GameObject compaign1Levels;
	public GameObject compaign2Levels;
	public GameObject compaign3Levels;
	
	public Texture2D normalTex;
	public Texture2D hoverTex;
	public static int compaingSelected = 1;

	public AudioClip btnClick;

	// Use this for initialization
	void Start () {
		// Resets the shared selection whenever this button starts, so every scene load begins on
		// campaign 1.
		compaingSelected = 1;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(compaingSelected == 1)
		{
			GetComponent<GUITexture>().texture = hoverTex;
		}
		else 
		{
			GetComponent<GUITexture>().texture = normalTex;	
		}

	}

	void OnMouseEnter(){
		GetComponent<GUITexture>().texture = hoverTex;	
	}
	
	void OnMouseExit(){
		GetComponent<GUITexture>().texture = normalTex;			
	}
	
	void OnMouseDown(){
		if(PlayerPrefs.GetInt("soundfx") == 1) 
		{
			GetComponent<AudioSource>().PlayOneShot (btnClick,0.3f);
		}

		// Clicking the campaign that is already selected runs neither branch, so no animation
		// restarts.
		if(compaingSelected == 2)
		{
			compaign2Animation cAni2= compaign2Levels.GetComponent<compaign2Animation>();
			cAni2.stopanimation();

			compaign1Animation cAni1= compaign1Levels.GetComponent<compaign1Animation>();
			cAni1.loadAnimation();
		}
		else if(compaingSelected == 3)
		{
			compaign3Animation cAni3= compaign3Levels.GetComponent<compaign3Animation>();
			cAni3.stopanimation();

			compaign1Animation cAni1= compaign1Levels.GetComponent<compaign1Animation>();
			cAni1.loadAnimation();
		}

		compaingSelected = 1;

	}
}
