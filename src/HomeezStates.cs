/// <summary>
/// The states of a homeez, player or enemy. The first six are the animator's "currentState" numbers.
/// </summary>
public enum HomeezStates {
    NORMAL,
    BLOCKING,
    ATTACKING,
    SHOVING,
    STUNNED,
    STUMBLING,
    DEAD,
    FLEEING,
    ADVANCING
}
