/// <summary>
/// State of a battle. IDLE is the moment between the last enemy tower falling and the enemy hero
/// reaching the ground.
/// </summary>
public enum GameState
{
    PLAY,
    PAUSE,
    IDLE,
    WIN,
    LOSE
}
