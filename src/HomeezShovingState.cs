/*
 * When enabled, sets the same object's Homeez animator "currentState" to SHOVING (3), using the
 * Homeez cached in Awake.
 */
using UnityEngine;

public class HomeezShovingState : MonoBehaviour {

    private Homeez homeez;

    void Awake() {
        homeez = this.GetComponent<Homeez>();
    }

    void OnEnable() {
        // Shoving animation
        this.homeez.animator.SetInteger("currentState", (int)HomeezStates.SHOVING);
    }
}
