/*
 * Each Toggle call flips rain on or off, setting every rainFX object and the first ChattDetector's
 * doDetect to match. Rain starts on, so the first call turns it off.
 */
using UnityEngine;

public class rainToggle : MonoBehaviour
{
    public GameObject[] rainFX;
    private bool show=true;
    public void Toggle()
    {
        show = !show;
        ChattDetector chattDetector= FindObjectOfType<ChattDetector>();
        chattDetector.doDetect = show;
        foreach(GameObject fx in  rainFX)
        {
            fx.SetActive(show);
        }
    }
}
