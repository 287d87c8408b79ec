/*
 * Forwards to IntroManager: it advances the sequence after delay seconds, or ends the scene at
 * once.
 */
using UnityEngine;

public class IntroTransition : MonoBehaviour
{
	public IntroManager introManager;
	public float delay;
	public void TransitionToNext()
	{
		Invoke("StartNextAnimation",delay);
	}

	void StartNextAnimation()
	{
		introManager.AnimateNextObject();
	}

	public void EndScene()
	{
		introManager.StartGame();
	}
}
