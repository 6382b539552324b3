/*
 * Moves an AI toward the nearest player each frame; once the AI is within actionRange, control
 * passes to whatever state assessTarget picks.
 */
using UnityEngine;

public class AIAdvancingState : MonoBehaviour {

    private AI AI;

    void Awake() {
        this.AI = this.GetComponent<AI>();
    }

    // Update is called once per frame
    void Update () {
        // Keep searching for the closest player
        this.AI.targetNearestPlayer();

        // Once we are in range, start assessing.
        if (this.AI.areWeInRange()) {
            // assessTarget never returns ADVANCING, so reaching range always queues a new state.
            HomeezStates result = this.AI.assessTarget();
            Debug.Log("Next state: " + result);
            Debug.Log("Current state: " + this.AI.CurrentState);
            if (result != this.AI.CurrentState) {
                this.AI.SetNextState(result);
                this.enabled = false;
            }
        }
        else {
            this.moveTowardsTarget();
        }
	}

    private void moveTowardsTarget() {
        // The direction is normalized before y is dropped, so a height gap slows the approach; a
        // target 3 up and 4 across gives 0.8 times speedMultiplier.
        Vector3 moveDirection = (this.AI.getTargetPlayer().Tform.position - this.AI.Tform.position).normalized;

        Vector3 movementDisplacement = new Vector3(moveDirection.x * this.AI.speedMultiplier, 
                                            0.0f, moveDirection.z * this.AI.speedMultiplier);

        this.AI.RBody.velocity = movementDisplacement;   
    }


    void OnEnable() {
        Debug.Log("CHARGE!");
    }

    void OnDisable() {

    }
}
