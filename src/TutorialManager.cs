/*
 * Runs the training mission in the Tutorial scene. The targets come in waves: each wave's TargetAI
 * targets are raised together, each hit target adds to its wave's killed count, and once all of a
 * wave are down the next wave is raised (index is the current wave). The training itself ends as a
 * mission does, once its soldiers are down (GUIManagerInGame saves it as done).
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
		if (index < tutorialWave.Length - 1 && tutorialWave[index].killed >= tutorialWave[index].targets.Length)
		{
			index++;
			SpawnWave();
		}
	}
}
