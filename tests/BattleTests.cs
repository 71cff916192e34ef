/*
 * Each test starts a level with Play.Battle, moves the game clock on with StandIn.Wait or
 * StandIn.Step, then reads towers, bars and the printed log. Shots are counted from the "sound:"
 * lines in that log, and each count is weighed against the damage tables LevelManager builds from
 * the level's gun levels. The pairs passed to Play.Battle set values the battle reads at start,
 * such as the health of a tower type.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Counts the "sound: &lt;name&gt;" entries in the log. None of the seven shot sounds is a
    /// prefix of another, so no shot is counted under two guns.
    /// </summary>
    static int Count(string printed, string sound)
    {
        return Regex.Matches(printed, "sound: " + sound).Count;
    }

    [Fact]
    public void BattleStartsWithTheTowersOfTheLevelFile()
    {
        // Levels/30.txt: six towers 3/1 4/4 3/0 4/3 3/6 4/2, hero 1, every gun at level 5.
        Play.Battle(30, ("TowerHealth3", 600), ("TowerHealth4", 750));
        LevelManager level = LevelManager.THIS;
        Assert.Equal("Level : 30", level.levelText.text);
        Assert.True(level.levelText.gameObject.activeSelf);
        Assert.Equal(1f, Play.Fill("UI/PlayerBar"));
        Assert.Equal(1f, Play.Fill("UI/EnemyBar"));
        // Both tables have seven entries, indexed by GunType value, so entry 0 is the machine gun
        // and entry 1 the canon.
        Assert.Equal(new[] { 15, 100, 115, 165, 35, 50, 225 }, level.dameEnemyGuns);
        Assert.Equal(new[] { 3, 22, 25, 35, 9, 12, 50 }, level.damePlayerGuns);

        // The tower types and gun numbers, in order, from the level file above.
        int[] types = { 3, 4, 3, 4, 3, 4 };
        int[] guns = { 1, 4, 0, 3, 6, 2 };
        Assert.Equal(6, level.listTowerEnemyControllers.Count);
        for (int i = 0; i < 6; i++)
        {
            GameObject tower = LoadData.THIS.towerEnemys[i];
            Assert.True(tower.activeSelf);
            Assert.Equal("Tower" + types[i], tower.GetComponent<SpriteRenderer>().sprite.name);
            // Type 3 and type 4 towers take the healths set by the pairs passed to Play.Battle.
            Assert.Equal(types[i] == 3 ? 600 : 750, Play.Enemy(i).maxHealth);
            Assert.Equal((GunType)guns[i], Play.Enemy(i).gunType);
            // A tower holds one child per gun type, and only the child of its own gun is shown.
            for (int gun = 0; gun < 7; gun++)
                Assert.Equal(gun == guns[i], tower.transform.GetChild(gun).gameObject.activeSelf);
        }
        // Hero 1 in the level file shows child 1 of the enemy hero.
        Assert.True(LoadData.THIS.enemysCharacter.transform.GetChild(1).gameObject.activeSelf);

        // The player's towers come from the saved slots: two of type 0.
        Assert.Equal(2, level.listTowerPlayerControllers.Count);
        // Tower type 0 keeps its default of 150 here, since no pair sets it.
        Assert.Equal(150, Play.Player(1).maxHealth);
        // Only two slots are filled, so the third tower stays hidden.
        Assert.False(LoadData.THIS.towerPlayers[2].activeSelf);
        Assert.True(LoadData.THIS.playerCharacter.transform.GetChild(0).gameObject.activeSelf);
        Assert.StartsWith("BattleMusic", Musics.THIS.musicAudioSource.clip.name);
    }

    [Theory]
    [InlineData(26)] // laser, machine, rocket, plasma, flame, tesla
    [InlineData(30)] // canon, laser, machine, rocket, plasma, flame
    public void EveryTurretShotHitsAPlayerTowerForItsGunsDamage(int levelNumber)
    {
        // Player towers this strong outlive 8 seconds of fire, so every shot has a tower to land
        // on.
        Play.Battle(levelNumber, ("TowerHealth0", 100000));
        StandIn.Wait(8f);
        foreach (TowerEnemyController enemy in LevelManager.THIS.listTowerEnemyControllers)
            enemy.TakeDame(100000); // no more shots; those in the air land
        StandIn.Wait(3f);
        string printed = Play.Printed();
        string[] sounds = { "machineShoot", "canonShoot", "flameShoots", "rocketShoots", "laserShoot", "teslaShoots", "plasmaShoot" };
        int expected = 0;
        for (int gun = 0; gun < 7; gun++)
            expected += Count(printed, sounds[gun]) * LevelManager.THIS.dameEnemyGuns[gun];
        Assert.True(expected > 0);
        // subHealth is the damage a tower has taken, so the two towers together must match the
        // sum.
        Assert.Equal(expected, Play.Player(0).subHealth + Play.Player(1).subHealth);
        Assert.Empty(StandIn.errors);
    }

    [Fact]
    public void EachEnemyBulletCostsItsGunsDamageAndGoesBackToItsPool()
    {
        Play.Battle(1);
        string[] tags = { "EnemyBulletMachine", "EnemyBulletCanon", "EnemyBulletFlame", "EnemyBulletRocket", "EnemyBulletLaser", "EnemyBulletTesla", "EnemyBulletPlasma" };
        TowerPlayerController tower = Play.Player(0);
        for (int gun = 0; gun < 7; gun++)
        {
            // A bullet or a beam's tip put on the tower, moving nowhere.
            GameObject bullet = LoadData.THIS.GetObjectPoolingBullet(gun + 1);
            // Tags 4 and 5 are the laser and the tesla, whose hitting part is child 0 rather than
            // the bullet itself.
            GameObject hitting = gun == 4 || gun == 5 ? bullet.transform.GetChild(0).gameObject : bullet;
            hitting.tag = tags[gun];
            bullet.transform.rotation = Quaternion.identity;
            bullet.transform.localScale = Vector3.one;
            bullet.transform.position = tower.transform.position;
            // Moves the root by the offset from the hitting part to the tower. A tip 2 units right
            // of its root, with the root on the tower, gets shifted 2 units left, so the tip lands
            // on the tower.
            bullet.transform.position = bullet.transform.position + (tower.transform.position - hitting.transform.position);
            bullet.SetActive(true);
            if (bullet.GetComponent<Rigidbody2D>() != null)
                bullet.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            int before = tower.currentHealth;
            StandIn.Step();
            Assert.Equal(LevelManager.THIS.dameEnemyGuns[gun], before - tower.currentHealth);
            Assert.False(bullet.activeSelf);
        }
    }

    [Fact]
    public void TurretsTurnToAnotherTowerWhenTheirTargetFalls()
    {
        Play.Battle(1);
        StandIn.Wait(4f);
        // After 4 seconds only one player tower has been hit, since the turrets all aim at one
        // target.
        TowerPlayerController target = Play.Player(0).subHealth > 0 ? Play.Player(0) : Play.Player(1);
        TowerPlayerController other = target == Play.Player(0) ? Play.Player(1) : Play.Player(0);
        Assert.Equal(0, other.subHealth);
        target.TakeDame(1000);
        // listPlayersLiving holds tower indices, and each tower's name is its index.
        Assert.Equal(new[] { int.Parse(other.name) }, LevelManager.THIS.listPlayersLiving.ToArray());
        StandIn.Wait(4f);
        Assert.True(other.subHealth > 0);
        Assert.Equal(GameState.PLAY, LevelManager.THIS.gameState);
    }
}
