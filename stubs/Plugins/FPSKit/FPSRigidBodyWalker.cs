// Stand-in for the shooter kit's walker on the player's body. PlayerMovement moves the player and tells the walker so
// (moving, inputY, sprintActive); ladders and ledges set climbing. The walker climbs while inputY asks, jumps on
// InputControl's jump (after landStartTime) and comes back down to where it left the ground, and crouches while
// crouch is held.
using UnityEngine;

public class FPSRigidBodyWalker : MonoBehaviour
{
	public bool moving;
	public float inputY;
	public bool sprintActive;
	public bool climbing;
	public bool noClimbingSfx;
	public bool grounded = true;
	public bool jumpBtn;
	public bool crouchState;
	public float landStartTime;
	public float climbSpeed = 2f;
	public float jumpSpeed = 5f;
	float verticalSpeed;
	float groundY;

	void Start()
	{
		groundY = transform.position.y;
	}

	void Update()
	{
		InputControl input = GetComponent<InputControl>();
		Vector3 position = transform.position;
		if (climbing)
		{
			position.y += inputY * climbSpeed * Time.deltaTime;
			groundY = position.y;
			verticalSpeed = 0f;
		}
		else
		{
			if (input)
				crouchState = input.crouchHold;
			if (input && input.jumpPress && grounded && Time.time >= landStartTime)
			{
				jumpBtn = true;
				grounded = false;
				verticalSpeed = jumpSpeed;
			}
			if (!grounded)
			{
				verticalSpeed += Physics.gravity.y * Time.deltaTime;
				position.y = Mathf.Max(groundY, position.y + verticalSpeed * Time.deltaTime);
				grounded = position.y <= groundY;
				jumpBtn = !grounded;
			}
		}
		transform.position = position;
	}
}
