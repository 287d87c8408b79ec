/*
 * Forwards every OnGUI pass to the Reporter component found on this object in Awake.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{
    private Reporter reporter;

    void Awake()
    {
        reporter = this.gameObject.GetComponent<Reporter>();
    }

    void OnGUI(){
        reporter.OnGUIDraw();
    }
}
