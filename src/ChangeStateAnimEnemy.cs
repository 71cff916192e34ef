using UnityEngine;

/// <summary>
/// Controller for character boss will change state after be attacked
/// </summary>
public class ChangeStateAnimEnemy : MonoBehaviour {
    public void ChangeState()
    {
		// State 0 sends the boss animator back to its base state; flame shots set it to 2.
		LevelManager.THIS.animEnemyCharacter.SetInteger ("State", 0);
    }
}
