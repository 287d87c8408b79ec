/*
 * Drives a wheeled vehicle along a list of waypoints using WheelCollider torque and steering. On
 * each physics step, FixedUpdate steers toward the current target and probes ahead with three
 * front raycasts. If something is within 2 m it switches to reversing. It returns to driving
 * forward once the path ahead is clear and the start delay has passed, or at once when a rear ray
 * hits. Reaching a waypoint applies the brakes and advances the index, then loops back or stops
 * depending on CarBehaviour. The stop flag overrides everything with constant braking.
 */
using UnityEngine;
using System.Collections;

public class CarAI : MonoBehaviour
{




	public CarType _carType;
	public CarBehaviour _carBehaviour;
	public bool doesMakeStops;
	public CarSpawner carSpawner;
	public Transform[] WheelMeshes;
	public Transform[] waypoints;
	/// <summary>
	/// Indices 0 and 1 are the steered pair and are also the driven wheels for FWD. Indices 2 and 3
	/// are the driven wheels for BWD.
	/// </summary>
	public WheelCollider[] WheelColliders;
	public int wayPointIndex;
	public Transform target;
	public Rigidbody rb;
	public LayerMask DetectLayer;
	/// <summary>
	/// Holds the squared velocity magnitude, so MaxSpeed 100 corresponds to 10 m/s and the speed
	/// &lt; 2 checks to about 1.41 m/s.
	/// </summary>
	public float speed;
	public float acceleration = 5.0f;
	public float deceleration = 10.0f;
	public float brakeTorque = 100000.0f;
	public float startDelay;
	public float maxTorque = 50f;
	public float MaxSpeed = 100.0f;
	public float maxSteer = 20.0f;
	public bool goForward = true;
	/// <summary>
	/// Set true by StartDelay after startDelay seconds. It only controls the return from reversing,
	/// not the initial forward drive.
	/// </summary>
	public bool canGoForward;
	public bool hasGunner = true;
	public bool _applyBrake = false;
	public bool stop;
	public Transform[] frontSensors;
	public Transform[] rearSensors;
	RaycastHit hit1;
	RaycastHit hit2;
	RaycastHit hit3;
	RaycastHit B_hit1;
	RaycastHit B_hit2;
	RaycastHit B_hit3;
	public Vector3 centerOfMass;
	public GameObject gunner;
	public GameObject gunnerGun;
	public GameObject gunnerTripod;
	public GameObject Player;
	public GameObject PlayerUpper;
	public bool hasPlayer = false;
	public Transform gunnerPosition;

	public enum CarType
	{
		AWD,
		BWD,
		FWD
	}
    


	public enum CarBehaviour
	{
		Loop,
		PingPong,
		OneWay
	}






	// Use this for initialization
	void Start ()
	{
		// wayPointIndex can be preset so the car starts partway along its route, and it must be a
		// valid index into waypoints.
		target = waypoints [wayPointIndex];
		rb.centerOfMass = centerOfMass;
		if (hasGunner) {
			makeChild (gunner);
		}
		StartCoroutine (StartDelay (startDelay));


	}

	void makeChild (GameObject _gunner)
	{
		// Moves the gunner to gunnerPosition once; no parent is assigned here.
		if (gunner != null) {
			_gunner.transform.position = gunnerPosition.position;

		}
	}

	IEnumerator StartDelay (float _startDelay)
	{
		yield return new WaitForSeconds (_startDelay);
		canGoForward = true;
	}

	void ApplyBrake ()
	{
		foreach (WheelCollider WheelCollider in WheelColliders) {
			WheelCollider.brakeTorque = brakeTorque;
		}
        // The brakes stay applied on every step this runs, and the brake request clears only once
        // the squared speed falls below 2.
        if (speed < 2)
        {
            _applyBrake = false;
        }
        
    }

	void GetSteer (bool forward)
	{
		// The target is flattened to the car's own height before conversion to local space, so
		// height differences do not affect steering.
		Vector3 localTarget = transform.InverseTransformPoint (new Vector3 (target.position.x, transform.position.y, target.position.z));
		// localTarget.x divided by magnitude is the sine of the heading error. A target at local
		// (3, 0, 4) gives 20 * 3/5 = 12 degrees.
		float targetsteerangle = maxSteer * (localTarget.x / localTarget.magnitude);
		if (forward) {
			WheelColliders [0].steerAngle = targetsteerangle;
			WheelColliders [1].steerAngle = targetsteerangle;
		} else {
			WheelColliders [0].steerAngle = -targetsteerangle;
			WheelColliders [1].steerAngle = -targetsteerangle;
		}
	}

	void MoveCar ()
	{
		// Above MaxSpeed, all drive torque is removed and a deceleration brake is applied instead.
		if (speed < MaxSpeed) {
			if (_carType == CarType.AWD) {
				foreach (WheelCollider WheelCollider in WheelColliders) {
					WheelCollider.motorTorque = maxTorque * acceleration;
					WheelCollider.brakeTorque = 0;
				}
			} else if (_carType == CarType.BWD) {
				WheelColliders [2].motorTorque = maxTorque * acceleration;
				WheelColliders [3].motorTorque = maxTorque * acceleration;

				foreach (WheelCollider WheelCollider in WheelColliders) {
					WheelCollider.brakeTorque = 0;
				}
			} else if (_carType == CarType.FWD) {
				WheelColliders [0].motorTorque = maxTorque * acceleration;
				WheelColliders [1].motorTorque = maxTorque * acceleration;


				foreach (WheelCollider WheelCollider in WheelColliders) {
					WheelCollider.brakeTorque = 0;
				}
			}
		} else {
			foreach (WheelCollider WheelCollider in WheelColliders) {
				WheelCollider.motorTorque = 0.0f;
				WheelCollider.brakeTorque = deceleration;
			}
		}
	}

