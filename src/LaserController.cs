/*
 * Aims an enemy tower's laser turret at a living player tower and fires a beam taken from the
 * bullet pool. OnEnable binds the turret to its enemy tower and a random living target, and a
 * coroutine moves the animator from idle to shooting one second later. RotateBeforeShoot eases the
 * gun toward the target, retargeting if it is dead or shielded, and stores the aim angle.
 * ShootLaserGun reuses that stored angle and oldTarget rather than recomputing them. Both public
 * calls do nothing while the enemy tower's isCanShot is false.
 */
using UnityEngine;
using System.Collections;

public class LaserController : MonoBehaviour
{
    TowerPlayerController towerController;
    TowerEnemyController towerEnemyController;
    Transform pointAppearBullet;
    /// <summary>
    /// A value taken from listPlayersLiving and used as an index into both
    /// listTowerPlayerControllers and LoadData.THIS.towerPlayers.
    /// </summary>
    public int oldTarget;
    float angle;
    Animator anim;
    Quaternion quaStart = Quaternion.identity;

    void OnEnable()
    {
        // The grandparent's name must parse as an integer index into listTowerEnemyControllers, or
        // int.Parse throws.
        towerEnemyController = LevelManager.THIS.listTowerEnemyControllers[int.Parse(transform.parent.parent.name)];
        transform.rotation = quaStart;
        anim = GetComponent<Animator>();
        anim.Play("Idle5");
        // A living player tower, picked at random.
        oldTarget = LevelManager.THIS.listPlayersLiving[Random.Range(0, LevelManager.THIS.listPlayersLiving.Count)];
        towerController = LevelManager.THIS.listTowerPlayerControllers[oldTarget];
        pointAppearBullet = transform.GetChild(0);
        StartCoroutine(WaitTalkToCharacter());
    }
    IEnumerator WaitTalkToCharacter()
    {
        yield return new WaitForSeconds(1f);
        anim.Play("Shoot5");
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
                anim.Play("Idle5");
            }
        }
        Vector3 playerTowerPos = LoadData.THIS.towerPlayers[oldTarget].transform.position;
        // Vector3.Angle is unsigned (0 to 180), so the test below supplies the sign. With the gun
        // at y 2, a target at y 2.5 gives a negative angle, and one at y 3.5 keeps it positive.
        angle = Vector3.Angle(playerTowerPos - transform.position, Vector3.left);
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
    public void ShootLaserGun()
    {
        if (towerEnemyController.isCanShot)
        {
            FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.laserShoot);
            LevelManager.THIS.animEnemyCharacter.SetInteger("State", 2);
            Vector3 targetPos = LoadData.THIS.towerPlayers[oldTarget].transform.position;
            GameObject bullet = LoadData.THIS.GetObjectPoolingBullet(5);
            bullet.transform.GetChild(0).gameObject.tag = "EnemyBulletLaser";
            bullet.transform.position = pointAppearBullet.position;
            float newAngle = 180 - angle;
            Quaternion qua = Quaternion.Euler(0, 0, newAngle);
            bullet.transform.rotation = qua;
            // Beam length grows linearly with distance: a target 25 units from the muzzle gives x
            // scale 2.5.
            bullet.transform.localScale = new Vector3(Vector3.Distance(targetPos, pointAppearBullet.position) / 10, 1, 1);
            bullet.SetActive(true);
        }
    }
}
