/*
 * Runs a player character as a state machine of sibling state components, and also handles stick
 * movement and split-screen camera setup. A state component disables itself and calls
 * SetNextState. While the player is active, Update sees that nextState differs from currentState,
 * adopts it, and SwitchStates enables the matching component. commonStart first fetches those
 * components and then calls localStart, which subclasses override for their own setup. Joining and
 * leaving raise EventManager.JoinLeaveGame, and every character hears the camera broadcast but
 * keeps only the layout meant for its own playerNumber.
 */
using UnityEngine;



public class Homeez : MonoBehaviour {

    // Player States
    protected HomeezStates currentState;
    /// <summary>
    /// Pending state; Update copies it into currentState and calls SwitchStates when the two differ
    /// and the player is active.
    /// </summary>
    protected HomeezStates nextState;
    /// <summary>
    /// These are typed as the base state classes, and GetComponent also returns derived components,
    /// so an AI's own state subclasses land in these same fields.
    /// </summary>
    protected HomeezNormalState normalState;
    protected HomeezAttackingState attackingState;
    protected HomeezBlockingState blockingState;
    protected HomeezStumblingState stumblingState;
    protected HomeezStunnedState stunnedState;
    protected HomeezShovingState shovingState;
    protected HomeezDeadState deadState;

    /// <summary>
    /// Shown when a non-first player joins and hidden when they leave.
    /// </summary>
    public GameObject home;
    public int playerNumber;

    // Settings
    public HomeezSettings config;


    // Player input holds
    private string hAxis;
    /// <summary>
    /// These input names are built in localStart by appending playerNumber to a fixed prefix.
    /// </summary>
    private string vAxis;
    private string startButton;
    private string yButton;
    private string attackButton;
    private string blockButton;
    private string shoveButton;
    

    // Camera
    private Camera myCamera;


    // Space movement 
    protected Rigidbody rBody;
    protected Transform tform;
    /// <summary>
    /// Rotation is applied to this transform, while velocity goes to rBody.
    /// </summary>
    public Transform homeTform;  // This reference is due to our home not having the proper transform.
    public float speedMultiplier;
    /// <summary>
    /// Last yaw used while the stick was moved; it is reapplied when input is idle so the character
    /// keeps facing the same way.
    /// </summary>
    private float prevAngle;

    // Whether the player is in the game
    private bool isPlayerActive;

    // Player variables
    protected float health;
    protected HomeezSound homeezSound;      // Adds some extra flavor to the game 

    public Animator animator;               // Animator for the character

    


    // Properties
    public HomeezStates CurrentState {
        get {
            return currentState;
        }
        // Setting this bypasses nextState and SwitchStates, so no state component is enabled or
        // disabled.
        set {
            currentState = value;
        }
    }
    public string HAxis {
        get {
            return this.hAxis;
        }
    }
    public string VAxis {
        get {
            return this.vAxis;
        }
    }
    public string AttackButton {
        get {
            return this.attackButton;
        }
    }
    public string BlockButton {
        get {
            return this.blockButton;
        }
    }
    public string ShoveButton {
        get {
            return this.shoveButton;
        }
    }


    public Rigidbody RBody {
        get {
            return rBody;
        }

        set {
            rBody = value;
        }
    }

    public Transform Tform {
        get {
            return tform;
        }

        set {
            tform = value;
        }
    }

    // Use this for initialization
    void Start() {
        this.commonStart();
    }

    /// <summary>
    /// Start here and in AI both call this; the component lookups finish before localStart, which
    /// may read them.
    /// </summary>
    protected void commonStart() {

        // Make sure all states are here.
        normalState = this.GetComponent<HomeezNormalState>();
        attackingState = this.GetComponent<HomeezAttackingState>();
        blockingState = this.GetComponent<HomeezBlockingState>();
        stumblingState = this.GetComponent<HomeezStumblingState>();
        stunnedState = this.GetComponent<HomeezStunnedState>();
        shovingState = this.GetComponent<HomeezShovingState>();
        deadState = this.GetComponent<HomeezDeadState>();

        // Hold on to the local camera
        myCamera = GetComponentInChildren<Camera>();

        // Get the rigid body
        rBody = this.GetComponent<Rigidbody>();
        tform = this.GetComponent<Transform>();

        // Get the sound device
        homeezSound = this.GetComponentInChildren<HomeezSound>();

        prevAngle = 0.0f;



        // As this is the main character to be controlled by the user, we need to do their state changes here.
        if (this.playerNumber == 1) {
            // Player 1 starts active with its normal state on; other players stay idle until they
            // press their Start button.
            this.normalState.enabled = true;
            isPlayerActive = true;
        }
        else {
            isPlayerActive = false;
        }
        this.currentState = HomeezStates.NORMAL;

        // Runs last so overrides can use the components fetched above.
        this.localStart();
    }


