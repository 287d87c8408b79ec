/*
 * Runs the training mission in the Tutorial scene. The targets come in waves: each wave's TargetAI
 * targets are raised together, each hit target adds to its wave's killed count, and once all of a
 * wave are down the next wave is raised (index is the current wave). When the last wave is down the
 * training is saved as done (TrainingDone) and the game goes back to the menu 2 s later.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	[System.Serializable]
	public class TutorialWave
	{
		public TargetAI[] targets;
		public int killed;
	}

	public int index = 0;
	public TutorialWave[] tutorialWave = new TutorialWave[0];
	bool trainingDone;

	void Awake()
	{
		// A scene that lists no waves gives them as child objects, each holding the targets of one wave.
		if (tutorialWave.Length == 0)
		{
			tutorialWave = new TutorialWave[transform.childCount];
			for (int i = 0; i < tutorialWave.Length; i++)
			{
				tutorialWave[i] = new TutorialWave();
				tutorialWave[i].targets = transform.GetChild(i).GetComponentsInChildren<TargetAI>(true);
			}
		}
	}

	void Start()
	{
		if (tutorialWave.Length > 0)
		{
			SpawnWave();
		}
	}

	void SpawnWave()
	{
		foreach (TargetAI target in tutorialWave[index].targets)
		{
			target.gameObject.SetActive(true);
			target.Spawn();
		}
	}

	void Update()
	{
		if (trainingDone || tutorialWave.Length == 0 || tutorialWave[index].killed < tutorialWave[index].targets.Length)
		{
			return;
		}
		if (index < tutorialWave.Length - 1)
		{
			index++;
			SpawnWave();
		}
		else
		{
			trainingDone = true;
			PlayerPrefs.SetInt("TrainingDone", 1);
			PlayerPrefs.Save();
			Invoke("BackToMenu", 2.0f);
		}
	}

	void BackToMenu()
	{
		GUIManagerInGame.Instance.Menu();
	}
}
