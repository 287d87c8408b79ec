/*
 * Campaign 3 button, unlocked by progress saved from campaign 2. Each frame it shows the normal
 * texture once campaign2Completed exceeds 20, otherwise the locked texture; it has no hover look.
 * A click, once unlocked, plays a sound, moves the level-list animation from the selected campaign
 * to campaign 3, and sets the shared selection to 3.
 */
using UnityEngine;

public class Compaign3Controller : MonoBehaviour {
	
	public GameObject compaign1Levels;
	public GameObject compaign2Levels;
	public GameObject compaign3Levels;
	
	public Texture2D normalTex;
	public Texture2D hoverTex;
	public Texture2D LockedTex;

	public AudioClip btnClick;

	bool campaign3Locked = true;
	
	// Update is called once per frame
	void Update () {
		
		// The test is strict: a saved 21 shows the normal texture, while 20 still shows the locked
		// one. The pref is reread every frame.
		if(PlayerPrefs.GetInt("campaign2Completed")>20)			
		{	
			GetComponent<GUITexture>().texture = normalTex;
			campaign3Locked = false;												
		}
		else 
		{
			GetComponent<GUITexture>().texture = LockedTex;	
		}
		
	}
	
	void OnMouseDown(){

		if(campaign3Locked)
			return;
		if(PlayerPrefs.GetInt("soundfx") == 1) 
		{

			GetComponent<AudioSource>().PlayOneShot (btnClick,0.3f);
		}
		if(Compaign1Controller.compaingSelected == 1)
		{
			compaign1Animation cAni1= compaign1Levels.GetComponent<compaign1Animation>();
			cAni1.stopanimation();

			compaign3Animation cAni3= compaign3Levels.GetComponent<compaign3Animation>();
			cAni3.loadAnimation();
		}
		else if(Compaign1Controller.compaingSelected == 2)
		{
			compaign2Animation cAni2= compaign2Levels.GetComponent<compaign2Animation>();
			cAni2.stopanimation();

			compaign3Animation cAni3= compaign3Levels.GetComponent<compaign3Animation>();
			cAni3.loadAnimation();
		}

		Compaign1Controller.compaingSelected = 3;

	}
}
