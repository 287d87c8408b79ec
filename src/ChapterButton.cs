/*
 * Drives one chapter button's look. SetState only switches between normal and locked. SetStateNew
 * also fills a progress bar: an open chapter shows levels reached out of its total levels, and a
 * locked one shows current stars out of the stars needed to unlock it, with a fraction label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterButton : MonoBehaviour {
	public GameObject normalState;
	public GameObject unselectedState;
	public GameObject lockedState;

	public int chapterNumber;

	public Text fractionText;
	public Image progressIMage,progressIMage2;

	/// <summary>
	/// State 0 shows normal; any other value shows locked, and unselectedState is always left
	/// hidden.
	/// </summary>
	public void SetState(int state){
		normalState.SetActive(false);
		unselectedState.SetActive(false);
		lockedState.SetActive(false);

		if(state==0)//1==locked
			normalState.SetActive(true);
		else
			lockedState.SetActive(true);

	}




	public void SetStateNew(int state){
		normalState.SetActive(false);
		unselectedState.SetActive(false);
		lockedState.SetActive(false);
		
		if(state==0){//1==locked
			normalState.SetActive(true);

			int chapter = chapterNumber;
			// The level index from GetLevelForChapter is zero-based, so 1 is added: index 4 of 10
			// levels gives 5/10 = 50, a fill of 0.5.
			int qualifiedStars = LevelManager.Instance.missionScrollerMultiple.GetLevelForChapter(chapter)+1;
			// chapterNumber indexes both scrollItems and starsQualificationsList, so it must be
			// within both lists.
			int totalLevels = LevelManager.Instance.missionScrollerMultiple.scrollItems[chapter].Count;

			float progress = ((float)qualifiedStars/(float)totalLevels)*100;
			progressIMage2.fillAmount = progress/100;

		}
		else{

			lockedState.SetActive(true);

			int chapter = chapterNumber;

			int requiredStar = MissionDetails.GetInstance.starsQualificationsList[chapter];
			int currentStars = GameState.GetInstance.GetTotalStarsForCurrentMode();

			// For example, 12 stars against 30 required gives 40 and a fill of 0.4, with the label
			// "12/30".
			float progress = ((float)currentStars/(float)requiredStar)*100;
			
			fractionText.text = currentStars+"/"+requiredStar;
			progressIMage.fillAmount = progress/100;

		}



	}

}
