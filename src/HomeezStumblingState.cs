/*
 * When enabled, sets the same object's Homeez animator "currentState" to STUMBLING (5), using the
 * Homeez cached in Awake.
 */
using UnityEngine;

public class HomeezStumblingState : MonoBehaviour {

    private Homeez homeez;

    void Awake() {
        homeez = this.GetComponent<Homeez>();
    }

    void OnEnable() {
        // Stumbling animation
        this.homeez.animator.SetInteger("currentState", (int)HomeezStates.STUMBLING);
    }
}
