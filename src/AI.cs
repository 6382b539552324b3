using UnityEngine;

/// <summary>
/// Enemy version of Homeez. Its own Start and Update replace the base ones, so enemies skip player
/// input and stick movement and change state from this class's Update.
/// </summary>
public class AI : Homeez {
    private float baseSuccess;  // Base decimal fro success chance calculations.
    /// <summary>
    /// Starts at 0, grows by failModifier after each failed success roll, and is reset to 0 on a
    /// success.
    /// </summary>
    private float failBonus; // The counter that keeps track of AI action success when picking actions
    private float failModifier; // Modified to the failBonus based on miss/push amounts
    private float passiveActionThresh; // The chance to choose the more passive action (ex Flee vs Attack)
    private float actionRange; // The length away the AI is before charging

    private Homeez targetPlayer; // Reference to the target player. 

    // AI States
    private AIFleeingState fleeingState;
    private AIAdvancingState advancingState;

    public Spawner spawnDaddy; // For keeping track of the population of the spawners


    /// <summary>
    /// commonStart ends in localStart, which casts config to EnemySettings, so config must be set
    /// before Start runs.
    /// </summary>
    void Start() {
        commonStart();
    }
    // Update is called once per frame
    void Update() {
        // If we have a target, lock onto them. 
        // Locking on every frame for faster response time
        if (targetPlayer != null) {
            this.homeTform.LookAt(targetPlayer.Tform);
        }
        
        // Switch States?
        if (nextState != currentState) {
            currentState = nextState;
            SwitchStates();
        }
    }

    /// <summary>
    /// Does not call the base localStart, so input axis names stay unset and health is rolled from
    /// the enemy range instead of set to healthMax.
    /// </summary>
    protected override void localStart() {
        // Set values based on the config 
        EnemySettings settings = (EnemySettings)this.config;

        // The float Random.Range includes both ends. With healthMin 2 and healthMax 5, health is
        // any value from 2 to 5.
        this.health = Random.Range(settings.healthMin, settings.healthMax);
        this.baseSuccess = settings.baseSuccess;
        // The settings field named failBonus is the per-failure step, not the starting bonus.
        this.failModifier = settings.failBonus;
        this.passiveActionThresh = settings.passiveActionThresh;
        this.actionRange = settings.actionRange;

        // States for the AI.
        this.fleeingState = this.GetComponent<AIFleeingState>();
        this.advancingState = this.GetComponent<AIAdvancingState>();
    }

    /// <summary>
    /// Find thet target player. 
    /// </summary>    
    public void targetNearestPlayer() {
        // Null when no player is currently in the game.
        this.targetPlayer = PlayerManager.pm.getNearestPlayer(this.tform);
    }

    public bool areWeInRange() {
        // A missing target counts as out of range.
        return targetPlayer != null && Vector3.Distance(targetPlayer.Tform.position, this.tform.position) <= this.actionRange;
    }

    public Homeez getTargetPlayer() {
        return this.targetPlayer;
    }
    
    
    /// <summary>
    /// Face a player at all times
    /// </summary>
    public void drawNearToTarget() {
        // No null check, so a target must already be set.
        this.homeTform.LookAt(targetPlayer.Tform);
        
    }
    
   
    /// <summary>
    /// Check the target's current state and determine which state to change to based on the results of a few rolls. 
    /// Normal: 1) Attack, 2) Shove
    /// Attacking: 1) Block, 2) Flee
    /// Blocking: Shove
    /// Shoving: 1) Attack, 2) Flee
    /// Dead: None
    /// Stunned: None
    /// </summary>
    /// <returns> Result: The state to switch to</returns> 
    public HomeezStates assessTarget() {
        Debug.Log("Asses the target!");
        HomeezStates result = HomeezStates.NORMAL;

        if (targetPlayer == null || targetPlayer.CurrentState == HomeezStates.DEAD) {
            result = HomeezStates.NORMAL;
        }
        else if (this.rollForSuccess()) {
            Debug.Log("Success! Do the best thing!");
            result = this.getCorrectAction(targetPlayer.CurrentState);
        }
        else {
            Debug.Log("Fail! Do Some random thing!");
            result = this.getRandomAction();
        }

        return result;
    }


