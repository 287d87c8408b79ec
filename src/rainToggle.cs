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
        ChattDetector chattMaxx= FindObjectOfType<ChattDetector>();
        chattMaxx.doDetect = show;
        foreach(GameObject gg in  rainFX)
        {
            gg.SetActive(show);
        }
    }
}
