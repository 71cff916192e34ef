/*
 * These tests play a level to its end and check what the end panel, the saved values and the scene
 * loads show. They cover a win, a loss, a pause and resume, and the end panel's buttons. A common
 * thread is that the game state goes from PLAY to IDLE, and only reaches WIN after a delay.
 */
using UnityEngine;
using Xunit;

public class EndTests
{
    [Fact]
    public void BringingDownTheEnemyDropsItsHeroAndWinsTheLevel()
    {
        Play.Battle(1);
        // Tapping the two player towers chooses them; four taps on the enemy tower then bring it
        // down.
        Play.Send("LoadData/PlayerTowers/0", "OnMouseDown");
        Play.Send("LoadData/PlayerTowers/1", "OnMouseDown");
        for (int i = 0; i < 4; i++)
            Play.Send("LoadData/EnemyTowers/0", "OnMouseDown");
        Assert.True(Play.Enemy(0).isDead);
        Assert.False(LoadData.THIS.towerEnemys[0].activeSelf);
        // The game is IDLE right after the tower falls; the win is declared only after the wait
        // below.
        Assert.Equal(GameState.IDLE, LevelManager.THIS.gameState);
        Assert.False(Play.Find("EnemyFloor").activeSelf);
        Assert.Contains("sound: towerBreaks", Play.Printed());

        StandIn.Wait(2f);
        Assert.Equal(GameState.WIN, LevelManager.THIS.gameState);
        Assert.Contains("sound: win", Play.Printed());
        Assert.False(LoadData.THIS.enemysCharacter.activeSelf);
        Assert.True(Play.Find("UI/EndGame").activeSelf);
        Assert.Equal("You Win", Play.Text("UI/EndGame/State"));
        // A win moves the saved level on from 1 to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("2", Play.Text("UI/EndGame/Level"));
        // (60 + 3 x 2) coins for both towers standing, plus 30.
        Assert.Equal("96", Play.Text("UI/EndGame/CoinsShow/Coins"));
        // The saved coins grow by the same 96 the panel shows.
        Assert.Equal(99999999 + 96, PlayerPrefs.GetInt("YourCoins"));
        Assert.True(PlayerPrefs.GetInt("YourStar") >= 3);
        Assert.True(Play.Find("UI/EndGame/NextLevel").activeSelf);
        Assert.False(Play.Find("UI/EndGame/PlayAgain").activeSelf);
    }

