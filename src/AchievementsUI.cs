/*
 * Builds the achievements screen from the singleton manager's tiers. Start flattens every tier
 * list into allList, sorts it by progress from highest to lowest and copies claimed items to
 * claimedList, then Display creates one row per achievement, unclaimed first and claimed last. On
 * each later enable the medal and cash labels and every row's description text are refreshed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsUI : MonoBehaviour {

	private ArrayList allList = new ArrayList();
	private ArrayList claimedList = new ArrayList();
	
	private ArrayList allUIAchievements = new ArrayList();
	
	public GameObject scrollContent;
	private RectTransform rect;
	
	public Text medals;
	public Text cash;

	public float heightAdd;
	
	/// <summary>
	/// Unity runs OnEnable before Start on first activation, so the lists are still empty then and
	/// the refresh only matters on later enables.
	/// </summary>
	void OnEnable()
	{
		AdsManagerRG.Instance.AdmobShowBanner();
		this.medals.text = "" + GameStatisticsManager.Instance.totalMedals;
		this.cash.text = "" + GameStatisticsManager.Instance.totalCash;
		foreach (Achievements.Achievement a in this.allList)
		{
			a.UpdateText();
		}
		foreach(IndividualAchievement ia in this.allUIAchievements)
		{
			ia.description.text = ia.achievement.text;
		}
		
	}
	
	void Start () {
		this.rect = scrollContent.GetComponent<RectTransform>();
		foreach (DictionaryEntry de in Achievements.AchievementsManager.GetInstance.allAchievements)
		{
			ArrayList list = (ArrayList)de.Value;
			
			foreach (Achievements.Achievement a in list)
			{
				this.allList.Add(a);
			}
		}
		
		Sort();
		Display();
	}

	public void Sort()
	{
		// Exchange sort into descending progress. Example: progress 10, 50, 30 becomes 50, 10, 30
		// at i = 0, then 50, 30, 10 at i = 1.
		for (int i = 0; i < this.allList.Count-1; i++) 
		{
			Achievements.Achievement a = (Achievements.Achievement)this.allList[i];
			
			for (int j = i + 1; j < this.allList.Count; j++) 
			{
				Achievements.Achievement b = (Achievements.Achievement)this.allList[j];
				
				if (a.progress < b.progress) {
					
					Achievements.Achievement temp = b;
					
					b = a;
					
					a = temp;
					
					this.allList[i] = a;
					this.allList[j] = b;
				}
			}
		}
		
		
		foreach (Achievements.Achievement item in this.allList)
		{
			if (item.claimed == 1)
			{
				this.claimedList.Add(item);
			}
		}
	}
	
	public void Display()
	{
		foreach (Achievements.Achievement a in this.allList)
		{
			if (a.claimed != 1)
			{
				MakeItem(a);
			}
		}
		
		foreach (Achievements.Achievement item in this.claimedList)
		{
			MakeItem(item);
		}
	}
	
	public void MakeItem(Achievements.Achievement achievement)
	{
		float aspect = (float)Screen.width/(float)Screen.height;

		// Each row lowers anchorMin.y by this amount to make room; at a 1920 by 1080 screen the
		// aspect is about 1.778, giving about 0.2375.
		this.heightAdd = 0.0727f*aspect+0.108270f;
		Vector2 newAnchor = new Vector2(this.rect.anchorMin.x, this.rect.anchorMin.y - this.heightAdd);
		this.rect.anchorMin = newAnchor;
		
		GameObject go = IndividualAchievement.MakeAchievement(achievement, this);
		
		go.transform.parent = scrollContent.transform;
		
		// Setting transform.parent keeps the world scale, so the local scale is reset to 1 after
		// reparenting.
		go.transform.localScale = new Vector3(1, 1, 1);
		
		this.allUIAchievements.Add(go.GetComponent<IndividualAchievement>());
	}
	
	public void Back()
	{
		AdsManagerRG.Instance.AdmobHideBanner();
		//update notifications count for main window
		GUIManager.Instance.UpdateQuestsCount();
		GUIManager.Instance.mainGui.SetActive(true);
		
		this.gameObject.SetActive(false);
	}

	public void Claim(int _medals)
	{
		this.medals.text = "" + GameStatisticsManager.Instance.totalMedals;
		if (AdRewardPopup.Instance)
		{
			AdRewardPopup.Instance.ShowAchievementReward(GameState.AdRewardType.IAP_medals, _medals);
		}

		// The name string must match UpdateMedals; the label is read again after one second to
		// pick up a changed total.
		Invoke("UpdateMedals", 1);
	}
	
	// Updates UI
	void UpdateMedals()
	{
		this.medals.text = "" + GameStatisticsManager.Instance.totalMedals;
	}
}
