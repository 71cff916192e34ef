using UnityEngine;
using System.Collections;

/// <summary>
/// Controller flame
/// </summary>
public class FlameController : MonoBehaviour {
    TowerPlayerController towerController;
    TowerEnemyController towerEnemyController;

    Quaternion quaStart = Quaternion.identity;

    Transform pointAppearBullet;

    int oldTarget;
    float angle;

    // Anim controller
    Animator anim;

    void OnEnable()
    {
        // Grandparent name must parse to a valid index into listTowerEnemyControllers.
        towerEnemyController = LevelManager.THIS.listTowerEnemyControllers[int.Parse(this.transform.parent.parent.name)];
        this.transform.rotation = quaStart;

        anim = this.GetComponent<Animator>();
        anim.Play("Idle3");
        // A living player tower, picked at random.
        oldTarget = LevelManager.THIS.listPlayersLiving[Random.Range(0, LevelManager.THIS.listPlayersLiving.Count)];
        towerController = LevelManager.THIS.listTowerPlayerControllers[oldTarget];

        pointAppearBullet = this.transform.GetChild(0);
        StartCoroutine(WaitTalkToCharacter());
    }

	/// <summary>
	/// Waits one second in Idle3 before starting the animation whose events rotate and fire the
	/// flame.
	/// </summary>
	IEnumerator WaitTalkToCharacter()
	{
		yield return new WaitForSeconds(1f);
		anim.Play ("Shoot3");
	}

    /// <summary>
    /// Rotate gun to shoot when tower can shoot
    /// </summary>
    public void RotateBeforeShoot()
    {
        if (towerEnemyController.isCanShot)
            StartCoroutine(RotateGun());
    }

    /// <summary>
    /// Start coroutine to rotate tower
    /// </summary>
    IEnumerator RotateGun()
    {
        // Check target in game taken to shoot or not
        if (towerController.isDead || towerController.isShield)
        {
            // Retargets only when the current tower is dead or shielded; otherwise aiming stays on
            // it.
            if (LevelManager.THIS.listPlayersLiving.Count > 0)   // if has character not dead, random to get in list to shoot
            {
                if (LevelManager.THIS.listPlayersLiving.Count == 1)   // if there's only 1 character, be taken to shoot
                    oldTarget = LevelManager.THIS.listPlayersLiving[0];  // get index from list ++
                else
                    oldTarget = LevelManager.THIS.listPlayersLiving[Random.Range(0, LevelManager.THIS.listPlayersLiving.Count)]; // get index from list ++

                towerController = LevelManager.THIS.listTowerPlayerControllers[oldTarget];
            }
            else  // if none has character more in game, idle gun
				anim.Play("Idle3");
        }

        // Get tower pos new being a target of shoot
        Vector3 playerTowerPos = LoadData.THIS.towerPlayers[oldTarget].transform.position;
        // Unsigned angle from 0 to 180; the sign comes from the height test below.
        angle = Vector3.Angle(playerTowerPos - transform.position, Vector3.left);  //check angle
        // With a target below, angle 40 becomes -45; with a target above, angle 40 becomes 35. The
        // offset is -5 here, not the cannon's +20.
        if (transform.position.y > playerTowerPos.y - 1)  // if canon down tower player, get the angle left because rotation equal local rotation
            angle = -angle - 5f;
        else  // if canon above tower , get the angle right because rotation equal local rotation
            angle = angle - 5f;

        Quaternion target = Quaternion.Euler(0, 0, angle);

        float smooth = 0;
        // Eases toward the target with a growing Slerp factor for about 0.2 seconds and may end
        // short of the exact aim.
        while (smooth < 0.2f)
        {
            smooth += Time.deltaTime;
            this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, target, smooth);
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Be invoke by animation to shoot
    /// </summary>
    public void ShootFlameGun()
    {
        if(towerEnemyController.isCanShot)
        {
            FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.flameShoots[Random.Range(0,FXSounds.THIS.flameShoots.Length)]);
            // Puts the boss animator in state 2 while firing; ChangeStateAnimEnemy sets it back to
            // 0.
            LevelManager.THIS.animEnemyCharacter.SetInteger("State", 2);
            Vector3 targetPos = LoadData.THIS.towerPlayers[oldTarget].transform.position;  // Get pos of tower target
            // The direction is computed to the tower's real position, so the bullet flies true
            // even if the gun rotation stopped short.
            Vector3 dir = Vector3.Normalize(targetPos - pointAppearBullet.position);    // Get the dir shoot
            GameObject bulletObj = LoadData.THIS.GetObjectPoolingBullet(3);   // Create bullet
            bulletObj.tag = "EnemyBulletFlame";
            bulletObj.transform.position = pointAppearBullet.position;    // Set pos of bullet
            Rigidbody2D rg2d = bulletObj.GetComponent<Rigidbody2D>();   // Get rigidbody of bullet
            // Turns the sprite by the mirrored gun angle; with angle -45 the bullet rotation is
            // 225 degrees.
            float newAngle = 180 - angle;
            Quaternion qua = Quaternion.Euler(0.0f, 0f, newAngle);
            bulletObj.transform.rotation = qua;
            bulletObj.SetActive(true);
            // Velocity is set after SetActive so a pooled bullet starts moving at 10 units per
            // second in the aimed direction.
            rg2d.velocity = dir * 10f;    // Give Velocity for bullet to move
        }
    }
}
