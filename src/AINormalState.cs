using UnityEngine;

/// <summary>
/// Each frame, either assesses the nearest player when in range or asks to advance toward them.
/// </summary>
public class AINormalState : HomeezNormalState {

    private AI AI;

    void Awake() {
        this.AI = this.GetComponent<AI>();
    }

    // Update is called once per frame
    void Update () {
        // Target a player
        this.AI.targetNearestPlayer();

        HomeezStates result;
        // tf are we in range?
        if (this.AI.areWeInRange()) {
            // We can start assessing the target.
            result = this.AI.assessTarget();
            Debug.Log("Next state: " + result);
            Debug.Log("Current state: " + this.AI.CurrentState);
        }
        else {
            // They are too far away, they must be in the next zip code over. Advance on them!
            result = HomeezStates.ADVANCING;
        }

        // If the assessment returns NORMAL, this stays enabled and rolls again next frame. Each
        // failed roll raises failBonus.
        if (result != this.AI.CurrentState) {
            this.AI.SetNextState(result);
            this.enabled = false;
        }

    }

    void OnEnable() {

    }

    void OnDisable() {

    }
}
