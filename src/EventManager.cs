namespace Scripts.Events {

    /// <summary>
    /// Game wide events: players joining or leaving, and the cameras to set up for them.
    /// </summary>
    public static class EventManager {

        public delegate void JoinLeaveGameAction(int playerNumber, bool isJoining);
        public static event JoinLeaveGameAction joinLeaveGameEvent;

        public delegate void SetupCameraAction(int playerNumber, int playerPosition, int numPlayers);
        public static event SetupCameraAction setupCameraEvent;

        /// <summary>
        /// Tell every subscriber that a player joined or left.
        /// </summary>
        /// <param name="playerNumber">Player number to join/leave</param>
        /// <param name="isJoining">Whether or not player joined or left</param>
        public static void JoinLeaveGame(int playerNumber, bool isJoining) {
            if (joinLeaveGameEvent != null) {
                joinLeaveGameEvent(playerNumber, isJoining);
            }
        }

        /// <summary>
        /// Tell every subscriber where a player's camera goes.
        /// </summary>
        /// <param name="playerNumber">Player whose camera it is</param>
        /// <param name="playerPosition">The player's place among the active players, from 1</param>
        /// <param name="numPlayers">How many players are active</param>
        public static void SetupCamera(int playerNumber, int playerPosition, int numPlayers) {
            if (setupCameraEvent != null) {
                setupCameraEvent(playerNumber, playerPosition, numPlayers);
            }
        }
    }
}
