// Stand-in for the engine's vehicle physics: a WheelCollider keeps the torques and steering it is given and reports
// its pose (its own position, turned by the steer angle); nothing drives the body.
namespace UnityEngine
{
	public partial class WheelCollider : Collider
	{
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;

		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			pos = transform.position;
			quat = transform.rotation * Quaternion.Euler(0f, steerAngle, 0f);
		}
	}
}
