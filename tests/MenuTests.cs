/*
 * Drives the menu canvases by switching objects on and off and sending the messages the buttons
 * send, then reads texts, fills, saved values and printed scene names. OpenPlayMenu goes from the
 * main menu to the play menu directly and calls StandIn.Step so the play menu's start-up code runs
 * before its texts are read. A click is usually followed by StandIn.Wait, since panels hide and
 * scenes load only after a delay.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    static void OpenPlayMenu()
    {
        Play.Find("Canvas/MainMenu").SetActive(false);
        Play.Find("Canvas/PlayMenu").SetActive(true);
        StandIn.Step();
    }

    [Fact]
    public void FirstPlayShowsTheHelpWhoseClosingStartsTheBattle()
    {
        Play.Launch();
        PlayerPrefs.SetInt("YourStar", 153);
        OpenPlayMenu();
        Assert.Equal("1", Play.Text("Canvas/PlayMenu/Level"));
        Assert.Equal("Poins : 153", Play.Text("Canvas/PlayMenu/Points"));
        Assert.Equal(0.3f, Play.Fill("Canvas/PlayMenu/StarBar"));

        // On a first launch FirstGame reads 0, so Play opens the help instead of loading the
        // battle.
        Play.Send("Canvas/PlayMenu", "ClickedLoadScene");
        Assert.True(Play.Find("Canvas/Help").activeSelf);
        Assert.False(Play.Find("Canvas/PlayMenu").activeSelf);
        Assert.Equal("Tap your towers to choose them, then tap an enemy tower to attack it.", Play.Text("Canvas/Help/Text"));
        // The pages stop at the first and the last.
        Play.Send("Canvas/Help/Pages", "PreviousScreen");
        // One PreviousScreen on page 0 and five NextScreen calls leave the pager clamped at page
        // 3, its last, showing the last page's text.
        for (int i = 0; i < 5; i++)
            Play.Send("Canvas/Help/Pages", "NextScreen");
        Assert.Equal(3, Play.Get<ScrollSnapRect>("Canvas/Help/Pages")._currentPage);
        Assert.Equal("Bring down every enemy tower to win the level.", Play.Text("Canvas/Help/Text"));

        Play.Find("Canvas/Help").SetActive(false);
        Assert.True(Play.Find("Canvas/PlayMenu").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstGame"));
        // Clears earlier output so the check after the wait sees only lines printed during it.
        Play.Printed();
        StandIn.Wait(0.6f);
        Assert.Contains("scene: MainGame", Play.Printed());
    }

    [Fact]
    public void HelpOpenedAgainStartsOnItsFirstPageAndClosesToThePlayMenu()
    {
        Play.Launch();
        Play.Find("Canvas/Help").SetActive(true);
        Play.Send("Canvas/Help/Pages", "NextScreen");
        // Help opened outside the play flow closes back to the play menu without starting a battle
        // or touching FirstGame.
        Play.Find("Canvas/Help").SetActive(false);
        Assert.True(Play.Find("Canvas/PlayMenu").activeSelf);
        StandIn.Wait(1f);
        Assert.DoesNotContain("scene: MainGame", Play.Printed());
        Assert.Equal(0, PlayerPrefs.GetInt("FirstGame"));

        // Reopening resets the pager to page 0 even though it was left on page 1.
        Play.Find("Canvas/Help").SetActive(true);
        Assert.Equal(0, Play.Get<ScrollSnapRect>("Canvas/Help/Pages")._currentPage);
        Assert.Equal("Tap your towers to choose them, then tap an enemy tower to attack it.", Play.Text("Canvas/Help/Text"));
    }

    [Fact]
    public void LaterPlayShowsTheLoadingScreenThenTheBattle()
    {
        Play.Launch();
        // FirstGame 2 marks a player past the first game, so Play skips the help and shows the
        // spinner and the first loading background.
        PlayerPrefs.SetInt("FirstGame", 2);
        OpenPlayMenu();
        Play.Send("Canvas/PlayMenu", "ClickedLoadScene");
        Assert.False(Play.Find("Canvas/Help").activeSelf);
        Assert.True(Play.Find("Spinner").activeSelf);
        Assert.True(Play.Find("LoadBackgrounds/Background0").activeSelf);
        StandIn.Wait(0.4f);
        // The scene change lands between 0.4 s and 0.6 s after the click.
        Assert.DoesNotContain("scene: MainGame", Play.Printed());
        StandIn.Wait(0.2f);
        Assert.Contains("scene: MainGame", Play.Printed());
    }

    [Fact]
    public void PlayMenuOpensTheStoreGoesBackAndRefusesPlayWithFriends()
    {
        Play.Launch();
        OpenPlayMenu();
        Play.Send("Canvas/PlayMenu", "VsFriends");
        Assert.True(Play.Find("Canvas/PopUp").activeSelf);
        Assert.Equal("Playing with friends is not available yet", Play.Text("Canvas/PopUp/Text"));

        Play.Send("Canvas/PlayMenu", "ClickShopping");
        Play.Send("Canvas/PlayMenu", "ClickedBack"); // one button a time until the canvas hides
        StandIn.Wait(0.3f);
        Assert.True(Play.Find("Canvas/Store").activeSelf);
        Assert.False(Play.Find("Canvas/PlayMenu").activeSelf);
        Assert.False(Play.Find("Canvas/MainMenu").activeSelf);

        // Opened again from the store state, the play menu's Back alone returns to the main menu
        // after 0.3 s.
        OpenPlayMenu();
        Play.Send("Canvas/PlayMenu", "ClickedBack");
        StandIn.Wait(0.3f);
        Assert.True(Play.Find("Canvas/MainMenu").activeSelf);
        Assert.False(Play.Find("Canvas/PlayMenu").activeSelf);
    }

    [Fact]
    public void HeroCarouselStartsOnTheSavedHeroShowsNamesAndPriceAndBuys()
    {
        Play.Launch();
        PlayerPrefs.SetInt("Hero", 1);
        PlayerPrefs.SetInt("YourCoins", 9000);
        Play.Find("Canvas/ChooseHero").SetActive(true);
        StandIn.Step();
        Assert.Equal("Warrior", Play.Text("Canvas/ChooseHero/TopName"));
        Assert.Equal("Ice", Play.Text("Canvas/ChooseHero/BottomName"));
        Assert.Equal("100", Play.Text("Canvas/ChooseHero/Price"));

        // Three pages on from hero 1 is hero 4, the Undead at 5000 coins.
        Play.Send("Canvas/ChooseHero/Heroes", "NextScreen");
        Play.Send("Canvas/ChooseHero/Heroes", "NextScreen");
        Play.Send("Canvas/ChooseHero/Heroes", "NextScreen");
        StandIn.Step();
        Assert.Equal("Undead", Play.Text("Canvas/ChooseHero/TopName"));
        Assert.Equal("5000", Play.Text("Canvas/ChooseHero/Price"));

        // Buying saves Hero 4, leaves 9000 - 5000 = 4000 coins and sets PaysCharacter4 to 0, so
        // the hero costs nothing afterwards.
        Play.Send("Canvas/ChooseHero", "ClickChooseCharacter");
        Assert.Equal(4, PlayerPrefs.GetInt("Hero"));
        Assert.Equal(4000, PlayerPrefs.GetInt("YourCoins"));
        Assert.Equal(0, PlayerPrefs.GetInt("PaysCharacter4"));
        StandIn.Wait(0.3f);
        Assert.False(Play.Find("Canvas/ChooseHero").activeSelf);

        // It opens again on the hero just bought, now free.
        Play.Find("Canvas/ChooseHero").SetActive(true);
        StandIn.Step();
        Assert.Equal("Undead", Play.Text("Canvas/ChooseHero/TopName"));
        Assert.Equal("0", Play.Text("Canvas/ChooseHero/Price"));
        Play.Send("Canvas/ChooseHero", "BackClicked");
        StandIn.Wait(0.3f);
        Assert.False(Play.Find("Canvas/ChooseHero").activeSelf);
    }

    /// <summary>
    /// Each row opens the carousel on page hero with the orc's price saved as 500; popup is the
    /// index in the popup's stringInformations of the expected refusal, or -1 when the purchase
    /// goes through.
    /// </summary>
    [Theory]
    [InlineData(2, 9, 99999, 5)]   // the orc is locked before level 10, whatever the coins
    [InlineData(2, 10, 499, 2)]    // then its price counts
    [InlineData(2, 10, 500, -1)]   // and it is bought
    [InlineData(3, 1, 7999, 2)]    // 8000 coins for the wizard
    public void HeroChoiceFollowsTheLevelLockAndTheCoins(int hero, int level, int coins, int popup)
    {
        Play.Launch();
        PlayerPrefs.SetInt("CurrentLevel", level);
        PlayerPrefs.SetInt("YourCoins", coins);
        PlayerPrefs.SetInt("PaysCharacter2", 500);
        Play.Find("Canvas/ChooseHero").SetActive(true);
        for (int i = 0; i < hero; i++)
            Play.Send("Canvas/ChooseHero/Heroes", "NextScreen");
        StandIn.Step();
        Play.Send("Canvas/ChooseHero", "ClickChooseCharacter");
        Assert.Equal(popup >= 0, Play.Find("Canvas/PopUp").activeSelf);
        if (popup >= 0)
            Assert.Equal(Play.Get<PopUpController>("Canvas/PopUp").stringInformations[popup], Play.Text("Canvas/PopUp/Text"));
        // A refusal keeps Hero at its default 0 and the coins untouched; a purchase saves the hero
        // and, with exactly 500 coins for the orc, leaves 0.
        Assert.Equal(popup >= 0 ? 0 : hero, PlayerPrefs.GetInt("Hero"));
        Assert.Equal(popup >= 0 ? coins : 0, PlayerPrefs.GetInt("YourCoins"));
    }

    [Fact]
    public void CreditsCloseBackToSettings()
    {
        Play.Launch();
        Play.Find("Canvas/Credits").SetActive(true);
        // ClosePanel hands back to the Settings panel, not the main menu.
        Play.Send("Canvas/Credits", "ClosePanel");
        Assert.True(Play.Find("Canvas/Settings").activeSelf);
        Assert.False(Play.Find("Canvas/Credits").activeSelf);
    }
}
