/*
 * Refreshes a reflection probe on a timer and lets UI controls change its time slicing and refresh
 * mode. Start uses the probe on this object if none is assigned, then starts a coroutine that
 * renders the probe every refreshTime seconds. The slicing button steps a three-value enum of this
 * class and maps it to Unity's slicing mode, updating the button label to match.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ReflectionUpdate : MonoBehaviour
{
    public ReflectionProbe reflection;

    public bool drawReflection;
    public float refreshTime;

    public Text buttonText;

    public TimeSlicingMode _timeSlicingMode;
    [System.Serializable]
    public enum TimeSlicingMode
    {
        AllFaces = 1,
        IndivFaces,
        NoSlicing,
    }

    // Use this for initialization
    void Start()
    {
        if (!reflection)
        {
            reflection = GetComponent<ReflectionProbe>();
        }

        StartCoroutine(DrawReflection(refreshTime));
    }

    IEnumerator DrawReflection(float timeToRefresh)
    {
        // drawReflection is tested only between waits, so clearing it stops rendering after the
        // current wait. If it is false at Start, the coroutine ends at once and nothing restarts
        // it.
        while(drawReflection)
        {
            yield return new WaitForSeconds(timeToRefresh);
            reflection.RenderProbe();
        }
    }
    public void ChangeTimeSlicingButton()
    {
        // Steps 1 to 2 to 3, then wraps: NoSlicing (3) becomes AllFaces. An unset field holds 0,
        // which steps to AllFaces.
        if ((int)_timeSlicingMode < 3)
        {
            _timeSlicingMode += 1;
        }
        else
        {
            _timeSlicingMode = ReflectionUpdate.TimeSlicingMode.AllFaces;
        }
        ChangeTimeSlicing();

    }

    void ChangeTimeSlicing()
    {
        if(_timeSlicingMode == ReflectionUpdate.TimeSlicingMode.AllFaces)
        {
            reflection.timeSlicingMode = UnityEngine.Rendering.ReflectionProbeTimeSlicingMode.AllFacesAtOnce;
            buttonText.text = "All Faces at once";

        }
        else if(_timeSlicingMode == ReflectionUpdate.TimeSlicingMode.IndivFaces)
        {
            reflection.timeSlicingMode = UnityEngine.Rendering.ReflectionProbeTimeSlicingMode.IndividualFaces;
            buttonText.text = "Individual Faces";

        }
        else if (_timeSlicingMode == ReflectionUpdate.TimeSlicingMode.NoSlicing)
        {
            reflection.timeSlicingMode = UnityEngine.Rendering.ReflectionProbeTimeSlicingMode.NoTimeSlicing;
            buttonText.text = "No Time Slicing";

        }
    }

    /// <summary>
    /// Indices 1, 2 and 3 choose every frame, on awake and via scripting. Any other index leaves
    /// the mode unchanged.
    /// </summary>
    public void ChangeRefreshMode(int index)
    {
        if(index == 1)
        {
            reflection.refreshMode = UnityEngine.Rendering.ReflectionProbeRefreshMode.EveryFrame;
        }else if(index == 2)
        {
            reflection.refreshMode = UnityEngine.Rendering.ReflectionProbeRefreshMode.OnAwake;
        }else if(index == 3)
        {
            reflection.refreshMode = UnityEngine.Rendering.ReflectionProbeRefreshMode.ViaScripting;
        }
    }
}
