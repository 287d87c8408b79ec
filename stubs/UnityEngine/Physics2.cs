// Stand-in for the engine's vehicle physics: a WheelCollider keeps the torques and steering it is given and reports
// its pose (its own position, turned by the steer angle). Once a wheel is given torque, the wheels drive their body
// each frame: their motor torque over their radius pushes it along its facing, their brake torque holds it back, the
// steered wheels turn it (by the steer angle for each 2 m driven) and it moves by its velocity.
using System.Collections.Generic;
using UnityEngine.Host;

namespace UnityEngine
{
	public partial class WheelCollider : Collider
	{
		static readonly HashSet<Rigidbody> driven = new HashSet<Rigidbody>();
		float torque;

		public float brakeTorque;
		public float steerAngle;
		public float radius = 0.5f;

		public float motorTorque
		{
			get { return torque; }
			set
			{
				torque = value;
				Rigidbody body = attachedRigidbody;
				driven.RemoveWhere(b => b.destroyed);
				if (body != null && driven.Add(body))
					Loop.After(body, 0f, () => Drive(body));
			}
		}

		static void Drive(Rigidbody body)
		{
			Loop.After(body, 0f, () => Drive(body));
			if (body.isKinematic || !body.gameObject.activeInHierarchy)
				return;
			float dt = Time.deltaTime, push = 0f, brake = 0f, steer = 0f;
			foreach (WheelCollider w in body.GetComponentsInChildren<WheelCollider>())
			{
				push += w.torque / w.radius;
				brake += w.brakeTorque / w.radius;
				steer = Mathf.Abs(w.steerAngle) > Mathf.Abs(steer) ? w.steerAngle : steer;
			}
			Transform t = body.transform;
			float speed = Vector3.Dot(body.velocity, t.forward) + push / body.mass * dt;
			float stopping = brake / body.mass * dt;
			speed = Mathf.Abs(speed) <= stopping ? 0f : speed - Mathf.Sign(speed) * stopping;
			t.Rotate(0f, steer * speed * dt / 2f, 0f);
			body.velocity = t.forward * speed;
			t.position += body.velocity * dt;
		}

		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			pos = transform.position;
			quat = transform.rotation * Quaternion.Euler(0f, steerAngle, 0f);
		}
	}
}