    protected virtual void localStart() {

        // Load settings.
        this.health = this.config.healthMax;

        // Example: playerNumber 2 reads axes "Horizontal2" and "Vertical2" and buttons such as
        // "Attack2"; each name must exist in the Input Manager or Unity's input calls raise an
        // error.
        this.hAxis = "Horizontal" + this.playerNumber;
        this.vAxis = "Vertical" + this.playerNumber;

        this.startButton = "Start" + this.playerNumber;
        this.yButton = "YButton" + this.playerNumber;

        this.attackButton = "Attack" + this.playerNumber;
        this.blockButton = "Block" + this.playerNumber;
        this.shoveButton = "Shove" + this.playerNumber;
    }

    // Update is called once per frame
    void Update() {

        // This section is ONLY FOR TESTING
        if (Input.GetButtonDown(this.startButton) && this.playerNumber != 1) {
            // Each Start press from a non-first player toggles membership; player 1 never takes
            // this path.
            if (!isPlayerActive) {
                isPlayerActive = true;
                home.SetActive(true);
                this.rBody.useGravity = true;
                this.normalState.enabled = true;
                // Listeners such as HomeezGameManager and PlayerManager update their lists of
                // active players from this event.
                Scripts.Events.EventManager.JoinLeaveGame(playerNumber, isPlayerActive);
            }
            else {      // This applies to player 2's only.
                isPlayerActive = false;
                this.myCamera.enabled = false;
                this.rBody.useGravity = false;
                // Turns off the active state component and resets both state fields to NORMAL, so
                // a stale pending state cannot fire when the player rejoins.
                this.DeactivateStates();
                home.SetActive(false);
                Scripts.Events.EventManager.JoinLeaveGame(playerNumber, isPlayerActive);
            }
        }

        // State transitions and the sound button are processed only while the player is active; a
        // queued state waits until then.
        if (isPlayerActive) {
            // Play bubbles when the button is pressed
            if (Input.GetButtonDown(this.yButton)) {
                homeezSound.PlayHomeezSound();
            }

            // Switch States?
            if (nextState != currentState) {
                // Callers disable the outgoing component before queueing, so SwitchStates only has
                // to enable the incoming one.
                currentState = nextState;
                SwitchStates();
            }
        }
        
        float hInput = Input.GetAxis(this.hAxis);
        float vInput = Input.GetAxis(this.vAxis);

        // Vertical input is negated and y is zeroed every frame; example: hInput 0, vInput 1 and
        // speedMultiplier 4 give velocity (0, 0, -4).
        Vector3 movementDisplacement = new Vector3(hInput * speedMultiplier, 
            0.0f, -1.0f * vInput * this.speedMultiplier);
        
        this.rBody.velocity = movementDisplacement;

        Vector3 direction = new Vector3(hInput, 0.0f, vInput);
        // Vector3.Angle is unsigned (0 to 180), so the sign comes from hInput; hInput 1 alone
        // gives 90, hInput -1 gives -90, and vInput 1 alone gives 180, which turns the forward
        // axis to match the velocity above.
        float angle = Vector3.Angle(Vector3.back, direction);
        if (hInput < 0.0f) {
            angle *= -1.0f;
        }

        // Turn if the player is moving, otherwise remain on the same rotation
        if (Mathf.Approximately(hInput, 0.0f) && Mathf.Approximately(vInput, 0.0f)) {
            this.homeTform.rotation = Quaternion.Euler(new Vector3(0, this.prevAngle, 0));
        }
        else {
            this.homeTform.rotation = Quaternion.Euler(new Vector3(0, angle, 0));
            this.prevAngle = angle;
        }
    }


    void OnEnable() {
        // The handler is added while enabled and removed in OnDisable, so a disabled character
        // stops receiving camera layouts.
        Scripts.Events.EventManager.setupCameraEvent += SetupCamera;
    }

    void OnDisable() {
        Scripts.Events.EventManager.setupCameraEvent -= SetupCamera;
    }

    /// <summary>
    /// Only enables the component for currentState; states with no case here, such as ADVANCING and
    /// FLEEING, enable nothing unless an override handles them.
    /// </summary>
    protected virtual void SwitchStates() {
        switch (currentState) {
            case HomeezStates.NORMAL:
                this.normalState.enabled = true;
                break;

            case HomeezStates.ATTACKING:
                this.attackingState.enabled = true;
                break;

            case HomeezStates.BLOCKING:
                this.blockingState.enabled = true;
                break;

            case HomeezStates.DEAD:
                this.deadState.enabled = true;
                break;

            case HomeezStates.SHOVING:
                this.shovingState.enabled = true;
                break;

            case HomeezStates.STUMBLING:
                this.stumblingState.enabled = true;
                break;

            case HomeezStates.STUNNED:
                this.stunnedState.enabled = true;
                break;
        }
    }

    public void SetNextState(HomeezStates newState) {
        this.nextState = newState;
    }

    public HomeezStates GetNextState() {
        return this.nextState;
    }

