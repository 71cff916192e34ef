/*
 * Checks start-up and object pooling through Play.Launch, which boots the Loading scene against
 * one PlayerPrefs file kept for the whole test. The first test relaunches without deleting that
 * file, so saved values must survive. The second asks LoadData for pooled bullets by type and
 * tracks which copy comes back as copies become active.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchWritesTheDefaultsOnceAndOpensBegin()
    {
        Play.Launch();
        string printed = Play.Printed();
        Assert.True(printed.IndexOf("scene: Loading") < printed.IndexOf("scene: Begin"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("0/1", PlayerPrefs.GetString("TowerCharacter0"));
        Assert.Equal(150, PlayerPrefs.GetInt("TowerHealth0"));

        Assert.Contains("sound: MenuMusic", printed);

        // A later launch keeps what was saved, the muted sound too.
        PlayerPrefs.SetInt("CurrentLevel", 4);
        PlayerPrefs.SetInt("Sound", 0);
        PlayerPrefs.Save();
        Play.Launch(firstLaunch: false);
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(0f, FXSounds.THIS.fxSound.volume);
        Assert.Equal(0f, Musics.THIS.musicAudioSource.volume);
        Assert.DoesNotContain("sound:", Play.Printed());
    }
}

public class LoadDataTests
{
    [Fact]
    public void PoolsHandBackAnInactiveCopyAndMakeAnotherWhenAllAreInUse()
    {
        Play.Launch();
        GameObject bullet = LoadData.THIS.GetObjectPoolingBullet(2);
        Assert.False(bullet.activeSelf);
        Assert.Same(LoadData.THIS.parentOther, bullet.transform.parent);
        Assert.NotNull(bullet.GetComponent<BulletCanonController>());
        // While the copy stays inactive, asking again returns that same object rather than a new
        // one.
        Assert.Same(bullet, LoadData.THIS.GetObjectPoolingBullet(2));

        bullet.GetComponent<BulletCanonController>().target = LoadData.THIS.towerPlayers[0];
        bullet.SetActive(true);
        // The only type 2 copy is now active, so the pool must make another; type 1 draws from a
        // different pool.
        GameObject another = LoadData.THIS.GetObjectPoolingBullet(2);
        Assert.NotSame(bullet, another);
        Assert.NotSame(another, LoadData.THIS.GetObjectPoolingBullet(1));
        bullet.SetActive(false);
        Assert.Same(bullet, LoadData.THIS.GetObjectPoolingBullet(2));
    }
}
