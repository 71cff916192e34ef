/*
 * Runs an enemy tower's rocket launcher, which turns toward a living player tower and then
 * releases a pooled rocket that is handed its target instead of a velocity. On enable it resets
 * rotation, binds to its enemy tower via the grandparent's name, picks a random living target and
 * schedules the shooting animation one second later. RotateBeforeShoot retargets away from dead or
 * shielded towers and stores the angle that ShootRocketGun turns into the rocket's starting
 * rotation.
 */
using UnityEngine;
using System.Collections;

public class RocketController : MonoBehaviour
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
        towerEnemyController = LevelManager.THIS.listTowerEnemyControllers[int.Parse(transform.parent.parent.name)];
        // World rotation goes back to identity, so each activation starts aiming from the same
        // pose.
        transform.rotation = quaStart;
        anim = GetComponent<Animator>();
        anim.Play("Idle4");
        // A living player tower, picked at random.
        oldTarget = LevelManager.THIS.listPlayersLiving[Random.Range(0, LevelManager.THIS.listPlayersLiving.Count)];
        towerController = LevelManager.THIS.listTowerPlayerControllers[oldTarget];
        pointAppearBullet = transform.GetChild(0);
        StartCoroutine(WaitTalkToCharacter());
    }
    IEnumerator WaitTalkToCharacter()
    {
        yield return new WaitForSeconds(1f);
        anim.Play("Shoot4");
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
                    // With a single survivor there is no choice to make, so it is taken directly.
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
                anim.Play("Idle4");
            }            
        }
        Vector3 playerTowerPos = LoadData.THIS.towerPlayers[oldTarget].transform.position;
        angle = Vector3.Angle(playerTowerPos - transform.position, Vector3.left);
        if (transform.position.y > playerTowerPos.y-1)
        {
            angle = -angle;
        }
        Quaternion target = Quaternion.Euler(0, 0, angle);       
        float smooth = 0.0f;
        // The loop runs for about 0.2 seconds of accumulated time, one step per physics tick,
        // easing toward target without guaranteeing an exact finish.
        while (smooth <0.2f)
        {
            smooth += Time.deltaTime;
            transform.localRotation = Quaternion.Slerp(transform.localRotation, target, smooth);
            yield return new WaitForFixedUpdate();
        }       
    }
    public void ShootRocketGun()
    {
        if (towerEnemyController.isCanShot)
        {
            // Random.Range with ints excludes the upper bound, so any entry of rocketShoots can
            // play.
            FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.rocketShoots[Random.Range(0, FXSounds.THIS.rocketShoots.Length)]);
            LevelManager.THIS.animEnemyCharacter.SetInteger("State", 2);
            Transform targetPlayer = LoadData.THIS.towerPlayers[oldTarget].transform;
            Vector3 dirVelocity = Vector3.Normalize(targetPlayer.position - pointAppearBullet.position);
            GameObject bullet = LoadData.THIS.GetObjectPoolingBullet(4);
            bullet.tag = "EnemyBulletRocket";
            bullet.transform.position = pointAppearBullet.position;
            RocketBulletController rocketController = bullet.GetComponent<RocketBulletController>();
            // With an aim angle of 40, the rocket starts at 140 degrees.
            float newAngle = 180 - angle;
            Quaternion qua = Quaternion.Euler(0, 0, newAngle);
            bullet.transform.rotation = qua;
            // The target Transform, starting rotation and a fixed 180-degree rotation are handed
            // to the rocket before it is activated.
            rocketController.target = targetPlayer;
            rocketController.quaternion = qua;
            rocketController.normal = Quaternion.Euler(0, 0, 180);
            bullet.SetActive(true);
        }
    }
}
