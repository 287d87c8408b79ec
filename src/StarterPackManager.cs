/*
 * Holds the menu's starter pack offer dialog, which GUIManager's back key closes before anything
 * else and which keeps the quit dialog from opening while it is shown.
 */
using UnityEngine;

public class StarterPackManager : MonoBehaviour
{
	public GameObject starterDialogue;
}
