using System.Collections;
using UnityEngine;

/// <summary>
/// Health, shield and healing of a tower, shared by the player's and the enemy's towers. A tower is
/// named by its index, 0 to 5; its child 8 is the shield effect.
/// </summary>
public abstract class TowerController : MonoBehaviour
{
    public bool isDead;
    public bool isShield;
    public int towerType;
    public int maxHealth;
    public int currentHealth;
    public int subHealth; // health lost since full
    public float timeShield = 5f; // seconds a shield blocks hits
    [HideInInspector]
    public Rigidbody2D m_rigidbody;

    void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody2D>();
    }

    protected virtual void OnEnable()
    {
        isDead = false;
        isShield = false;
    }

    /// <summary>
    /// Shows the change of health on this side's bar.
    /// </summary>
    protected abstract void ShowHealth(int hitDame);

    /// <summary>
    /// Called once the tower has fallen and is turned off.
    /// </summary>
    protected abstract void Dead();

    public void TakeDame(int dame)
    {
        if (isDead)
        {
            return;
        }
        if (isShield)
        {
            FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.shieldHit);
            return;
        }
        currentHealth -= dame;
        subHealth += dame;
        ShowHealth(dame);
        if (currentHealth <= 0)
        {
            isDead = true;
            GameObject effect = LoadData.THIS.GetobjectPoolingBreakEffect(0);
            effect.transform.position = transform.position;
            effect.SetActive(true);
            FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.towerBreaks[Random.Range(0, FXSounds.THIS.towerBreaks.Length)]);
            gameObject.SetActive(false);
            Dead();
        }
    }

    public void UseHealingPower()
    {
        FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.healing);
        currentHealth += subHealth;
        ShowHealth(-subHealth);
        subHealth = 0;
    }

    public void UseShieldPower()
    {
        StartCoroutine(ShieldTower());
    }

    private IEnumerator ShieldTower()
    {
        FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.shieldUp);
        isShield = true;
        transform.GetChild(8).gameObject.SetActive(true);
        yield return new WaitForSeconds(timeShield);
        isShield = false;
        transform.GetChild(8).gameObject.SetActive(false);
        FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.shieldDown);
    }
}
