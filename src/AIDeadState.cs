/*
 * When the AI enters death, the Spawner that created it lowers its live count, so it may spawn
 * again.
 */
using UnityEngine;

public class AIDeadState : HomeezDeadState {

    private AI AI;

    void Awake() {
        this.AI = this.GetComponent<AI>();
    }
    // Update is called once per frame
    void Update () {
        
 
    }


    void OnEnable() {
        this.AI.spawnDaddy.decreasePopulation();
    }

    void OnDisable() {

    }
}
