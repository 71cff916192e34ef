/*
 * When the game launches, it shows the daily gift panel if a gift is due. Taking the gift pays
 * coins once, clears the Gift flag and schedules a notification 86400 seconds, or 24 hours, ahead.
 * A later launch shows the gift again once the saved last open time is more than 24 hours back.
 */
using System;
using UnityEngine;
using Xunit;

public class GiftTests
{
    [Fact]
    public void TakingTheGiftPaysCoinsAndSchedulesTheNextOne()
    {
        Play.Launch();
        Assert.True(Play.Find("Canvas/DailyGift/Panel").activeSelf);
        Play.Send("Canvas/DailyGift", "TakeGift", 1);
        // The second take is ignored, so only the Coins1 text shows a payment.
        Play.Send("Canvas/DailyGift", "TakeGift", 2); // one gift only
        StandIn.Wait(1.1f);
        int added = PlayerPrefs.GetInt("YourCoins") - 99999999;
        Assert.Contains(added, new[] { 50, 100, 150 });
        Assert.Equal(added.ToString(), Play.Text("Canvas/DailyGift/Panel/Coins1"));
        Assert.True(Play.Find("Canvas/DailyGift/Panel/Coins1").activeSelf);
        Assert.False(Play.Find("Canvas/DailyGift/Panel/Coins2").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Gift"));
        // The notification comes 86400 seconds, or 24 hours, after the gift is taken.
        Assert.Equal(86400, LocalNotification.scheduled[1].delay);
        StandIn.Wait(2f);
        Assert.False(Play.Find("Canvas/DailyGift/Panel").activeSelf);
    }

    [Theory]
    [InlineData(25, true)]
    [InlineData(20, false)]
    public void TheGiftComesBackTwentyFourHoursAfterTheLastOne(int hoursAgo, bool shown)
    {
        Play.Launch();
        PlayerPrefs.SetInt("Gift", 0);
        // The last open time is saved as a DateTime string. At 25 hours ago the gift is due again;
        // at 20 hours it is not.
        PlayerPrefs.SetString("OpenLastDay", DateTime.Now.AddHours(-hoursAgo).ToString());
        PlayerPrefs.Save();
        Play.Launch(firstLaunch: false);
        Assert.Equal(shown, Play.Find("Canvas/DailyGift/Panel").activeSelf);
        Assert.Equal(shown ? 1 : 0, PlayerPrefs.GetInt("Gift"));
    }
}
