/*
 * Keeps a player in block while the block button is held. An attack press turns the block into a
 * parry attack, a shove press turns it into a shove, and releasing block returns the player to
 * normal.
 */
using UnityEngine;

public class HomeezBlockingState : MonoBehaviour {

    private Homeez homeez;

    void Awake() {
        homeez = this.GetComponent<Homeez>();
    }
    // Update is called once per frame
    void Update () {
        // Attacking button during block acts as a parry
        if (Input.GetButtonDown(this.homeez.AttackButton)) {
            this.enabled = false;
            this.homeez.SetNextState(HomeezStates.ATTACKING);
        }
        else if (Input.GetButtonDown(this.homeez.ShoveButton)) {
            this.enabled = false;
            this.homeez.SetNextState(HomeezStates.SHOVING);
        }
        else if (!Input.GetButton(this.homeez.BlockButton)) {
            this.enabled = false;
            this.homeez.SetNextState(HomeezStates.NORMAL);
        }
    }


    void OnEnable() {
        this.homeez.animator.SetInteger("currentState", (int)HomeezStates.BLOCKING);
    }

    void OnDisable() {

    }
}
