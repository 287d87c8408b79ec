/*
 * Each frame, moves and rotates this visual wheel to the world pose that the target WheelCollider
 * reports, so the mesh follows the physics wheel.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour 
{
	public WheelCollider targetWheel;
	private Vector3 wheelPosition = new Vector3 ();
	private Quaternion wheelRotation = new Quaternion();

	void Update()
	{
		targetWheel.GetWorldPose (out wheelPosition, out wheelRotation);
		transform.position = wheelPosition;
		transform.rotation = wheelRotation;
	}
}
