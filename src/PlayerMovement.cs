/*
 * Moves the player object each frame from keyboard axes, falling back to the CnControls virtual
 * joystick when the keyboard gives no input. It also drives the sprint flags on
 * FPSRigidBodyWalker, InputControl and the current weapon behaviour. Update computes movement and
 * translates the transform, scaled by a speed boost. It calls On_JoystickMove while input is
 * non-zero, and calls On_JoystickMoveEnd on the frame input falls to zero, detected by comparing
 * with prevMov.
 */
using CnControls;
using UnityEngine;

public class PlayerMovement : MonoBehaviour {
    public FPSRigidBodyWalker FPSWalkerComponent;
    public InputControl inputcontrol;
    public FPSPlayer FPSPlayerComponent;
    public PlayerWeapons PlayerWeaponsComponent;
    public GameObject playerObj;
    public Vector3 movement,prevMov;
    /// <summary>
    /// Static, so every instance shares it. It is set false when sprinting starts and true when
    /// movement ends.
    /// </summary>
    public static bool joystickended = true;
    public float speedX = 5.0f;
    public float speedZ = 6.0f;
    /// <summary>
    /// Speed multiplier that grows while a boost key is held and returns to 1 otherwise.
    /// </summary>
    public float NOS = 1.0f;

    void Start()
    {
        // When nothing is assigned, components are looked up from the object tagged Player.
        // PlayerWeaponsComponent comes from FPSPlayer, so FPSPlayer must be on that object.
        if (playerObj==null)
        {
            playerObj = GameObject.FindGameObjectWithTag("Player");
        }
        FPSWalkerComponent = playerObj.GetComponent<FPSRigidBodyWalker>();
        inputcontrol = playerObj.GetComponent<InputControl>();
        FPSPlayerComponent = playerObj.GetComponent<FPSPlayer>();
        PlayerWeaponsComponent = FPSPlayerComponent.PlayerWeaponsComponent;
    }

    void Update (){
        // While movement is blocked, the two callbacks run back to back. The first sees zero
        // forward input and clears sprint; the second clears moving and inputY. Together they
        // leave the player idle on every such frame.
        if(GameController.Instance.disablePlayerMovement || !GameController.Instance.missionBegun || GUIManagerInGame.missionfailed)
        {
            movement = Vector3.zero;
            transform.Translate(movement.x * speedX * Time.deltaTime, 0, movement.z * speedZ * Time.deltaTime);
            On_JoystickMove();
            On_JoystickMoveEnd();
            return ;
        }

        movement = new Vector3(Input.GetAxis("Right"), 0, Input.GetAxis("Forward")); // Keyboard

        // Exact comparison, so any keyboard input on either axis suppresses the joystick entirely
        // for that frame.
        if (movement == Vector3.zero) {
            movement = new Vector3(CnInputManager.GetAxis ("Horizontal"), 0, CnInputManager.GetAxis ("Vertical"));
        }

        if (Input.GetKey (KeyCode.LeftShift) || Input.GetKey(KeyCode.LeftControl)) {
            if (NOS < 5) {
                // Rises by 0.1 per frame from 1.0 and reaches 5 after about 40 frames, so the ramp
                // speed depends on frame rate.
                NOS += 0.1f;
            }
        } else {
            NOS = 1.0f;
        }


        // Translate works in local space. With speedX 5, NOS 1, full right input and a 0.02 s
        // frame, the object moves 0.1 units sideways.
        transform.Translate(movement.x * speedX * Time.deltaTime * NOS, 0, movement.z * speedZ * Time.deltaTime * NOS);

        if (movement!=Vector3.zero)
        {
            On_JoystickMove();
        }
        else
        {
            PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.isSprinting = false;
            PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.ResetSprintShootVariables();
        }

        // Edge detection: this fires only on the first frame with zero input after a frame with
        // input.
        if(prevMov!=Vector3.zero && movement==Vector3.zero)
        {
            On_JoystickMoveEnd();
        }

        prevMov = movement;
    }

    private void On_JoystickMoveEnd()
    {
        FPSWalkerComponent.moving = false;
        FPSWalkerComponent.inputY = 0;
        PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.canShoot = true;
        PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.sprintState = true;
        FPSWalkerComponent.sprintActive = false;
        inputcontrol.sprintHold = false;
        joystickended = true;
    }

    void On_JoystickMoveStart(MovingJoystick move)
    {
        //if move_turn_joystick
        if (move.joystickName == "Move_Turn_Joystick")
        {
        }
    }

    void On_JoystickMove()
    {
        FPSWalkerComponent.moving = true;
        FPSWalkerComponent.inputY = 1;
        // Forward input below 0.5, which includes backwards-only or sideways-only input, cancels
        // sprint. Input of 0.9 or more starts sprint. Between 0.5 and 0.9, the flags from earlier
        // frames are kept.
        if (movement.z<0.5)
        {
            inputcontrol.sprintHold = false;
            PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.sprintState = true;
            PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.canShoot = true;
            FPSWalkerComponent.sprintActive = false;
            PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.isSprinting = false;
            PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.ResetSprintShootVariables();
        }
        else
        {
            if (movement.z >= 0.9f)
            {
                joystickended = false;
                inputcontrol.sprintHold = true;
                PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.sprintState = true;
                PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.canShoot = true;
                FPSWalkerComponent.sprintActive = true;
                PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.isSprinting = true;

            }
        }
    }
}
