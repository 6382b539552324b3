/*
 * Whenever this AI stumble state is enabled, the animator's currentState parameter is set to the
 * stumbling value; nothing here ends it.
 */
using UnityEngine;

public class AIStumblingState : HomeezStumblingState {

    private AI AI;

    void Awake() {
        this.AI = this.GetComponent<AI>();
    }

    // Update is called once per frame
    void Update() {


    }


    void OnEnable() {
        this.AI.animator.SetInteger("currentState", (int)HomeezStates.STUMBLING);
    }

    void OnDisable() {

    }
}
