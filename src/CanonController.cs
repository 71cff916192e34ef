using UnityEngine;
using System.Collections;

/// <summary>
/// Controller for canon boss
/// </summary>
public class CanonController : MonoBehaviour {
    TowerPlayerController towerController;
    TowerEnemyController towerEnemyController;

    /// <summary>
    /// Identity rotation; every time the cannon is enabled it starts pointing in its default
    /// direction.
    /// </summary>
    Quaternion quaStart = Quaternion.identity;

    Transform pointAppearBullet;

    int oldTarget;
    float angle;

    // Animation of canon
    Animator anim;

    void OnEnable()
    {
        // The tower index comes from the grandparent's name, which must be an integer within
        // listTowerEnemyControllers or int.Parse or the lookup throws.
        towerEnemyController = LevelManager.THIS.listTowerEnemyControllers[int.Parse(this.transform.parent.parent.name)];
        this.transform.rotation = quaStart;

        anim = this.GetComponent<Animator>();
        anim.Play("Idle2");
        // Take random a target to shoot
        oldTarget = LevelManager.THIS.listPlayersLiving[Random.Range(0, LevelManager.THIS.listPlayersLiving.Count)];
        towerController = LevelManager.THIS.listTowerPlayerControllers[oldTarget];

        // Get position to create bullet
        pointAppearBullet = this.transform.GetChild(0);

        // Start animate of canon
        StartCoroutine(WaitTalkToCharacter());
    }
       
	/// <summary>
	/// Holds the idle pose for one second before starting the shoot animation, whose events call
	/// RotateBeforeShoot and ShootCanonGun.
	/// </summary>
	IEnumerator WaitTalkToCharacter()
	{
		yield return new WaitForSeconds(1f);
		anim.Play ("Shoot2");
	}

	/// <summary>
    /// Invoke in animation of canon. Call to rotate to shoot
    /// </summary>
    public void RotateBeforeShoot()
    {
        if (towerEnemyController.isCanShot)
            StartCoroutine(RotateGun());
    }

    /// <summary>
    /// Rotate gun to shoot. Stop when ready to shoot after time
    /// </summary>
    IEnumerator RotateGun()
    {
        // Check target in game taken to shoot or not
        if (towerController.isDead || towerController.isShield)
        {
            // A new target is picked only when the current one is dead or shielded; otherwise the
            // cannon keeps aiming at the same tower.
            if (LevelManager.THIS.listPlayersLiving.Count > 0)   // if has character not dead, random to get in list to shoot
            {
                // The list values are tower indices, as in OnEnable.
                if (LevelManager.THIS.listPlayersLiving.Count == 1)   // if there's only 1 character, be taken to shoot
                    oldTarget = LevelManager.THIS.listPlayersLiving[0];  // get index from list ++
                else
                    oldTarget = LevelManager.THIS.listPlayersLiving[Random.Range(0, LevelManager.THIS.listPlayersLiving.Count)]; // get index from list ++

                towerController = LevelManager.THIS.listTowerPlayerControllers[oldTarget];
            }
            else  // if none has character more in game, idle gun
                anim.Play("Idle2");
        }

        // Get tower pos new being a target of shoot
        Vector3 playerTowerPos = LoadData.THIS.towerPlayers[oldTarget].transform.position;
        // Vector3.Angle is unsigned, 0 to 180, so the sign is chosen below from the height
        // difference.
        angle = Vector3.Angle(playerTowerPos - transform.position, Vector3.left);  //check angle
        // With a target one unit below the cannon, y 3 vs 2, angle 30 becomes -10; with a target
        // above, angle 30 becomes 50.
        if (transform.position.y > playerTowerPos.y - 1)  // if canon down tower player, get the angle left because rotation equal local rotation
            angle = -angle + 20f;
        else  // if canon above tower , get the angle right because rotation equal local rotation, offset 20
            angle = angle + 20f;

        Quaternion target = Quaternion.Euler(0, 0, angle);
		
        float smooth = 0;
        // Slerp starts from the current rotation each step with a growing factor, so it eases
        // toward the target and may stop short of it once 0.2 seconds pass.
        while (smooth < 0.2f)
		{
            smooth += Time.deltaTime;
            this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, target, smooth);
			// Steps once per physics tick, so the turn takes roughly 0.2 seconds of game time.
			yield return new WaitForFixedUpdate();
		}
    }

    /// <summary>
    /// Invoke in animation of boss, shoot.  Create bullet and bullet will move to target : tower of player
    /// </summary>
	public void ShootCanonGun()
    {
        if (towerEnemyController.isCanShot)
        {
            FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.canonShoot);
            GameObject bulletObj = LoadData.THIS.GetObjectPoolingBullet(2);
            // The tag lets hit handlers tell cannon bullets from flame bullets.
            bulletObj.tag = "EnemyBulletCanon";
            bulletObj.transform.position = pointAppearBullet.position;    // Take position to shoot
            // Uses oldTarget from the last RotateGun, so the shot goes where the gun last aimed.
            GameObject targetTower = LoadData.THIS.towerPlayers[oldTarget];    // Get tower of target 
            bulletObj.GetComponent<BulletCanonController>().target = targetTower;  // Set value  
            bulletObj.SetActive(true); 
        }
    }
}
