/*
 * Holds an AI in block for a random 0.5 to 2.5 seconds, then disables itself and queues NORMAL.
 */
using UnityEngine;
using System.Collections;

public class AIBlockingState : HomeezBlockingState {

    private AI AI;

    void Awake() {
        this.AI = this.GetComponent<AI>();
    }
    // Update is called once per frame
    void Update () {
        

    }


    void OnEnable() {
        Debug.Log("BLOCK");
        this.AI.animator.SetInteger("currentState", (int)HomeezStates.BLOCKING);

        float duration = Random.Range(0.5f, 2.5f);
        StartCoroutine(this.doABlock(duration));
    }

    IEnumerator doABlock(float duration) {
        yield return new WaitForSeconds(duration);
        this.stopBlocking();

    }

    private void stopBlocking() {
        this.enabled = false;
        this.AI.SetNextState(HomeezStates.NORMAL);

    }

    void OnDisable() {
        // Stopping the timer here keeps a block that ended early from queueing NORMAL later.
        StopAllCoroutines();

    }
}
