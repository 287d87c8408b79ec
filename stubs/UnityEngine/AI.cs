// Stand-in for the engine's navigation: there is no mesh; every path is the straight line to its end, and an
// enabled NavMeshAgent walks it each frame at its speed, facing where it goes, until within its stopping distance.
using System.Collections.Generic;
using UnityEngine.Host;

namespace UnityEngine.AI
{
	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	public sealed partial class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
	}

	public sealed partial class NavMeshAgent : Behaviour
	{
		// Agents with a frame step pending (kept outside the agent, so that a copy made by Instantiate starts idle).
		static readonly HashSet<NavMeshAgent> walking = new HashSet<NavMeshAgent>();

		Vector3 target;
		bool stopped;

		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public bool updateRotation = true;
		public bool hasPath { get; private set; }
		public NavMeshPathStatus pathStatus { get { return hasPath ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid; } }

		public Vector3 destination
		{
			get { return hasPath ? target : transform.position; }
			set { SetDestination(value); }
		}

		public bool isStopped
		{
			get { return stopped; }
			set { stopped = value; }
		}

		bool Placed(string member)
		{
			if (isActiveAndEnabled)
				return true;
			Debug.LogError("\"" + member + "\" can only be called on an active agent that has been placed on a NavMesh.");
			return false;
		}

		public bool SetDestination(Vector3 target)
		{
			if (!Placed("SetDestination"))
				return false;
			this.target = target;
			hasPath = true;
			walking.RemoveWhere(a => a.destroyed);
			if (walking.Add(this))
				Loop.After(this, 0f, Step);
			return true;
		}

		public bool SetPath(NavMeshPath path)
		{
			if (path.status == NavMeshPathStatus.PathInvalid || path.corners.Length == 0)
				return false;
			return SetDestination(path.corners[path.corners.Length - 1]);
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			if (!Placed("CalculatePath"))
				return false;
			path.corners = new[] { transform.position, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}

		public void ResetPath()
		{
			hasPath = false;
		}

		// One frame of walking; the step goes on each frame while the agent has a path and is enabled.
		void Step()
		{
			if (!hasPath || !isActiveAndEnabled)
			{
				walking.Remove(this);
				ResetPath();
				return;
			}
			Loop.After(this, 0f, Step);
			Vector3 to = target - transform.position;
			float move = stopped ? 0f : Mathf.Min(speed * Time.deltaTime, to.magnitude - stoppingDistance);
			if (move <= 0f)
				return;
			transform.position += to.normalized * move;
			Vector3 flat = new Vector3(to.x, 0f, to.z);
			if (updateRotation && flat.sqrMagnitude > 0f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * Time.deltaTime);
		}
	}
}
