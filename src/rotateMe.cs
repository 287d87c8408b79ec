/*
 * Spins the object about its y axis at 40 degrees per second. It starts 20 degrees back from its
 * placed rotation and returns to that rotation when disabled.
 */
using UnityEngine;

public class rotateMe : MonoBehaviour
{
	public float speed,count;
	Quaternion orignalRot;

	// Use this for initialization
			void Start ()
	{
		speed = 0;
		// Saved before the 20 degree offset so OnDisable restores the placed rotation, not the
		// offset one.
		orignalRot = transform.rotation;
		transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y - 20,
		                                    transform.localEulerAngles.z);
	}

			void OnDisable ()
	{
		transform.rotation = orignalRot;
		speed = 0;
	}
	// Update is called once per frame
			void Update ()
	{

		// Overwritten every frame, so an inspector value has no effect; at 60 fps the step is
		// 40/60 ≈ 0.67 degrees.
		speed = Time.deltaTime * 40;

		transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y + speed,
                                            transform.localEulerAngles.z);

	
	}
}
