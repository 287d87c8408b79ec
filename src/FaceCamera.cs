/*
 * Billboards a world-space canvas: each frame it matches the object's forward and up to the
 * camera's, and it reacquires Camera.main as the canvas worldCamera whenever the reference is
 * lost.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour {
    public Camera m_Camera;

    void Start()
    {
        m_Camera = Camera.main;
        GetComponent<Canvas>().worldCamera = m_Camera;
    }
    void Update()
    {
        if (m_Camera == null)
        {
            m_Camera = Camera.main;
            GetComponent<Canvas>().worldCamera = m_Camera;
        }
        else
        {
            transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward,m_Camera.transform.rotation * Vector3.up);
        }
    }
}