	void FixedUpdate ()
	{

		speed = rb.velocity.sqrMagnitude;
		if (stop) {
			ApplyBrake ();
			return;
		}

		if (_applyBrake) {
			ApplyBrake ();
		}
        

		if (goForward) {
			GetSteer (true);
			// If any of the three front rays hits DetectLayer within 2 m, the car switches into
			// reverse and requests braking.
			if (Physics.Raycast (frontSensors [0].position, frontSensors [0].transform.forward, out hit1, 2.0f, DetectLayer) || Physics.Raycast (frontSensors [1].position, frontSensors [1].transform.forward, out hit2, 2.0f, DetectLayer) || Physics.Raycast (frontSensors [2].position, frontSensors [2].transform.forward, out hit3, 2.0f, DetectLayer)) {

				goForward = false;

				Debug.DrawLine (frontSensors [0].position, hit1.point, Color.red);
				Debug.DrawLine (frontSensors [1].position, hit2.point, Color.red);
				Debug.DrawLine (frontSensors [2].position, hit3.point, Color.red);
				_applyBrake = true;

			} else {
				_applyBrake = false;
				foreach (WheelCollider WheelCollider in WheelColliders) {
					WheelCollider.brakeTorque = 0.0f;
				}
				goForward = true;
			}

			float distance = Vector3.Distance (transform.position, target.position);
			// Within 2 m the waypoint counts as reached. A stop happens only if doesMakeStops is
			// true and that waypoint's WaypointScript asks for a stop.
			if (distance <= 2.0f) {
				_applyBrake = true;
				if (doesMakeStops) {
					if (waypoints [wayPointIndex].GetComponent<WaypointScript> ().doesMakeStop) {
						stop = true;
					}
				}
				// Advances to the next waypoint. At the last waypoint, Loop wraps to index 0,
				// PingPong reverses the route and heads back, and OneWay stops the car.
				if (wayPointIndex < waypoints.Length - 1) {
					wayPointIndex++;
					target = waypoints [wayPointIndex];
				} else {
					if (_carBehaviour == CarBehaviour.Loop) {
						wayPointIndex = 0;
						target = waypoints [wayPointIndex];
					} else if (_carBehaviour == CarBehaviour.PingPong) {
						System.Array.Reverse (waypoints);
						wayPointIndex = Mathf.Min (1, waypoints.Length - 1);
						target = waypoints [wayPointIndex];
					} else if (_carBehaviour == CarBehaviour.OneWay) {
						stop = true;
					}
				}

			}
			MoveCar ();
		} else if (!goForward) {
			GetSteer (false);
			// While reversing, the front rays reach 5 m, so the car keeps backing away until it
			// has more clearance than the 2 m that started the reversal.
			if (Physics.Raycast (frontSensors [0].position, frontSensors [0].transform.forward, out hit1, 5.0f, DetectLayer) || Physics.Raycast (frontSensors [1].position, frontSensors [1].transform.forward, out hit2, 5, DetectLayer) || Physics.Raycast (frontSensors [2].position, frontSensors [2].transform.forward, out hit3, 5, DetectLayer)) {
				_applyBrake = false;
				Debug.DrawLine (frontSensors [0].position, hit1.point, Color.red);
				Debug.DrawLine (frontSensors [1].position, hit2.point, Color.red);
				Debug.DrawLine (frontSensors [2].position, hit3.point, Color.red);
				if (_carType == CarType.AWD) {
					foreach (WheelCollider WheelCollider in WheelColliders) {
						if (speed < 2) {
							WheelCollider.brakeTorque = 0;
						}

						// Reverse torque is a fifth of forward torque: with defaults, 50 / 5 * -5
						// = -50.
						WheelCollider.motorTorque = maxTorque / 5.0f * -acceleration;

					}
				} else if (_carType == CarType.BWD) {
					WheelColliders [2].motorTorque = maxTorque / 5.0f * -acceleration;
					WheelColliders [3].motorTorque = maxTorque / 5.0f * -acceleration;

					foreach (WheelCollider WheelCollider in WheelColliders) {
						WheelCollider.brakeTorque = 0;
					}
				} else if (_carType == CarType.FWD) {
					WheelColliders [0].motorTorque = maxTorque / 5.0f * -acceleration;
					WheelColliders [1].motorTorque = maxTorque / 5.0f * -acceleration;

					foreach (WheelCollider WheelCollider in WheelColliders) {
						WheelCollider.brakeTorque = 0;

					}
				}
			} else {
				// The way ahead is clear, so the car resumes forward only if the start delay has
				// elapsed; otherwise it stays in reverse mode.
				goForward = canGoForward;
			}

			// Anything within 1 m behind forces forward mode and releases the brakes, even before
			// the start delay has ended.
			if (Physics.Raycast (rearSensors [0].position, rearSensors [0].transform.forward, out B_hit1, 1.0f, DetectLayer) || Physics.Raycast (rearSensors [1].position, rearSensors [1].transform.forward, out B_hit2, 1.0f, DetectLayer) || Physics.Raycast (rearSensors [2].position, rearSensors [2].transform.forward, out B_hit3, 1.0f, DetectLayer)) {
				Debug.DrawLine (rearSensors [0].position, B_hit1.point, Color.green);
				Debug.DrawLine (rearSensors [1].position, B_hit2.point, Color.green);
				Debug.DrawLine (rearSensors [2].position, B_hit3.point, Color.green);
				_applyBrake = false;
				foreach (WheelCollider WheelCollider in WheelColliders) {
					WheelCollider.brakeTorque = 0.0f;
				}
				goForward = true;
			}
		}


	}



}
