/*
 * Drives an enemy tower's machine gun: it picks a living player tower, turns the gun toward it and
 * launches pooled bullets along the muzzle-to-target line. The idle animation plays on enable and
 * switches to the shooting one after a one-second coroutine. RotateBeforeShoot refreshes the
 * target when it is dead or shielded and stores the angle that ShootMachineGun uses for the
 * bullet's rotation. The bullet's velocity comes from the target position read at firing time.
 */
using UnityEngine;
using System.Collections;

public class MachineController : MonoBehaviour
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
        // Requires the turret's grandparent to be named with an integer index into
        // listTowerEnemyControllers.
        towerEnemyController = LevelManager.THIS.listTowerEnemyControllers[int.Parse(transform.parent.parent.name)];
        transform.rotation = quaStart;
        anim = GetComponent<Animator>();
        anim.Play("Idle1");
        // A living player tower, picked at random.
        oldTarget = LevelManager.THIS.listPlayersLiving[Random.Range(0, LevelManager.THIS.listPlayersLiving.Count)];
        towerController = LevelManager.THIS.listTowerPlayerControllers[oldTarget];
        pointAppearBullet = transform.GetChild(0);
        StartCoroutine(WaitTalkToCharacter());
    }
    IEnumerator WaitTalkToCharacter()
    {
        yield return new WaitForSeconds(1f);
        anim.Play("Shoot1");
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
        // Only a dead or shielded target triggers a new pick. With two or more living players, the
        // random pick can land on the same tower again.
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
                anim.Play("Idle1");
            }
        }
        Vector3 playerTowerPos = LoadData.THIS.towerPlayers[oldTarget].transform.position;
        angle = Vector3.Angle(playerTowerPos - transform.position, Vector3.left);
        if (transform.position.y > playerTowerPos.y - 1)
        {
            angle = -angle;
        }
        Quaternion target = Quaternion.Euler(0, 0, angle);
        float smooth = 0.0f;
        // Slerp with a growing fraction: the first step closes only deltaTime's share of the gap
        // and later steps close larger shares. The loop stops once about 0.2 seconds have
        // accumulated, so the final rotation can fall short of target.
        while (smooth < 0.2f)
        {
            smooth += Time.deltaTime;
            transform.localRotation = Quaternion.Slerp(transform.localRotation, target, smooth);
            yield return new WaitForFixedUpdate();
        }
    }
    public void ShootMachineGun()
    {
        if (towerEnemyController.isCanShot)
        {
            FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.machineShoot);
            LevelManager.THIS.animEnemyCharacter.SetInteger("State", 2);
            Vector3 targetPlayerPos = LoadData.THIS.towerPlayers[oldTarget].transform.position;
            Vector3 dirVelocity = Vector3.Normalize(targetPlayerPos - pointAppearBullet.position);
            GameObject bullet = LoadData.THIS.GetObjectPoolingBullet(1);
            bullet.tag = "EnemyBulletMachine";
            bullet.transform.position = pointAppearBullet.position;
            // The bullet faces away from the gun's aim angle: an angle of -30 gives 210 degrees.
            float newAngle = 180 - angle;
            Quaternion qua = Quaternion.Euler(0, 0, newAngle);
            bullet.transform.rotation = qua;
            bullet.SetActive(true);
            // Velocity is a unit direction times 20, set after SetActive, so speed does not depend
            // on distance.
            bullet.GetComponent<Rigidbody2D>().velocity = dirVelocity * 20;
        }
    }
}
