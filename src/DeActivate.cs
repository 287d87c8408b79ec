/*
 * Deactivates its GameObject a set number of seconds after each enable, and cancels the pending
 * call when the object is disabled.
 */
using UnityEngine;

public class DeActivate : MonoBehaviour
{

    public float time = 7f;

    private void OnEnable()
    {
        Invoke("Deactivate",time);
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Cancelling here means every re-enable starts a fresh full delay.
        CancelInvoke();
    }
}
