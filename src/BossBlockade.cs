/*
 * Shows a locked-area notice when something collides with this object, at most once every 5
 * seconds, using Invoke to re-enable the notice.
 */
using UnityEngine;

public class BossBlockade : MonoBehaviour
{
    bool notificationShown = false;

    void OnCollisionEnter(Collision col)
    {
        if (!notificationShown)
        {
            notificationShown = true;
            Invoke("ResetNotification", 5.0f);
            ObjectivesManager.Instance.ShowNotificiationAlert("Area locked. Clear the other location first.", 0.0f);
        }
    }

    void ResetNotification()
    {
        notificationShown = false;
    }
}