    [Fact]
    public void WinCoinsAndStarsFollowTheStandingTowersAndTheSeventhWinAsksForARating()
    {
        // The enemy's tower is of type 0 too: it falls to one big hit.
        Play.Battle(1, ("TowerHealth0", 1000), ("ShowRate", 6));
        Play.Player(1).TakeDame(1000);
        Play.Player(0).TakeDame(500);
        Play.Enemy(0).TakeDame(1000);
        StandIn.Wait(2f);
        // One of two towers standing: (60 + 6) / 2 + 30 coins; half of its health of the two
        // towers' 2000 gives (int)(0.25 x 3 + 1) = 1 star.
        Assert.Equal("63", Play.Text("UI/EndGame/CoinsShow/Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("YourStar"));
        Assert.True(Play.Find("UI/EndGame/RateUs").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("ShowRate"));
    }

    [Fact]
    public void TheLastPlayerTowerFallingLosesTheBattle()
    {
        Play.Battle(1);
        // Losing one of two equal towers leaves the game in PLAY and the player bar at half.
        Play.Player(0).TakeDame(Play.Player(0).currentHealth);
        Assert.Equal(GameState.PLAY, LevelManager.THIS.gameState);
        Assert.False(Play.Find("UI/EndGame").activeSelf);
        Assert.Equal(new[] { 1 }, LevelManager.THIS.listPlayersLiving.ToArray());
        Assert.Equal(0.5f, Play.Fill("UI/PlayerBar"));

        Play.Player(1).TakeDame(1000);
        Assert.Equal(GameState.LOSE, LevelManager.THIS.gameState);
        Assert.Contains("sound: lose", Play.Printed());
        Assert.Equal("You Lose", Play.Text("UI/EndGame/State"));
        // A loss pays between 15 and 29 coins, so only that range and a panel showing the same
        // amount are checked.
        int coins = PlayerPrefs.GetInt("YourCoins") - 99999999;
        Assert.InRange(coins, 15, 29);
        Assert.Equal(coins.ToString(), Play.Text("UI/EndGame/CoinsShow/Coins"));
        Assert.True(Play.Find("UI/EndGame/PlayAgain").activeSelf);
        Assert.False(Play.Find("UI/EndGame/NextLevel").activeSelf);
        // A loss leaves the saved level at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
    }

    [Fact]
    public void OnlyTheLastEnemyTowerTakesAwayTheHerosFloor()
    {
        Play.Battle(6); // two enemy towers
        // Destroying one of the two enemy towers keeps the floor and the hero; only the last one
        // takes them away.
        Play.Enemy(1).TakeDame(100000);
        Assert.Equal(GameState.PLAY, LevelManager.THIS.gameState);
        Assert.True(Play.Find("EnemyFloor").activeSelf);
        StandIn.Wait(1f);
        Assert.True(LoadData.THIS.enemysCharacter.activeSelf);
        Play.Enemy(0).TakeDame(100000);
        Assert.Equal(GameState.IDLE, LevelManager.THIS.gameState);
        Assert.False(Play.Find("EnemyFloor").activeSelf);
    }

    [Fact]
    public void PauseStopsTheBattleUntilResume()
    {
        Play.Battle(1);
        Play.Send("LoadData/PlayerTowers/0", "OnMouseDown");
        // Losing focus pauses the game: time stops and an interstitial is shown.
        StandIn.Broadcast("OnApplicationFocus", false);
        Assert.Equal(GameState.PAUSE, LevelManager.THIS.gameState);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Pause", Play.Text("UI/EndGame/State"));
        Assert.True(Play.Find("UI/EndGame/Resume").activeSelf);
        Assert.Contains("Chartboost: interstitial shown", Play.Printed());
        int health = Play.Player(0).currentHealth + Play.Player(1).currentHealth;
        float power = Play.Fill("UI/PowerBar");
        StandIn.Wait(5f);
        // Play.Printed returns only what was printed since its previous call, so this covers just
        // the paused 5 seconds.
        Assert.DoesNotContain("machineShoot", Play.Printed());
        Assert.Equal(health, Play.Player(0).currentHealth + Play.Player(1).currentHealth);
        Assert.Equal(power, Play.Fill("UI/PowerBar"));
        // A tap with a tower chosen does not attack while paused.
        Play.Send("LoadData/EnemyTowers/0", "OnMouseDown");
        Assert.Equal(1f, Play.Fill("UI/EnemyBar"));

        Play.Send("LevelManager", "ResumeClicked");
        Assert.Equal(GameState.PLAY, LevelManager.THIS.gameState);
        // After a resume, shots are heard again within 1.5 seconds.
        StandIn.Wait(1.5f);
        Assert.False(Play.Find("UI/EndGame").activeSelf);
        Assert.Contains("machineShoot", Play.Printed());

        // An application pause has the same effect as losing focus.
        StandIn.Broadcast("OnApplicationPause", true);
        Assert.Equal(GameState.PAUSE, LevelManager.THIS.gameState);
    }

    [Fact]
    public void EndPanelButtonsLoadTheNextLevelAndTheMenus()
    {
        Play.Battle(1);
        Play.Enemy(0).TakeDame(1000);
        StandIn.Wait(2f);
        // TrainsitionScene with true loads the next level a little after a second.
        Play.Send("LevelManager", "TrainsitionScene", true);
        StandIn.Wait(1.1f);
        Assert.Contains("scene: MainGame", Play.Printed());
        StandIn.Wait(1f);
        Assert.Equal("Level : 2", LevelManager.THIS.levelText.text);
        // Levels/2.txt: the tower's gun is now the canon only.
        Assert.False(Play.Find("LoadData/EnemyTowers/0/Gun0").activeSelf);
        Assert.True(Play.Find("LoadData/EnemyTowers/0/Gun1").activeSelf);

        Play.Send("LevelManager", "PauseGame");
        // With true the end panel goes to the menu scene, whose menu music starts. One more step
        // then shows the main menu rather than the store.
        Play.Send("LevelManager", "LoadMainMenuOrLoadShop", true);
        StandIn.Wait(1.1f);
        Assert.Contains("scene: Begin", Play.Printed());
        Assert.Equal("MenuMusic", Musics.THIS.musicAudioSource.clip.name);
        StandIn.Step();
        Assert.True(Play.Find("Canvas/MainMenu").activeSelf);
        Assert.False(Play.Find("Canvas/Store").activeSelf);
    }

    [Theory]
    [InlineData(5, 0, true)]
    [InlineData(5, 1, false)]
    [InlineData(4, 0, false)]
    public void EndPanelStoreOpensTheStoreWithAnInterstitialEveryFifthLevel(int level, int noAds, bool interstitial)
    {
        // Only level 5 with NoAds at 0 gets the interstitial; NoAds at 1 or level 4 go straight to
        // the store.
        Play.Battle(level, ("NoAds", noAds));
        Play.Send("LevelManager", "PauseGame");
        // Clears the log so that the checks below see only the store button's output.
        Play.Printed();
        Play.Send("LevelManager", "LoadMainMenuOrLoadShop", false);
        StandIn.Wait(1.1f);
        string printed = Play.Printed();
        // The trailing newline matches the whole printed line rather than a longer one.
        Assert.Equal(interstitial, printed.Contains("hackyhack: show interstitial\n"));
        Assert.Equal(interstitial, printed.Contains("Chartboost: interstitial shown"));
        StandIn.Step();
        Assert.True(Play.Find("Canvas/Store").activeSelf);
        Assert.False(Play.Find("Canvas/MainMenu").activeSelf);
    }
}
