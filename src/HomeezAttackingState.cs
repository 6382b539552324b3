using UnityEngine;


public class HomeezAttackingState : MonoBehaviour {

    private Homeez homeez;

    void Awake() {
        homeez = this.GetComponent<Homeez>();
    }

    // Update is called once per frame
    void Update () {
    

    }


    /// <summary>
    /// Nothing here ends the attack. EndAttackState disables it.
    /// </summary>
    void OnEnable() {

        // Attacking animation
        this.homeez.animator.SetInteger("currentState", (int)HomeezStates.ATTACKING);
    }

    void OnDisable() {

    }
}
