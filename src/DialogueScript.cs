/*
 * Lets a dialogue object hide itself by deactivating its GameObject through HideMe.
 */
using UnityEngine;

public class DialogueScript : MonoBehaviour
{
    public DialogueScript()
    {
    }

    void OnEnable()
    {
    }

    public void HideMe()
    {
        gameObject.SetActive(false);
    }
}
