/*
 * Whenever this AI stun state is enabled, the animator's currentState parameter is set to the
 * stunned value; nothing here ends it.
 */
using UnityEngine;

public class AIStunnedState : HomeezStunnedState {

    private AI AI;

    void Awake() {
        this.AI = this.GetComponent<AI>();
    }

    // Update is called once per frame
    void Update() {


    }


    void OnEnable() {
        this.AI.animator.SetInteger("currentState", (int)HomeezStates.STUNNED);
    }

    void OnDisable() {

    }
}
