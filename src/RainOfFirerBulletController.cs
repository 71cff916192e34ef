using UnityEngine;

/// <summary>
/// Fire ball of the rain of fire: falls on its target, and the tower numberTargetAttack of the side
/// it was sent against takes the hit.
/// </summary>
public class RainOfFirerBulletController : MonoBehaviour
{
    public GameObject target;
    public bool isAttackEnemy;
    public int numberTargetAttack;
    public float speed = 15f;
    public int dame = 20;

    void Update()
    {
        Vector3 distance = target.transform.position - transform.position;
        float step = speed * Time.deltaTime;
        if (distance.magnitude > step)
        {
            transform.position = transform.position + distance.normalized * step;
            return;
        }
        if (isAttackEnemy)
        {
            LevelManager.THIS.listTowerEnemyControllers[numberTargetAttack].TakeDame(dame);
        }
        else
        {
            LevelManager.THIS.listTowerPlayerControllers[numberTargetAttack].TakeDame(dame);
        }
        FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.rainOfFires[Random.Range(0, FXSounds.THIS.rainOfFires.Length)]);
        gameObject.SetActive(false); // back to its pool
    }
}
