/*
 * When enabled, sets the same object's Homeez animator "currentState" to STUNNED (4), using the
 * Homeez cached in Awake.
 */
using UnityEngine;

public class HomeezStunnedState : MonoBehaviour {

    private Homeez homeez;

    void Awake() {
        homeez = this.GetComponent<Homeez>();
    }

    void OnEnable() {
        // Stunned animation
        this.homeez.animator.SetInteger("currentState", (int)HomeezStates.STUNNED);
    }
}
