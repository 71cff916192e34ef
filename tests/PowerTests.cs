/*
 * Fights level battles through Play.Battle, which leaves about 2.6 s of game time elapsed, acting
 * by sending OnMouseDown to towers and ItemClickedPower to LevelManager. Tapping own towers
 * toggles them in LoadData.listTowerPlayerChoosed, and tapping an enemy tower makes every chosen
 * tower hit it. Item 0 heals, 1 is the ice attack and 2 the shield. Random.InitState before a long
 * wait fixes which power the enemy hero picks, and counting printed sound lines shows how often it
 * acts.
 */
using UnityEngine;
using Xunit;

public class PowerTests
{
    static void Tap(string path)
    {
        Play.Send(path, "OnMouseDown");
    }

    [Fact]
    public void PlayerChoosesTowersAttacksAndUsesTheHerosAttackWhenThePowerIsFull()
    {
        Play.Battle(1);
        Tap("LoadData/PlayerTowers/0");
        Tap("LoadData/PlayerTowers/1");
        Assert.Equal(new[] { 0, 1 }, LoadData.THIS.listTowerPlayerChoosed.ToArray());
        Assert.True(Play.Find("LoadData/PlayerTowers/1/Light").activeSelf);
        Tap("LoadData/EnemyTowers/0");
        // Tower 0 hits for 22 and tower 1 for 25, as the later attack by tower 0 alone shows; 103
        // of 150 left is about 0.687 of the bar, expected as 0.69.
        Assert.Equal(150 - 22 - 25, Play.Enemy(0).currentHealth);
        Assert.Equal(0.69f, Play.Fill("UI/EnemyBar"));

        Tap("LoadData/PlayerTowers/1");
        Assert.False(Play.Find("LoadData/PlayerTowers/1/Light").activeSelf);
        Tap("LoadData/EnemyTowers/0");
        Assert.Equal(150 - 22 - 25 - 22, Play.Enemy(0).currentHealth);

        // The power bar fills in 15 s, after 1.5 s.
        Assert.False(Play.Find("UI/Items").activeSelf);
        // 2.6 s from Battle plus 14.5 s is 17.1 s, past the 16.5 s at which the bar is full.
        StandIn.Wait(14.5f);
        Assert.True(Play.Find("UI/Items").activeSelf);
        Assert.True(Play.Find("UI/PowerReady").activeSelf);
        // Picking the item clears the chosen towers and their lights, so the next enemy tap uses
        // the power instead of attacking.
        Play.Send("LevelManager", "ItemClickedPower", 1);
        Assert.Empty(LoadData.THIS.listTowerPlayerChoosed);
        Assert.False(Play.Find("LoadData/PlayerTowers/0/Light").activeSelf);
        Tap("LoadData/EnemyTowers/0");
        StandIn.Step();
        Assert.Contains("sound: soundTheCharacter", Play.Printed()); // the hero's voice: ice
        Assert.NotNull(Play.Find("LoadData/EnemyTowers/0/IcePower"));
        Assert.Equal(TypeItem.NONE, LevelManager.THIS.itemUsing);
        StandIn.Wait(0.3f);
        Assert.False(Play.Find("UI/Items").activeSelf);
        Assert.True(Play.Fill("UI/PowerBar") < 0.1f);
        // The effect's clip ends by deleting it.
        StandIn.Wait(2f);
        Assert.Null(StandIn.Find("LoadData/EnemyTowers/0/IcePower"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void HealingOrShieldOnOwnTowerUsesTheItemUp(int item)
    {
        Play.Battle(1);
        Play.Player(0).TakeDame(60);
        StandIn.Wait(14.5f);
        Play.Send("LevelManager", "ItemClickedPower", item);
        Tap("LoadData/PlayerTowers/0");
        if (item == 0)
        {
            Assert.Equal(0, Play.Player(0).subHealth);
            Assert.Equal(Play.Player(0).maxHealth, Play.Player(0).currentHealth);
        }
        else
        {
            Assert.True(Play.Player(0).isShield);
            Assert.True(Play.Find("LoadData/PlayerTowers/0/Shield").activeSelf);
        }
        Assert.False(Play.Player(0).isClickedTower);
        Assert.Equal(TypeItem.NONE, LevelManager.THIS.itemUsing);
        Assert.False(LevelManager.THIS.useItemPower);
        StandIn.Wait(0.3f);
        Assert.False(Play.Find("UI/Items").activeSelf);
        Assert.True(Play.Fill("UI/PowerBar") < 0.1f);
        // The next tap chooses the tower again.
        Tap("LoadData/PlayerTowers/0");
        Assert.True(Play.Player(0).isClickedTower);
    }

    [Fact]
    public void AnAttackItemIsNotUsedOnOwnTowerNorHealingOnTheEnemy()
    {
        Play.Battle(1);
        Play.Enemy(0).TakeDame(100);
        // Item 1 is an attack, so an own-tower tap neither applies it nor chooses the tower and
        // the item stays selected; item 0 heals, so an enemy tap leaves its 100 lost health as it
        // was.
        LevelManager.THIS.ItemClickedPower(1);
        Tap("LoadData/PlayerTowers/0");
        Assert.False(Play.Player(0).isClickedTower);
        Assert.Equal(TypeItem.ICE, LevelManager.THIS.itemUsing);
        LevelManager.THIS.ItemClickedPower(0);
        Tap("LoadData/EnemyTowers/0");
        Assert.False(LevelManager.THIS.isPlayerUseItemAttack);
        Assert.Equal(100, Play.Enemy(0).subHealth);
    }

    [Fact]
    public void EnemyHeroHealsItsHurtTowerThenAttacksWithItsSkill()
    {
        // Levels/1.txt: hero 3, whose skill is the tornado.
        Play.Battle(1);
        // Leaving the enemy tower at 50 of 150 gives the enemy hero a hurt tower to heal.
        Play.Enemy(0).TakeDame(100);
        Assert.Equal(0.33f, Play.Fill("UI/EnemyBar"));
        Random.InitState(1); // the roll heals
        Play.Printed();
        StandIn.Wait(17f);
        Assert.Contains("sound: healing", Play.Printed());
        Assert.Equal(150, Play.Enemy(0).currentHealth);
        Assert.Equal(1f, Play.Fill("UI/EnemyBar"));

        int[] lost = { Play.Player(0).subHealth, Play.Player(1).subHealth };
        // 19 s later the hero's next power, the tornado, has taken at least 45 more from each
        // player tower.
        StandIn.Wait(19f);
        Assert.Contains("sound: tornado", Play.Printed());
        Assert.True(Play.Player(0).subHealth - lost[0] >= 45);
        Assert.True(Play.Player(1).subHealth - lost[1] >= 45);
    }

    [Fact]
    public void WithNoHurtTowerEveryEnemyPowerIsAnAttack()
    {
        // Levels/9.txt: towers of types 1 and 2, hero 2, whose skill is the rain of fire.
        Play.Battle(9, ("TowerHealth0", 100000));
        Play.Printed();
        StandIn.Wait(57f);
        string printed = Play.Printed();
        // Each enemy power is counted by the orc's voice line and must bring exactly three
        // rain-of-fire sounds, with neither healing nor shield ever heard.
        int powers = System.Text.RegularExpressions.Regex.Matches(printed, "sound: soundTheOrc").Count;
        Assert.True(powers >= 3);
        Assert.Equal(3 * powers, System.Text.RegularExpressions.Regex.Matches(printed, "sound: rainOfFires").Count);
        Assert.DoesNotContain("sound: healing", printed);
        Assert.DoesNotContain("sound: shieldUp", printed);
    }

    [Fact]
    public void AShieldedTowerTakesNoHitsUntilTheShieldIsDown()
    {
        Play.Battle(1);
        Tap("LoadData/PlayerTowers/0");
        Play.Enemy(0).TakeDame(100);
        Random.InitState(0); // the roll shields
        StandIn.Wait(17f);
        Assert.True(Play.Enemy(0).isShield);
        Play.Printed();
        // The enemy shield absorbs this tap, so health stays at 50 and only shieldHit plays;
        // within 5 s the shield drops and the next tap costs 22 again.
        Tap("LoadData/EnemyTowers/0");
        Assert.Equal(50, Play.Enemy(0).currentHealth);
        Assert.Contains("sound: shieldHit", Play.Printed());
        StandIn.Wait(5f);
        Assert.Contains("sound: shieldDown", Play.Printed());
        Assert.False(Play.Find("LoadData/EnemyTowers/0/Shield").activeSelf);
        Tap("LoadData/EnemyTowers/0");
        Assert.Equal(50 - 22, Play.Enemy(0).currentHealth);
    }
}
