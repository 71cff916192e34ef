/*
 * Fires an enemy tower's tesla gun without turning it. Each shot rechooses a target if the current
 * one is dead, computes the angle at firing time and places a pooled arc stretched from muzzle to
 * target. OnEnable binds to the enemy tower and a random living target and starts the shooting
 * animation after one second.
 */
using UnityEngine;
using System.Collections;

public class TeslaController : MonoBehaviour
{
    TowerPlayerController towerController;
    TowerEnemyController towerEnemyController;
    Transform pointAppearBullet;
    int oldTarget;
    float angle;
    Animator anim;

    void OnEnable()
    {
        towerEnemyController = LevelManager.THIS.listTowerEnemyControllers[int.Parse(transform.parent.parent.name)];
        anim = GetComponent<Animator>();
        anim.Play("Idle6");
        // A living player tower, picked at random.
        oldTarget = LevelManager.THIS.listPlayersLiving[Random.Range(0, LevelManager.THIS.listPlayersLiving.Count)];
        towerController = LevelManager.THIS.listTowerPlayerControllers[oldTarget];
        pointAppearBullet = transform.GetChild(0);
        StartCoroutine(WaitTalkToCharacter());
    }
    IEnumerator WaitTalkToCharacter()
    {
        yield return new WaitForSeconds(1f);
        anim.Play("Shoot6");
    }
    public void ShootTeslaGun()
    {
        if (towerEnemyController.isCanShot)
        {
            FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.teslaShoots[Random.Range(0, FXSounds.THIS.teslaShoots.Length)]);
            LevelManager.THIS.animEnemyCharacter.SetInteger("State", 2);
            // Only death triggers a new pick; a shielded target is still shot at.
            if (towerController.isDead)
            {
                if (LevelManager.THIS.listPlayersLiving.Count > 0)
                {
                    if (LevelManager.THIS.listPlayersLiving.Count == 1)
                    {
                        oldTarget = LevelManager.THIS.listPlayersLiving[0];
                    }
                    else
                    {
                        oldTarget = LevelManager.THIS.listPlayersLiving[Random.Range(0, LevelManager.THIS.listPlayersLiving.Count)];
                    }
                    towerController = LevelManager.THIS.listTowerPlayerControllers[oldTarget];
                }
                else
                {
                    anim.Play("Idle6");
                    // With no living players, the gun returns to idle and no arc is spawned.
                    return;
                }
            }
            Vector3 targetPos = LoadData.THIS.towerPlayers[oldTarget].transform.position;
            // The angle is taken from the muzzle, while the sign test below uses the gun's own y
            // with a 1-unit margin.
            angle = Vector3.Angle(targetPos - pointAppearBullet.position, Vector3.left);
            if (transform.position.y > targetPos.y-1)
            {
                angle = -angle;
            }
            float newAngle = 180 - angle;
            GameObject bullet = LoadData.THIS.GetObjectPoolingBullet(6);
            // The tag goes on the first child of the pooled object rather than on the object
            // itself.
            bullet.transform.GetChild(0).gameObject.tag = "EnemyBulletTesla";
            bullet.transform.position = pointAppearBullet.position;
            Quaternion qua = Quaternion.Euler(0, 0, newAngle);
            bullet.transform.rotation = qua;
            // X scale is distance over 10: a target 15 units away gives 1.5.
            bullet.transform.localScale = new Vector3(Vector3.Distance(targetPos, pointAppearBullet.position) / 10, 1, 1);
            bullet.SetActive(true);
        }
    }
}
