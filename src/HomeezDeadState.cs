using UnityEngine;

/// <summary>
/// Enabled for DEAD. The base DeactivateHomeezState never disables it.
/// </summary>
public class HomeezDeadState : MonoBehaviour {

    private Homeez homeez;

    void Awake() {
        homeez = this.GetComponent<Homeez>();
    }
    // Update is called once per frame
    void Update () {
        
        
    }


    void OnEnable() {

    }

    void OnDisable() {

    }
}
