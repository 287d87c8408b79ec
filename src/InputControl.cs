/*
 * Collects player input into public flags and axis values that other components read. On-screen UI
 * buttons call the paired Down/Up methods to set or clear a flag, and Update mirrors the same
 * actions from keyboard keys, so both sources write the same fields. Fire works differently: the
 * button only sets a private flag, and Update folds it, a locked autofire target and the Return,
 * keypad Enter and F2 keys into fireHold. fireHold is true only while the game state is GAME.
 * Weapon switching is signalled by writing 0.1 to mouseWheel and resetting it to 0 on release.
 */
using UnityEngine;

public class InputControl : MonoBehaviour {
	
	
	public bool fireHold;
	public bool zoomHold;
	public bool jumpHold;
	[HideInInspector]
	public bool reloadPress;
	[HideInInspector]
	public bool fireModePress;
	[HideInInspector]
	public bool jumpPress;
	[HideInInspector]
	public bool crouchHold;
	[HideInInspector]
	public bool proneHold;
	[HideInInspector]
	public bool sprintHold;
	[HideInInspector]
	public bool leanLeftHold;
	[HideInInspector]
	public bool leanRightHold;
	[HideInInspector]
	public bool useHold;
	[HideInInspector]
	public bool holsterPress;
	[HideInInspector]
	public bool dropPress;
	[HideInInspector]
	public bool grenadePress;
	[HideInInspector]
	public bool nightPress;
	[HideInInspector]
	public bool bulletTimePress;
	[HideInInspector]
	public bool moveHold;
	[HideInInspector]
	public bool movePress;
	[HideInInspector]
	public bool throwHold;
	[HideInInspector]
	public bool helpPress;
	[HideInInspector]
	public bool pausePress;
	[HideInInspector]
	public bool restartHold;
	[HideInInspector]
	public bool exitHold;
	
	
	[HideInInspector]
	public bool selectNextPress;
	[HideInInspector]
	public bool selectPrevPress;
	[HideInInspector]
	public bool selectWeap1Press;
	[HideInInspector]
	public bool selectWeap2Press;
	[HideInInspector]
	public bool selectWeap3Press;
	[HideInInspector]
	public bool selectWeap4Press;
	[HideInInspector]
	public bool selectWeap5Press;
	[HideInInspector]
	public bool selectWeap6Press;
	[HideInInspector]
	public bool selectWeap7Press;
	[HideInInspector]
	public bool selectWeap8Press;
	[HideInInspector]
	public bool selectWeap9Press;
	[HideInInspector]
	public bool selectWeap0Press;
	
	
	[HideInInspector]
	public float mouseWheel;
	
	[HideInInspector]
	public float deadzone = 0.25f;//stick deadzone
	[HideInInspector]
	public bool leftHold;
	[HideInInspector]
	public bool rightHold;
	[HideInInspector]
	public bool forwardHold;
	[HideInInspector]
	public bool backHold;
	
	[HideInInspector]
	public float moveXButton;
	[HideInInspector]
	public float moveYButton;
	
	private Vector2 moveInput;//global char movement
	private Vector2 lookInput; //free aim
	
	[HideInInspector]
	public float moveX;//char movement x-axis
	[HideInInspector]
	public float moveY;//char movement y-axis
	[HideInInspector]
	public float lookX;//world camera movement x-axis
	[HideInInspector]
	public float lookY;//world camera movement y-axis
	
	
	

	[HideInInspector]
	public bool xboxDpadLeftHold;
	[HideInInspector]
	public bool xboxDpadRightHold;
	[HideInInspector]
	public bool xboxDpadUpHold;
	[HideInInspector]
	public bool xboxDpadDownHold;
	
	[HideInInspector]
	public bool xboxDpadLeftPress;
	[HideInInspector]
	public bool xboxDpadRightPress;
	[HideInInspector]
	public bool xboxDpadUpPress;
	[HideInInspector]
	public bool xboxDpadDownPress;
	
	
	bool xbdpLstate;
	bool xbdpRstate;
	bool xbdpUstate;
	bool xbdpDstate;


