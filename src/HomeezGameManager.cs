using UnityEngine;
using Scripts.Events;
using System.Collections.Generic;


public class HomeezGameManager : MonoBehaviour {

    /// <summary>
    /// Player numbers in join order. The list position plus 1 is the camera position.
    /// </summary>
    private List<int> activePlayers;


    void Start() {
        activePlayers = new List<int>();
        // Always add the room commander.
        activePlayers.Add(1);
    }

    // Update is called once per frame
    void Update() {

    }

    void OnEnable() {
        EventManager.joinLeaveGameEvent += JoinLeaveGame;
    }

    void OnDisable() {
        EventManager.joinLeaveGameEvent -= JoinLeaveGame;
    }

    private void JoinLeaveGame(int playerNumber, bool isJoining) {
        // A fifth join is ignored, but the cameras are still laid out again.
        if (isJoining && activePlayers.Count < 4) {
            activePlayers.Add(playerNumber); 
        }
        else if (!isJoining) {
           // Does nothing if the number is not in the list.
           activePlayers.Remove(playerNumber);
        }

        // Now setup the cameras for the active chars
        foreach (int p in activePlayers) {
            // With [1, 3, 4], players get positions 1, 2 and 3, with a count of 3.
            int pos = activePlayers.IndexOf(p) + 1;
            // Fire off a setup camera event
            EventManager.SetupCamera(p, pos, activePlayers.Count);
 
        }
    }

}
