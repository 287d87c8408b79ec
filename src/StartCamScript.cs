/*
 * Drives the pre-mission camera in one of two modes. Follow eases the rotation toward targetObj
 * each frame, and zoom-out widens the field of view to a target and then starts the mission. Each
 * Assign method picks one mode and clears the other flags. For two specific missions, Start also
 * sets the animator state.
 */
using UnityEngine;

public class StartCamScript : MonoBehaviour {

	public bool zoomin, zoomout, follow;

	public Transform targetObj;

	float currentFOV;
	float targetFOV;

	public float rotationSpeed = 2f;
	public float zoomSpeed = 3f;

	public Animator animator;

	// Use this for initialization
	void Start () {
		currentFOV = GetComponent<Camera> ().fieldOfView;

		if (GameState.GetInstance.currentMission == GameState.AllMissions.k_CompoundDay_Gunners) {
			StartAnim();
		}

        if (GameState.GetInstance.currentMission == GameState.AllMissions.k_JungleNight_First) {

            Invoke("StartAnim", 0f);       
        }
        
	}

	// Update is called once per frame
	void Update () {

		if (follow) {
            
			Vector3 targetDir = targetObj.position - transform.position;           
			Quaternion finalRotation = Quaternion.LookRotation (targetDir);
			// Slerp by deltaTime × rotationSpeed closes only part of the remaining angle each
			// frame, e.g. 0.016 × 2 ≈ 3% at 60 fps, so the camera eases in rather than snapping.
			transform.rotation = Quaternion.Slerp (transform.rotation, finalRotation, Time.deltaTime * rotationSpeed);
		}else {

            if (zoomin)
            {

            }
            else if (zoomout)
            {

                if (GetComponent<Camera>().fieldOfView < targetFOV)
                {

                    GetComponent<Camera>().fieldOfView += Time.deltaTime * zoomSpeed;
                }
                else
                {

                    // Runs once the field of view reaches or passes targetFOV; clearing zoomout
                    // there means BeginMission is called a single time.
                    ZoomOutComplete();

                }

            }

		}

	}

	public void AssignStartCameraTarget(Transform target){
		targetObj = target;
		follow = true;
        zoomin = false;
        zoomout = false;
	}


	public void AssignStartCamZoom(float fov){
		currentFOV = GetComponent<Camera> ().fieldOfView;
		targetFOV = fov;
		// If fov equals the current field of view, no flag changes, so the previous mode carries
		// on and nothing here starts the mission.
		if (targetFOV > currentFOV) {
			zoomout = true;
            zoomin = false;
            follow = false;
		} else if(targetFOV < currentFOV) {
			zoomin = true;
            zoomout = false;
            follow = false;
        }

	}

	void ZoomOutComplete(){
		zoomout = false;
		GameController.Instance.BeginMission (0f);

	}

    void StartAnim()
    {
        if (animator)
            animator.SetInteger("animState", 1);
    }
}