    public GUITexture firebtn_GUI;
    public GUITexture zoombtn_GUI;
    public GUITexture switchbtn_GUI;
    public GUITexture reloadbtn_GUI;
    public GUITexture jumpbtn_GUI;



    /// <summary>
    /// Set only by the fire UI button; Update combines it with the other fire sources and the game
    /// state before anything reaches fireHold.
    /// </summary>
    bool fireButtonDown;
    /// <summary>
    /// Fetched in Start from the same GameObject and dereferenced every Update, so this component
    /// expects an FPSPlayer beside it.
    /// </summary>
    FPSPlayer player;


    public void ZoomDown() {
        zoomHold = true;
    }

    public void ZoomUp() {
        zoomHold = false;
    }

    public void FireDown() {
        fireButtonDown = true;
    }

    public void FireUp() {
        fireButtonDown = false;
    }

    public void JumpDown() {
        jumpPress = true;
    }

    /// <summary>
    /// Sets the grenade flag; it stays true until GrenadeThrowDown clears it.
    /// </summary>
    public void GrenadeThrow() {
        grenadePress = true;
    }

    public void GrenadeThrowDown() {
        grenadePress = false;
    }

    public void NightVisionYes() {
        nightPress = true;
    }

    public void NightVisionNo() {
        nightPress = false;
    }

    public void JumpUp() {
        jumpPress = false;
    }

    /// <summary>
    /// Switching is expressed through the mouseWheel channel: 0.1 while the switch button, Q or
    /// Alpha1 is held, and 0 after SwitchUp, so the value lasts only for the hold.
    /// </summary>
    public void SwitchDown() {
        mouseWheel = 0.1f;
    }

    public void SwitchUp() {
        mouseWheel = 0f;
    }

    public void ReloadUp() {
        reloadPress = false;
    }

    public void ReloadDown() {
        reloadPress = true;
    }

	// Use this for initialization
	void Start () {

        player = GetComponent<FPSPlayer>();

        
     

     
	}
	
	// Update is called once per frame
    void Update() {

        // While the mission-failed flag is set, Update returns before touching any field, so every
        // flag keeps its last value; a fireHold that was true stays true.
        if (GUIManagerInGame.missionfailed) {
            return;
        }


        // Any one of these sources counts as a fire request; a locked autofire target fires with
        // no button held.
        if (player.autofireTargetLocked || fireButtonDown ||
            Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter) || Input.GetKey(KeyCode.F2)) {//autofire 



            // The game state gates firing: a request becomes fireHold only in GAME and is
            // forced to false in every other state, even while the button is down.
            if (GUIManagerInGame.Instance.stateGame == GUIManagerInGame.GamePlayState.GAME) {



                fireHold = true;
               
            }
            else {

                fireHold = false;

            }



        }
        else {

            fireHold = false;

        }







        if (Input.GetKeyDown(KeyCode.Q)) {

            mouseWheel = 0.1f;

        }
        if (Input.GetKeyUp(KeyCode.Q)) {

            mouseWheel = 0f;

        }



        if (Input.GetKeyDown(KeyCode.Space)) {

            jumpPress = true;

        }

        if (Input.GetKeyUp(KeyCode.Space)) {

            jumpPress = false;

        }
        
       

        // Release is checked before press, so if R goes up and down in the same frame, reloadPress
        // ends up true.
        if (Input.GetKeyUp(KeyCode.R)) {

            reloadPress = false;

        }

        if (Input.GetKeyDown(KeyCode.R)) {

            reloadPress = true;

        }


        // Alpha1 reuses the UI button methods, so it behaves exactly like the on-screen switch
        // button.
        if (Input.GetKeyDown(KeyCode.Alpha1)) {

            SwitchDown();

        }

        if (Input.GetKeyUp(KeyCode.Alpha1)) {

            SwitchUp();

        }

        if (Input.GetKeyUp(KeyCode.H)) {
            // Armor has no flag; the H key calls the player directly when it is released.
            player.EquipArmor();
        }
	
	}
}
