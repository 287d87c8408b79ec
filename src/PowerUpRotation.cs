/*
 * Spins the object about its local z axis at rotationSpeed degrees per second, one way or the
 * other by reverse; both setters change the spin at runtime.
 */
using UnityEngine;

public class PowerUpRotation : MonoBehaviour {
	public bool reverse = false;
	public float rotationSpeed = 99;

	void Update () {
		if (reverse)
		{
			transform.Rotate(new Vector3 (0, 0, -1) * Time.deltaTime * rotationSpeed );
		}
		else
		{
			transform.Rotate(new Vector3 (0, 0, 1) * Time.deltaTime * rotationSpeed );
		}
	}

	public void SetRotationSpeed(float speed)
	{
		rotationSpeed = speed;
	}
	public void SetReverse(bool reverse)
	{
		this.reverse = reverse;
	}
	
}
