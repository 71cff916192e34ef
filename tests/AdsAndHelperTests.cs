using UnityEngine;
using Xunit;

public class AdsAndHelperTests
{
    [Fact]
    public void AdManagerCachesAtLaunchAndTheBonusButtonShowsARewardedVideo()
    {
        Play.Battle(1);
        string printed = Play.Printed();
        Assert.Contains("CB didCacheInterstitial", printed);
        Assert.Contains("CB didCacheRewardedVideo", printed);
        Assert.Contains("siwedw: billingSupportedEvent", printed);
        Assert.True(ChartboostManager.instance.HasRewardedVideo());

        Play.Enemy(0).TakeDame(1000);
        StandIn.Wait(2f);
        Play.Find("UI/EndGame/BonusCoins").SetActive(true);
        Assert.True(Play.Get<UnityEngine.UI.Button>("UI/EndGame/BonusCoins").interactable);
        Play.Send("UI/EndGame/BonusCoins", "ClickWatchAds");
        printed = Play.Printed();
        Assert.Contains("Chartboost: rewarded video shown", printed);
        Assert.Contains("hackyhack: rewarded video success", printed);
        StandIn.Wait(0.3f);
        Assert.False(Play.Find("UI/EndGame/BonusCoins").activeSelf);
        // Auto caching has the next video ready.
        Assert.True(ChartboostManager.instance.HasRewardedVideo());
    }

    [Fact]
    public void AnimationEventHelpersHideAndCalmTheirObjects()
    {
        Play.Battle(1);
        StandIn.Wait(0.2f); // the first shot puts the enemy hero in state 2
        Assert.Equal(2, LevelManager.THIS.animEnemyCharacter.GetInteger("State"));
        StandIn.Wait(1f); // its clip ends by calling ChangeState
        Assert.Equal(0, LevelManager.THIS.animEnemyCharacter.GetInteger("State"));

        // The tower's break effect hides itself at the end of its clip.
        Play.Enemy(0).TakeDame(1000);
        GameObject effect = LoadData.THIS.parentOther.Find("TowerBreak").gameObject;
        Assert.True(effect.activeSelf);
        StandIn.Wait(1f);
        Assert.False(effect.activeSelf);
    }
}
