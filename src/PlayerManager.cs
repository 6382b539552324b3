using UnityEngine;
using System.Collections.Generic;

public class PlayerManager : MonoBehaviour {

    /// <summary>
    /// The first instance wins and survives scene loads. Later instances destroy their whole
    /// GameObject.
    /// </summary>
    public static PlayerManager pm;     // Static singleton manager for the command center to store the player.
    public Homeez[] allHomeez;      // Holds all possible homeez players
     

    void Awake() {
        if (pm == null) {
            pm = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else {
            Destroy(this.gameObject);
        }
    }

    void Start() {
        // allHomeez must be non-empty. Entry 0 is the always-present player. currentHomeez is
        // created at field initialisation, so it exists here.
        this.currentHomeez.Add(this.allHomeez[0]);
    }

    // Update is called once per frame
    void Update() {
    
    }

    void OnEnable() {
        Scripts.Events.EventManager.joinLeaveGameEvent += JoinLeaveGame;
    }

    void OnDisable() {
        Scripts.Events.EventManager.joinLeaveGameEvent -= JoinLeaveGame;
    }

    /// <summary>
    /// Join or leave the game
    /// </summary>
    /// <param name="playerNumber"> Player number to join/leave</param>
    /// <param name="isJoining">Whether or not player joined or left</param>
    public void JoinLeaveGame(int playerNumber, bool isJoining) {
        // Only the first player with a matching number is used. Because currentHomeez is a set, a
        // repeat add or remove does nothing.
        foreach(Homeez homeez in this.allHomeez) {
            if (playerNumber == homeez.playerNumber) {
                if (isJoining) {
                    this.currentHomeez.Add(homeez);
                }
                else {
                    this.currentHomeez.Remove(homeez);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Find the nearest player to the position that has been passed in.
    /// </summary>
    /// <param name="otherPosition">the transform of the object that needs to find the nearest player.</param>
    /// <returns>The closest player</returns>
    public Homeez getNearestPlayer(Transform otherPosition) {
        // Returns null when no player is in the game. On a tie, the first one seen wins, and the
        // set's iteration order is not defined.
        float closestDistance = float.MaxValue;
        Homeez targetPlayer = null;
        foreach (Homeez player in this.currentHomeez) {
            float dist = Vector3.Distance(player.Tform.position, otherPosition.position);
            if (dist < closestDistance) {
                closestDistance = dist;
                targetPlayer = player;
            }
        }
        return targetPlayer;
    }

    /// <summary>
    /// Check to see if we can find a player at a specified distance
    /// </summary>
    /// <param name="otherPosition">the position to find the player at.</param>
    /// <param name="testDistance">distance to find</param>
    /// <returns>True if a player is within the distance specified</returns>
    public bool checkIfPlayerNear(Transform otherPosition, float testDistance) {
        foreach (Homeez player in this.currentHomeez) {
            float dist = Vector3.Distance(player.Tform.position, otherPosition.position);
            // The distance check includes the boundary.
            if (dist <= testDistance) {
                return true;
            }
        }
        return false;
    }


    // Players currently in the game
    public HashSet<Homeez> currentHomeez = new HashSet<Homeez>();
}
