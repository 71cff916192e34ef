/*
 * Controls an enemy tower's plasma cannon. On enable it binds to its enemy tower, picks a random
 * living player tower and starts a one-second delay before the shooting animation.
 * RotateBeforeShoot retargets if needed, records the aim angle and turns the cannon.
 * ShootPlasmaGun then spawns a pooled bullet at the muzzle, rotated from that angle and moving
 * toward the target. Both calls are gated on the enemy tower's isCanShot.
 */
using UnityEngine;
using System.Collections;

public class PlasmaController : MonoBehaviour
{
    TowerPlayerController towerController;
    TowerEnemyController towerEnemyController;
    Transform pointAppearBullet;
    int oldTarget;
    float angle;
    Animator anim;
    Quaternion quaStart = Quaternion.identity;

    void OnEnable()
    {
        // The grandparent's name is parsed as the index of the owning enemy tower.
        towerEnemyController = LevelManager.THIS.listTowerEnemyControllers[int.Parse(transform.parent.parent.name)];
        transform.rotation = quaStart;
        anim = GetComponent<Animator>();
        anim.Play("Idle7");
        // A living player tower, picked at random.
        oldTarget = LevelManager.THIS.listPlayersLiving[Random.Range(0, LevelManager.THIS.listPlayersLiving.Count)];
        // The pick above needs at least one living player, since the random index is used
        // unchecked.
        towerController = LevelManager.THIS.listTowerPlayerControllers[oldTarget];
        pointAppearBullet = transform.GetChild(0);
        StartCoroutine(WaitTalkToCharacter());
    }
    IEnumerator WaitTalkToCharacter()
    {
        yield return new WaitForSeconds(1f);
        anim.Play("Shoot7");
    }
    public void RotateBeforeShoot()
    {
        if (towerEnemyController.isCanShot)
        {
            StartCoroutine(RotateGun());
        }
    }
    IEnumerator RotateGun()
    {
        if (towerController.isDead || towerController.isShield)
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
                // With no living players, only the idle animation is restored; aiming still
                // continues below at the last target.
                anim.Play("Idle7");
            }
        }
        Vector3 playerTowerPos = LoadData.THIS.towerPlayers[oldTarget].transform.position;
        // The angle is measured from the cannon pivot, not the muzzle, against Vector3.left.
        angle = Vector3.Angle(playerTowerPos - transform.position, Vector3.left);
        // The sign flips unless the target sits more than 1 unit above the pivot: a pivot at y 0
        // with a target at y 0.8 gives a negative angle.
        if (transform.position.y > playerTowerPos.y - 1)
        {
            angle = -angle;
        }
        Quaternion target = Quaternion.Euler(0, 0, angle);
        float smooth = 0.0f;
        while (smooth < 0.2f)
        {
            smooth += Time.deltaTime;
            transform.localRotation = Quaternion.Slerp(transform.localRotation, target, smooth);
            yield return new WaitForFixedUpdate();
        }
    }
    public void ShootPlasmaGun()
    {
        if (towerEnemyController.isCanShot)
        {
            FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.plasmaShoot);
            LevelManager.THIS.animEnemyCharacter.SetInteger("State", 2);
            Vector3 targetPlayerPos = LoadData.THIS.towerPlayers[oldTarget].transform.position;
            Vector3 dirVelocity = Vector3.Normalize(targetPlayerPos - pointAppearBullet.position);
            GameObject bullet = LoadData.THIS.GetObjectPoolingBullet(7);
            bullet.tag = "EnemyBulletPlasma";
            bullet.transform.position = pointAppearBullet.position;
            float newAngle = 180 - angle;
            Quaternion qua = Quaternion.Euler(0, 0, newAngle);
            bullet.transform.rotation = qua;
            bullet.SetActive(true);
            // A unit direction times 30 gives a fixed speed regardless of distance.
            bullet.GetComponent<Rigidbody2D>().velocity = dirVelocity * 30;
        }
    }
}
