/*
 * Ends the level with a win when the boss body hits an object tagged "Finish" while the game state
 * is IDLE. A guard flag lets only the first hit start the coroutine, which plays a break effect,
 * saves progress, plays sounds and shows the end panel.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Controller for character boss
/// </summary>
public class CharacterEnemyController : MonoBehaviour {

    // Rigidoby2D of character
    Rigidbody2D m_rigidbody2D;
    public GameObject winGame;

    bool isDead;
    // Use this for initialization
    void Start () {
        m_rigidbody2D = GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        isDead = false;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.tag == "Finish" && LevelManager.THIS.gameState == GameState.IDLE && !isDead)
        {
            // Set before the coroutine starts so further contacts don't start it again; OnEnable
            // clears it so a re-enabled boss can be beaten again.
            isDead = true;
            StartCoroutine(TransitonStateGame(other));
        }
    }

    IEnumerator TransitonStateGame(Collision2D other)
    {
        // Play effect dead
	    GameObject effect = LoadData.THIS.GetobjectPoolingBreakEffect(1);   // Get effect from pooling
	    effect.transform.position = other.transform.position + new Vector3(0f,1f,0f);
        effect.SetActive(true);

        // Desactive tower of boss
		LevelManager.THIS.animAppearTowerEnemy[0].Play("Appear");
        LevelManager.THIS.gameState = GameState.WIN;
        // GetInt returns 0 when the key is missing, so the first win stores 1.
        PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel") + 1);
        PlayerPrefs.Save();
        yield return new WaitForSeconds(0.3f);
        FXSounds.THIS.fxSound.PlayOneShot(LevelManager.THIS.enemyAudioClips[0]);
        yield return new WaitForSeconds(0.5f);
        FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.win);
        // Show panel win
		LevelManager.THIS.canvasEndGame.SetActive (true);
        this.gameObject.SetActive(false);

       
    }
}
