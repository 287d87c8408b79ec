/*
 * Builds and refreshes one row in the achievements list. MakeAchievement instantiates the
 * SingleAchievement prefab from Resources, links it to its data and parent UI, and calls SetUp,
 * which shows progress, a claim button or a completed mark depending on the completed and claimed
 * flags. Claiming updates the data, credits the reward through the parent and redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndividualAchievement : MonoBehaviour {
	public Text rewardValue;
	public Text description;
	public Text progressText;
	public GameObject tickMark;
	public GameObject completedButton;
	public GameObject claimButton;
	public GameObject bgProgress;
	public GameObject progress;
	
	public Achievements.Achievement achievement;

	public AchievementsUI parent;
	public static GameObject MakeAchievement(Achievements.Achievement _achievement, AchievementsUI _parent){
		GameObject temp = Instantiate(Resources.Load("SingleAchievement")) as GameObject;
		IndividualAchievement tempAchievement = temp.GetComponent<IndividualAchievement>();
		tempAchievement.achievement = _achievement;
		tempAchievement.parent = _parent;
		tempAchievement.SetUp();
        return temp;
	}
	public void SetUp(){
		// Rewards below 10 are zero-padded, so 5 shows as + 05.
		if(achievement.reward<10){
			rewardValue.text = "+ 0" + achievement.reward;
		}
		else{
			rewardValue.text = "+ " + achievement.reward;
		}
		achievement.UpdateText();
		description.text = "" + achievement.text;
		progress.GetComponent<Image>().fillAmount = achievement.progress;
		// progress is a fraction that is truncated, so 0.456 shows as 45 %.
		progressText.text = ""+(int)(achievement.progress*100)+" %";
		// An incomplete achievement shows its progress, a completed but unclaimed one shows the
		// claim button, and every other flag combination shows the completed mark.
		if(achievement.completed==0 && achievement.claimed==0){
			tickMark.SetActive(false);
			claimButton.SetActive(false);
			completedButton.SetActive(false);
			rewardValue.gameObject.SetActive(true);
			bgProgress.SetActive(true);
			progress.SetActive(true);
			progressText.gameObject.SetActive(true);
		}
		else if(achievement.completed==1 && achievement.claimed==0){
			bgProgress.SetActive(false);
			progress.SetActive(false);
			progressText.gameObject.SetActive(false);
			tickMark.SetActive(false);
			completedButton.SetActive(false);
			claimButton.SetActive(true);
			rewardValue.gameObject.SetActive(true);
		}
		else{
			bgProgress.SetActive(false);
			progress.SetActive(false);
			claimButton.SetActive(false);
			rewardValue.gameObject.SetActive(false);
			progressText.gameObject.SetActive(false);
			completedButton.SetActive(true);
			tickMark.SetActive(true);
		}
	}
	public void ClaimReward(){
		achievement.Claim();
		parent.Claim (achievement.reward);
		// Redraws the row after claiming so that the claimed state replaces the claim button.
		SetUp();
	}
}
