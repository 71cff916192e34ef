using System.Collections;
using UnityEngine;

/// <summary>
/// A player tower: hit by the enemy's bullets, tapped to be chosen for an attack or to take the
/// healing or shield item.
/// </summary>
public class TowerPlayerController : TowerController
{
    public bool isClickedTower;
    public GameObject lightChoose;

    protected override void OnEnable()
    {
        base.OnEnable();
        isClickedTower = false;
        lightChoose.SetActive(false);
        StartCoroutine(SetHealthOfTowerType());
    }

    /// <summary>
    /// LevelManager sets towerType just after turning the tower on, so its health is read a frame
    /// later.
    /// </summary>
    private IEnumerator SetHealthOfTowerType()
    {
        yield return null;
        maxHealth = PlayerPrefs.GetInt("TowerHealth" + towerType);
        currentHealth = maxHealth;
        subHealth = 0;
    }

    protected override void ShowHealth(int hitDame)
    {
        LevelManager.THIS.CaculatorHealthPlayer(hitDame);
    }

    protected override void Dead()
    {
        LevelManager.THIS.listPlayersLiving.Remove(int.Parse(name));
        // The last player tower loses the battle.
        if (LevelManager.THIS.listPlayersLiving.Count == 0 && LevelManager.THIS.gameState == GameState.PLAY)
        {
            LevelManager.THIS.gameState = GameState.LOSE;
            FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.lose);
            LevelManager.THIS.canvasEndGame.SetActive(true);
        }
    }

    /// <summary>
    /// Each enemy bullet costs its gun's damage, in the order of the gun numbers.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        GunType gun;
        GameObject bullet = other.gameObject;
        switch (other.gameObject.tag)
        {
            case "EnemyBulletMachine":
                gun = GunType.MACHINE;
                break;
            case "EnemyBulletCanon":
                gun = GunType.CANON;
                break;
            case "EnemyBulletFlame":
                gun = GunType.FLAME;
                break;
            case "EnemyBulletRocket":
                gun = GunType.ROCKET;
                break;
            case "EnemyBulletLaser": // the tip of the beam
                gun = GunType.LASER;
                bullet = other.transform.parent.gameObject;
                break;
            case "EnemyBulletTesla":
                gun = GunType.TESLA;
                bullet = other.transform.parent.gameObject;
                break;
            case "EnemyBulletPlasma":
                gun = GunType.PLASMA;
                break;
            default:
                return;
        }
        TakeDame(LevelManager.THIS.dameEnemyGuns[(int)gun]);
        bullet.SetActive(false); // back to its pool
        LevelManager.THIS.numberShake++;
    }

    public void AttackByIce()
    {
        AttackByItem("Prefabs/EffectItem/IcePower", FXSounds.THIS.iceDown);
    }

    public void AttackByPoison()
    {
        AttackByItem("Prefabs/EffectItem/PoisonPower", FXSounds.THIS.poisonDown);
    }

    // Same effect as LevelManager puts on an enemy tower for the player's ICE and POISON.
    private void AttackByItem(string effectPath, AudioClip sound)
    {
        FXSounds.THIS.fxSound.PlayOneShot(sound);
        GameObject effect = Instantiate(Resources.Load(effectPath), transform.position, transform.rotation) as GameObject;
        effect.transform.parent = transform;
    }

    void OnMouseDown()
    {
        // Taps act only while the battle is played, not while it is paused or over.
        if (isDead || LevelManager.THIS.gameState != GameState.PLAY)
        {
            return;
        }
        LevelManager levelManager = LevelManager.THIS;
        if (levelManager.itemUsing == TypeItem.HEALING || levelManager.itemUsing == TypeItem.SHIELD)
        {
            if (levelManager.itemUsing == TypeItem.HEALING)
            {
                UseHealingPower();
            }
            else
            {
                UseShieldPower();
            }
            // The item is used up, as LevelManager resets it after an attack item.
            levelManager.itemUsing = TypeItem.NONE;
            levelManager.itemPowerAnim.Play("ItemShowOut");
            levelManager.ResetDefaultItemShow();
            levelManager.resetUpPowerItem = true;
            levelManager.useItemPower = false;
        }
        else if (levelManager.itemUsing == TypeItem.NONE)
        {
            // Chosen towers attack the next enemy tower tapped.
            isClickedTower = !isClickedTower;
            lightChoose.SetActive(isClickedTower);
            if (isClickedTower)
            {
                LoadData.THIS.listTowerPlayerChoosed.Add(int.Parse(name));
            }
            else
            {
                LoadData.THIS.listTowerPlayerChoosed.Remove(int.Parse(name));
            }
        }
    }
}
