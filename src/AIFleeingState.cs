using UnityEngine;

public class AIFleeingState : MonoBehaviour {

    private AI AI;

    void Awake() {
        this.AI = this.GetComponent<AI>();
    }

    // Update is called once per frame
    void Update () {


    }


    /// <summary>
    /// Enabled by AI.SwitchStates for FLEEING and disabled by AI.DeactivateHomeezState.
    /// </summary>
    void OnEnable() {
        Debug.Log("RUN AWAY");
    }

    void OnDisable() {

    }
}
