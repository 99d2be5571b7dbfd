/*
 * Drives the Letter scene through the test player and checks what it saves, reports to analytics
 * and shows. Each test seeds preferences first, then StartLetter selects candidate 1 and loads the
 * scene, so any flag must be saved before that call. Scroll position decides which buttons appear,
 * and taps go to the named handlers.
 */
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

public class LetterTests : GameTest
{
    /// <summary>
    /// Saves a selected candidate before loading so the scene has one on start, and returns the
    /// scene's LetterManager so tests can check its fields directly.
    /// </summary>
    LetterManager StartLetter()
    {
        PlayerPrefsHelper.SaveSelectedCandidateID(1);
        Start("Letter");
        return Find<LetterManager>();
    }

    [Fact]
    public void LetterShowsOnceOffersCloseAndBuyAtTheBottomAndOpens()
    {
        PlayerPrefsHelper.SaveIsLetterEnable(true);
        var letter = StartLetter();
        // A short wait lets the scene start; showing the letter clears the enable flag so it shows
        // once, and logs Letter:Enable as the first design event.
        Player.Wait(0.1f);
        Assert.False(PlayerPrefsHelper.LoadIsLetterEnable());
        Assert.Equal("Letter:Enable", GameAnalytics.DesignEvents[0]);

        // Halfway down, the close and buy buttons stay hidden; near the bottom (0.02) both appear,
        // while read does not because the pack is not owned.
        Player.Scroll(0.5f);
        Assert.False(letter.Btn_Close.activeSelf || letter.Btn_Buy.activeSelf);
        Player.Scroll(0.02f);
        Assert.True(letter.Btn_Close.activeSelf && letter.Btn_Buy.activeSelf && !letter.Btn_Read.activeSelf);

        Player.Tap("EnvelopeOpenClick");
        Player.Wait(1);
        Assert.True(PlayerPrefsHelper.LoadIsReadLetter());
        Assert.Same(letter.EnvelopeCoverBack, letter.EnvelopeCover.GetComponent<UnityEngine.UI.Image>().sprite);

        // With no paid answer set up, the store logs the request as unpaid, so the thanks panel
        // stays hidden.
        Assert.Contains("Store purchase novicepackage: unpaid", Output(() => Player.Tap("BuyProduct_NovicePackage")));
        Assert.Equal("Letter:Action:Purchase:Click", GameAnalytics.DesignEvents[^1]);
        Assert.False(letter.Panel_Thanks.activeSelf);
    }

    [Fact]
    public void OwnerOfTheNovicePackIsOfferedReadAndNotAskedToBuy()
    {
        PlayerPrefsHelper.SaveIsBuyIsPurchasedNewbie(true);
        var letter = StartLetter();
        // Owning the pack swaps close and buy for read, and tapping buy then sends nothing to the
        // store.
        Player.Scroll(0);

        Assert.True(letter.Btn_Read.activeSelf && !letter.Btn_Close.activeSelf && !letter.Btn_Buy.activeSelf);
        Assert.DoesNotContain("Store purchase", Output(() => Player.Tap("BuyProduct_NovicePackage")));
    }

    [Fact]
    public void PaidNovicePackShowsTheThanksPanel()
    {
        var letter = StartLetter();
        Player.Scroll(0);
        // Answering paid before the tap makes the purchase succeed: half a second later the thanks
        // panel is fully faded in and 10000 tickets are saved, and a second tap sends no request.
        Store.BillingStore.AnswerPaidForTests(true);
        Player.Tap("BuyProduct_NovicePackage");
        Player.Wait(0.5f);

        Assert.True(letter.Panel_Thanks.activeSelf);
        Assert.Equal(1, Player.Find("Panel_Thanks/Thanks").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(10000, PlayerPrefsHelper.LoadTicket());
        Assert.DoesNotContain("Store purchase", Output(() => Player.Tap("BuyProduct_NovicePackage")));
    }

    [Theory]
    [InlineData("BackClick", false, "Menu", "Letter:Action:Close")]
    [InlineData("ReadClick", true, "Menu", "Letter:Action:Read")]
    [InlineData("MenuClick", false, "Menu", "Letter:Enable")]
    [InlineData("UpgradeClick", false, "Upgrade", "Letter:Enable")]
    public void ExitsLeadToTheirScenes(string exit, bool ownsPack, string scene, string lastEvent)
    {
        // Read only appears for owners, so that row sets ownsPack; the menu and upgrade exits log
        // no new event, which leaves Letter:Enable last.
        PlayerPrefsHelper.SaveIsBuyIsPurchasedNewbie(ownsPack);
        StartLetter();
        Player.Scroll(0);
        Player.Tap(exit);

        Assert.Equal(scene, EngineHost.SceneName);
        Assert.Equal(lastEvent, GameAnalytics.DesignEvents[^1]);
    }

    [Fact]
    public void SocialLinksOpenTheirUrls()
    {
        StartLetter();

        // Output captures the log where opened URLs are written, so each social button is checked
        // against its exact target.
        Assert.Contains("OpenURL fb://profile/100000000000001", Output(() => Player.Tap("NavigationToFB")));
        Assert.Contains("OpenURL instagram://user?username=example.user", Output(() => Player.Tap("NavigationToIG")));
    }
}
