using UnityEngine;

public class AIAttackingState : HomeezAttackingState {

    private AI AI;

    void Awake() {
        this.AI = this.GetComponent<AI>();
    }

    // Update is called once per frame
    void Update () {
        

    }


    /// <summary>
    /// The animator's integer parameter takes the enum's numeric value, so Animator transitions
    /// must use the same numbers.
    /// </summary>
    void OnEnable() {
        // Attacking animation
        this.AI.animator.SetInteger("currentState", (int)HomeezStates.ATTACKING);
    }

    void OnDisable() {

    }
}
