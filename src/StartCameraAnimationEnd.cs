/*
 * Runs when the mission-intro camera's animator state exits and starts gameplay for the current
 * mission. Each branch creates the level fade prefab, tags it "fadein" and fades in from black
 * over 1 s, then calls GameController.BeginMission(1.0f). Most branches also stop and disable the
 * Animator, and some show objective alerts, enable a checkpoint or start music. Missions that are
 * not listed get no action here.
 */
using UnityEngine;

public class StartCameraAnimationEnd : StateMachineBehaviour
{
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// This branch calls BeginMission before creating the fade and leaves the Animator running,
		// unlike the other branches.
		if(GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Gunners)
		{	
			GameController.Instance.BeginMission(1.0f);
			GameObject levelLoadFade = GameObject.Instantiate(GameController.Instance.levelLoadFadeObject);
			// The tag must be defined in the project's tag list, or assigning it throws at run
			// time.
			levelLoadFade.tag = "fadein";
			levelLoadFade.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 1.0f, false);
		}
		else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_First)
		{
			// The null check keeps scenes without a "Checkpoint" object from throwing, and only
			// the first object with that tag is enabled.
			if(GameObject.FindWithTag("Checkpoint"))
				GameObject.FindWithTag("Checkpoint").GetComponent<Checkpoint>().Enable();
			
			GameObject levelLoadFade = GameObject.Instantiate(GameController.Instance.levelLoadFadeObject);
			levelLoadFade.tag = "fadein";
			levelLoadFade.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 1.0f, false);
			
			// Here the fade is created first and BeginMission runs after it.
			GameController.Instance.BeginMission(1.0f);
			
			LevelSoundManager.Instance.PlayBackGroundMusic();
			// Reads the objective field of entry 0, so missionObjectives must have at least one
			// entry.
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].objective, 1.0f);
			
			// This branch is the only one that also deactivates the camera's whole GameObject
			// after stopping and disabling its Animator.
			animator.Stop();
			animator.enabled = false;
			
			animator.gameObject.SetActive(false);
			
		}
		else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_TunnelBombs)
		{
			GameObject levelLoadFade = GameObject.Instantiate(GameController.Instance.levelLoadFadeObject);
			levelLoadFade.tag = "fadein";
			levelLoadFade.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 1.0f, false);
			// This branch shows the in-map objective text instead of the plain objective field.
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 2.0f);
			animator.Stop();
			animator.enabled = false;
			
			GameController.Instance.BeginMission(1.0f);
		}
		else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleDay_Hostages)
		{
			GameObject levelLoadFade = GameObject.Instantiate(GameController.Instance.levelLoadFadeObject);
			levelLoadFade.tag = "fadein";
			levelLoadFade.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 1.0f, false);
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[0].inMapObjective.text, 2.0f);
			// This branch reads index 1 as well, so it needs at least two objectives.
			ObjectivesManager.Instance.ShowNotificiationAlert(ObjectivesManager.Instance.missionObjectives[1].inMapObjective.text, 9.0f);
			
			animator.Stop();
			animator.enabled = false;
			
			GameController.Instance.BeginMission(1.0f);
		}
		else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_Boss)
		{
			// This branch and the remaining ones are the same: fade, stop and disable the
			// Animator, then begin the mission, with no alerts.
			GameObject levelLoadFade = GameObject.Instantiate(GameController.Instance.levelLoadFadeObject);
			levelLoadFade.tag = "fadein";
			levelLoadFade.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 1.0f, false);
			
			animator.Stop();
			animator.enabled = false;

			GameController.Instance.BeginMission(1.0f);
		}
		else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundNight_StealthHostage)
		{
			GameObject levelLoadFade = GameObject.Instantiate(GameController.Instance.levelLoadFadeObject);
			levelLoadFade.tag = "fadein";
			levelLoadFade.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 1.0f, false);
			
			animator.Stop();
			animator.enabled = false;
			
			GameController.Instance.BeginMission(1.0f);
		}
		else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortFirst)
		{
			GameObject levelLoadFade = GameObject.Instantiate(GameController.Instance.levelLoadFadeObject);
			levelLoadFade.tag = "fadein";
			levelLoadFade.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 1.0f, false);

			animator.Stop();
			animator.enabled = false;

			GameController.Instance.BeginMission(1.0f);
		}
		else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortSniper)
		{
			GameObject levelLoadFade = GameObject.Instantiate(GameController.Instance.levelLoadFadeObject);
			levelLoadFade.tag = "fadein";
			levelLoadFade.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 1.0f, false);

			animator.Stop();
			animator.enabled = false;

			GameController.Instance.BeginMission(1.0f);
		}

		else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemySnipers)
		{
			GameObject levelLoadFade = GameObject.Instantiate(GameController.Instance.levelLoadFadeObject);
			levelLoadFade.tag = "fadein";
			levelLoadFade.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 1.0f, false);

			animator.Stop();
			animator.enabled = false;

			GameController.Instance.BeginMission(1.0f);
		}
		else if(GameState.GetInstance.currentMission == GameState.AllMissions.k_SeaPortEnemyBazookas)
		{
			GameObject levelLoadFade = GameObject.Instantiate(GameController.Instance.levelLoadFadeObject);
			levelLoadFade.tag = "fadein";
			levelLoadFade.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 1.0f, false);

			animator.Stop();
			animator.enabled = false;

			GameController.Instance.BeginMission(1.0f);
		}

	}
	
	void SwitchCamAndFadeIn()
	{
	}
}