    private void DeactivateStates() {
        this.DeactivateHomeezState();

        this.currentState = HomeezStates.NORMAL;
        this.nextState = HomeezStates.NORMAL;

    }

    /// <summary>
    /// Rects are normalized viewport coordinates with (0,0) at the bottom left. With four players,
    /// positions 1 to 4 take bottom-left, bottom-right, top-left and top-right; with three,
    /// position 1 takes the whole left half and 2 and 3 split the right half bottom and top.
    /// </summary>
    private void SetupCamera(int playerNumber, int playerPosition, int numPlayers) {

        if (playerNumber == this.playerNumber) {

            if (numPlayers == 1) {
                this.myCamera.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
            }
            else if (numPlayers == 2) {
                if (playerPosition == 1) {
                    this.myCamera.rect = new Rect(0.0f, 0.0f, 0.5f, 1.0f);
                }
                else {
                    this.myCamera.rect = new Rect(0.5f, 0.0f, 0.5f, 1.0f);
                }
            }
            else if (numPlayers == 3) {
                if (playerPosition == 1) {
                    this.myCamera.rect = new Rect(0.0f, 0.0f, 0.5f, 1.0f);
                }
                else if (playerPosition == 2) {
                    this.myCamera.rect = new Rect(0.5f, 0.0f, 0.5f, 0.5f);
                }
                else {
                    this.myCamera.rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
                }
            }
            else if (numPlayers == 4) {
                if (playerPosition == 1) {
                    this.myCamera.rect = new Rect(0.0f, 0.0f, 0.5f, 0.5f);
                }
                else if (playerPosition == 2) {
                    this.myCamera.rect = new Rect(0.5f, 0.0f, 0.5f, 0.5f);
                }
                else if (playerPosition == 3) {
                    this.myCamera.rect = new Rect(0.0f, 0.5f, 0.5f, 0.5f);
                }
                else {
                    this.myCamera.rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
                }
            }

            // Reached for any player count, so a count outside 1 to 4 enables the camera with its
            // existing rect.
            myCamera.enabled = true;
        }
    }

    public virtual void EndAttackState() {
        attackingState.enabled = false;
        
        // If block is still held when the attack ends, the character goes straight into BLOCKING
        // without passing through NORMAL.
        SetNextState(Input.GetButton(blockButton) ? HomeezStates.BLOCKING : HomeezStates.NORMAL);
    }

    public virtual void EndShoveState() {
        shovingState.enabled = false;

        SetNextState(Input.GetButton(blockButton) ? HomeezStates.BLOCKING : HomeezStates.NORMAL);
    }

    public void EndStumblingState() {
        stumblingState.enabled = false;

        SetNextState(HomeezStates.NORMAL);
    }

    public void EndStunnedState() {
        stunnedState.enabled = false;

        SetNextState(HomeezStates.NORMAL);
    }

    /// <summary>
    /// Used on an attacker whose hit met a block; the attack component is turned off because the
    /// stun replaces it.
    /// </summary>
    public void StunHomeez() {
        attackingState.enabled = false;

        SetNextState(HomeezStates.STUNNED);
    }

    public void StumbleHomeez() {
        shovingState.enabled = false;

        SetNextState(HomeezStates.STUMBLING);
    }
    
    /// <summary>
    /// Disables only the component for currentState, on the assumption that it is the single active
    /// one.
    /// </summary>
    protected virtual void DeactivateHomeezState() {
        switch (currentState) {
            case HomeezStates.NORMAL:
                normalState.enabled = false;
                break;

            case HomeezStates.ATTACKING:
                attackingState.enabled = false;
                break;

            case HomeezStates.BLOCKING:
                blockingState.enabled = false;
                break;

            case HomeezStates.SHOVING:
                shovingState.enabled = false;
                break;

            case HomeezStates.STUMBLING:
                stumblingState.enabled = false;
                break;

            case HomeezStates.STUNNED:
                stunnedState.enabled = false;
                break;
        }
    }
    
    /// <summary>
    /// Resolves another character's action against this one. An attack on a blocker stuns the
    /// attacker; any other attack stuns this character. A shove against an attacker makes the
    /// shover stumble; any other shove makes this character stumble. Other states of the incoming
    /// character do nothing.
    /// </summary>
    public void ReceiveAction(Homeez homeez) {
        if (homeez.CurrentState == HomeezStates.ATTACKING) {
            if (currentState == HomeezStates.BLOCKING) {
                homeez.StunHomeez();
            }
            else {
                // The current component is turned off before queueing so it cannot keep running
                // alongside the stun state.
                this.DeactivateHomeezState();
                this.SetNextState(HomeezStates.STUNNED);
            }
        }
        else if (homeez.CurrentState == HomeezStates.SHOVING) {
            if (currentState == HomeezStates.ATTACKING) {
                homeez.StumbleHomeez();
            }
            else {
                this.DeactivateHomeezState();
                this.SetNextState(HomeezStates.STUMBLING);
            }
        }
    }
    
}
