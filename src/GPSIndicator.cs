/*
 * Rotates an on-screen arrow so it guides the player toward a chosen target. A static instance set
 * in Awake lets other code call EnableGPSIndicator and DisableGPSIndicator. Start hides the arrow
 * and caches the player from GameController. While active, Update writes the negated signed
 * horizontal angle from the player's forward to the target into the z rotation.
 */
using UnityEngine;

public class GPSIndicator : MonoBehaviour {


    private static GPSIndicator instance;
    public GameObject arrow;
    public Transform player;
    public Transform target;
    public bool isActive;

    public static GPSIndicator Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // The most recent Awake wins if several instances exist.
        instance = this;
    }

    // Use this for initialization
    void Start () {
        DisableGPSIndicator();
        player = GameController.Instance.player1.transform;
    }
	
	// Update is called once per frame
	void Update () {
        // Losing either transform hides the arrow, so the rotation block below is skipped that
        // frame.
        if (target == null  || player == null)
        {
            DisableGPSIndicator();
        }
	    if (isActive)
        {
            // Determine which direction to rotate towards
            Vector3 targetDir = target.position - player.position;

            float angle = Vector3.Angle(player.forward, targetDir);

            Vector3 cross = Vector3.Cross(player.forward, targetDir);
            // The y of the cross product gives the side. A target directly to the player's right
            // gives a positive y and an angle of 90, which is written as z = -90.
            if (cross.y < 0)
                angle = -angle;
            angle = -angle;
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, angle);
        }
	}

    public void EnableGPSIndicator(Transform targetTransform)
    {
        // player is cached in Start, so a call made before Start runs only logs an error.
        if (targetTransform && player)
        {
            target = targetTransform;
            arrow.SetActive(true);
            isActive = true;
        }
        else
        {
            Debug.LogError("Missing Object Reference");
        }
       
    }
    public void DisableGPSIndicator()
    {
        arrow.SetActive(false);
        isActive = false;
    }
}
