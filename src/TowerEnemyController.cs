using UnityEngine;

/// <summary>
/// An enemy tower: its turret shoots while it can, and a tap on it takes the player's attack.
/// </summary>
public class TowerEnemyController : TowerController
{
    public bool isCanShot;
    public GunType gunType;

    protected override void OnEnable()
    {
        base.OnEnable();
        // LevelManager sets currentHealth before turning the tower on.
        maxHealth = currentHealth;
        subHealth = 0;
    }

    void OnDisable()
    {
        // Each level turns on the gun its level file names, so this level's gun goes off here.
        for (int i = 0; i < 7; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    void Update()
    {
        isCanShot = !isDead && LevelManager.THIS.gameState == GameState.PLAY;
    }

    protected override void ShowHealth(int hitDame)
    {
        LevelManager.THIS.CaculatorHealthEnemy(hitDame);
    }

    protected override void Dead()
    {
        foreach (TowerEnemyController tower in LevelManager.THIS.listTowerEnemyControllers)
        {
            if (!tower.isDead)
            {
                return;
            }
        }
        // The last enemy tower takes the floor of the enemy hero with it; the hero falls on the
        // ground and CharacterEnemyController wins the level.
        if (LevelManager.THIS.gameState == GameState.PLAY)
        {
            LevelManager.THIS.gameState = GameState.IDLE;
            LevelManager.THIS.towerFloorEnemy.SetActive(false);
        }
    }

    void OnMouseDown()
    {
        // Taps act only while the battle is played, not while it is paused or over.
        if (isDead || LevelManager.THIS.gameState != GameState.PLAY)
        {
            return;
        }
        TypeItem item = LevelManager.THIS.itemUsing;
        if (item == TypeItem.NONE)
        {
            // Each chosen living player tower hits with its gun, the second number of its slot.
            foreach (int i in LoadData.THIS.listTowerPlayerChoosed)
            {
                if (!LoadData.THIS.towerPlayers[i].GetComponent<TowerPlayerController>().isDead)
                {
                    int gun = int.Parse(PlayerPrefs.GetString("TowerCharacter" + i).Split('/')[1]);
                    TakeDame(LevelManager.THIS.damePlayerGuns[gun]);
                }
            }
        }
        else if (item != TypeItem.HEALING && item != TypeItem.SHIELD)
        {
            // LevelManager.Update uses the attack item on this tower.
            LevelManager.THIS.numberEnemyAttackByItem = int.Parse(name);
            LevelManager.THIS.isPlayerUseItemAttack = true;
        }
    }
}