    /// <summary>
    /// Get the correct action against the target player.
    /// </summary>
    /// <param name="targetState">The target's current state</param>
    /// <returns>The best available action against the target</returns>
    private HomeezStates getCorrectAction(HomeezStates targetState) {
        // Rolled for every target state, even those whose answer ignores it.
        bool isCautious = this.rollForPassive();
        Debug.Log("Should I be cautious? " + ((isCautious) ? "yeah, I should." : "NAH. Get'em"));

        switch (targetState) {
            case HomeezStates.NORMAL:
                return ((!isCautious) ? HomeezStates.ATTACKING : HomeezStates.SHOVING);

            case HomeezStates.ATTACKING:
                return ((!isCautious) ? HomeezStates.BLOCKING : HomeezStates.FLEEING);

            case HomeezStates.BLOCKING:
                return HomeezStates.SHOVING;

            case HomeezStates.SHOVING:
                return ((!isCautious) ? HomeezStates.ATTACKING : HomeezStates.FLEEING);

            case HomeezStates.STUMBLING:
                return HomeezStates.ATTACKING;

            case HomeezStates.STUNNED:
                return HomeezStates.ATTACKING;

            default:
                return HomeezStates.NORMAL;

        }
    }


    /// <summary>
    /// Choose an action at random
    /// </summary>
    /// <returns>The random action to switch to</returns>
    private HomeezStates getRandomAction() {
        // The int overload excludes 5, so this gives 0 to 4, each with a 1-in-5 chance. It never
        // returns ADVANCING, STUMBLING, STUNNED or DEAD.
        switch (Random.Range(0, 5)) {
            case 0:
                return HomeezStates.FLEEING;

            case 1:
                return HomeezStates.ATTACKING;

            case 2:
                return HomeezStates.BLOCKING;

            case 3:
                return HomeezStates.SHOVING;

            default:
                return HomeezStates.NORMAL;
        }
    }


    /// <summary>
    /// Roll for the chance the AI will make the correct action
    /// </summary>
    /// <returns>True if success</returns>
    private bool rollForSuccess() {
        // With baseSuccess 0.5 and a step of 0.01, three failures raise the threshold to 0.53.
        // Once the sum exceeds 1, every roll succeeds.
        bool successRoll = Random.Range(0.0f, 1.0f) < this.baseSuccess + this.failBonus;

        // Reset the bonus on success.
        if (successRoll) {
            this.failBonus = 0.0f;
            return successRoll;
        }
        // Otherwise, increase the bonus for future attempts.
        this.failBonus += this.failModifier;

        return successRoll;
    }

    /// <summary>
    /// Roll to see if the AI will go for a more passive action
    /// </summary>
    /// <returns>True if yes</returns>
    private bool rollForPassive() {
        // The default 0.33 picks the cautious action about one time in three.
        return Random.Range(0.0f, 1.0f) < this.passiveActionThresh;
    }

    /// <summary>
    /// FLEEING and ADVANCING use AI-only components. This only enables the new component, so the
    /// old one must already be disabled.
    /// </summary>
    protected override void SwitchStates() {
        switch (currentState) {
            case HomeezStates.FLEEING:
                this.fleeingState.enabled = true;
                break;

            case HomeezStates.ADVANCING:
                this.advancingState.enabled = true;
                break;

            default:
                base.SwitchStates();
                break;
        }
    }

    /// <summary>
    /// Unlike the base version, this never checks the block button and always returns to NORMAL.
    /// </summary>
    public override void EndAttackState() {
        attackingState.enabled = false;
        SetNextState(HomeezStates.NORMAL);
    }

    public override void EndShoveState() {
        shovingState.enabled = false;
        SetNextState(HomeezStates.NORMAL);
    }

    /// <summary>
    /// Also covers the AI-only ADVANCING and FLEEING components. DEAD is left enabled.
    /// </summary>
    protected override void DeactivateHomeezState() {
        switch (currentState) {
            case HomeezStates.NORMAL:
                normalState.enabled = false;
                break;

            case HomeezStates.ADVANCING:
                advancingState.enabled = false;
                break;

            case HomeezStates.ATTACKING:
                attackingState.enabled = false;
                break;

            case HomeezStates.BLOCKING:
                blockingState.enabled = false;
                break;

            case HomeezStates.FLEEING:
                fleeingState.enabled = false;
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

            case HomeezStates.DEAD:
                break;
        }
    }
}
