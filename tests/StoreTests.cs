/*
 * Exercises the store panel: ad steps, each needing a count of watched ads before its Get It
 * reward, and real-money items bought through OpenIAB. OpenStore launches fresh, waits 1 s and
 * lets the panel run its start-up step; a fresh launch shows 99999999 coins, the base every reward
 * adds to. Ad progress lives in PlayerPrefs under AdsClicked and GetCoinClickedAds keys per step,
 * so tests set those keys to jump to a later step.
 */
using OnePF;
using UnityEngine;
using Xunit;

public class StoreTests
{
    static void OpenStore()
    {
        Play.Launch();
        StandIn.Wait(1f); // the ad manager polls the cached rewarded video
        Play.Find("Canvas/Store").SetActive(true);
        StandIn.Step();
    }

    /// <summary>
    /// Reads an ad step's counter text, either watched/needed or Max.
    /// </summary>
    static string Count(int ad)
    {
        return Play.Text("Canvas/Store/AdsStore/Ad" + ad + "/Count");
    }

    [Fact]
    public void WatchingAdsAdvancesTheCounterAndGetItPays()
    {
        OpenStore();
        Assert.Equal("99999999", Play.Text("Canvas/Store/Coins"));
        Assert.Equal("0/5", Count(0));
        Assert.True(Play.Get<UnityEngine.UI.Button>("Canvas/Store/AdsStore/Ad0").interactable);
        for (int i = 1; i <= 4; i++)
        {
            Play.Send("Canvas/Store", "ShowAdsGetCoins", 0);
            Assert.Equal(i + "/5", Count(0));
        }
        Assert.Contains("CB didCompleteRewardedVideo", Play.Printed());
        // The fifth ad reaches the step's 5, turning the counter to Max and showing Get It;
        // claiming pays 750 and closes the store after 0.3 s.
        Play.Send("Canvas/Store", "ShowAdsGetCoins", 0);
        Assert.Equal("Max", Count(0));
        Assert.True(Play.Find("Canvas/Store/AdsStore/Ad0/GetIt").activeSelf);

        Play.Send("Canvas/Store", "ButtonGetItClicked", 0);
        Assert.Equal(99999999 + 750, PlayerPrefs.GetInt("YourCoins"));
        Assert.Equal((99999999 + 750).ToString(), Play.Text("Canvas/Store/Coins"));
        StandIn.Wait(0.3f);
        Assert.False(Play.Find("Canvas/Store").activeSelf);

        // The next visit offers the second step.
        Play.Launch(firstLaunch: false);
        StandIn.Wait(1f);
        Play.Find("Canvas/Store").SetActive(true);
        Assert.Equal("Max", Count(0));
        Assert.Equal("0/20", Count(1));
    }

    [Theory]
    [InlineData(2, "3/40")]
    [InlineData(5, "3/150")]
    [InlineData(6, "Max")]
    public void EachAdStepShowsItsCountAfterTheStepsBeforeItAreMax(int stepsTaken, string shown)
    {
        Play.Launch();
        // Steps before stepsTaken are marked claimed and the current step has 3 ads watched; with
        // 6, steps 0 to 5 are all claimed and step 5 shows Max.
        for (int i = 0; i < stepsTaken; i++)
            PlayerPrefs.SetInt("GetCoinClickedAds" + i, 1);
        PlayerPrefs.SetInt("AdsClicked" + System.Math.Min(stepsTaken, 5), 3);
        StandIn.Wait(1f);
        Play.Find("Canvas/Store").SetActive(true);
        for (int i = 0; i < stepsTaken; i++)
            Assert.Equal("Max", Count(i));
        Assert.Equal(shown, Count(System.Math.Min(stepsTaken, 5)));
    }

    [Fact]
    public void AStepWithEnoughAdsWatchedOffersGetItAtOnce()
    {
        Play.Launch();
        PlayerPrefs.SetInt("GetCoinClickedAds0", 1);
        // Step 1 already at its 20 offers Get It on opening, paying 1500.
        PlayerPrefs.SetInt("AdsClicked1", 20);
        StandIn.Wait(1f);
        Play.Find("Canvas/Store").SetActive(true);
        Assert.True(Play.Find("Canvas/Store/AdsStore/Ad1/GetIt").activeSelf);
        Play.Send("Canvas/Store", "ButtonGetItClicked", 1);
        Assert.Equal(99999999 + 1500, PlayerPrefs.GetInt("YourCoins"));
    }

    [Fact]
    public void RealMoneyPricesAndAPurchaseThatIsNotPaidAddsNothing()
    {
        OpenStore();
        Play.Send("Canvas/Store", "ShowRealStore");
        Assert.True(Play.Find("Canvas/Store/RealStore").activeSelf);
        Assert.False(Play.Find("Canvas/Store/AdsStore").activeSelf);
        Assert.Equal("$ 2.99", Play.Text("Canvas/Store/RealStore/Price1"));
        Assert.Equal("$ 19.99", Play.Text("Canvas/Store/RealStore/Price4"));

        // Without accepted payment the purchase fails within three steps and the coins stay as
        // they were.
        Play.Send("Canvas/Store", "BuyItem", 1);
        StandIn.Step(3);
        Assert.Contains("purchaseFailedEvent", Play.Printed());
        Assert.Equal(99999999, PlayerPrefs.GetInt("YourCoins"));

        Play.Send("Canvas/Store", "BackClicked");
        StandIn.Wait(0.3f);
        Assert.False(Play.Find("Canvas/Store").activeSelf);
    }

    [Fact]
    public void APaidPurchaseIsConsumedAndAddsItsCoins()
    {
        OpenStore();
        // The finally block resets the flag because engine state is global across tests, which run
        // one at a time.
        OpenIAB.standInAcceptsPayment = true;
        try
        {
            Play.Send("Canvas/Store", "BuyItem", 2);
            StandIn.Step(3);
            Assert.Equal(99999999 + 10000, PlayerPrefs.GetInt("YourCoins"));
            Assert.Equal((99999999 + 10000).ToString(), Play.Text("Canvas/Store/Coins"));
            // Item 2 was worth 10000 coins, while item 0 sets NoAds.
            Play.Send("Canvas/Store", "BuyItem", 0);
            StandIn.Step(3);
            Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
        }
        finally
        {
            OpenIAB.standInAcceptsPayment = false;
        }
    }
}
