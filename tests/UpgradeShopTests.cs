/*
 * Plays the upgrade list, upgrade detail and shop scenes through taps and waits, checking both the
 * saved player data and the on-screen text. Each test first writes the state it needs through
 * PlayerPrefsHelper or SaveMatch, then starts a scene and waits for it to settle before reading
 * the UI. Upgrades are checked against a candidate captured before the scene starts, so every stat
 * change can be asserted as an exact delta. Purchases go through a billing store that answers
 * unpaid until the test switches it to paid, which lets the same tap cover both the refused and
 * the granted path.
 */
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeShopTests : GameTest
{
    [Fact]
    public void UpgradeListShowsAllCandidatesAndOpensOnlyUnlockedOnes()
    {
        // Saving a match for candidate 3 with two wins is what the assertions below expect to see:
        // the win count on item 3 and its selection mark.
        SaveMatch(3, c => c.win = 2);
        Start("Upgrade");
        Player.Wait(1);

        Assert.Equal(new[] { "1", "1", "1", "1", "1", "1", "1" }, Enumerable.Range(0, 7).Select(id => Text("Item_" + id + "/TextLevel")));
        Assert.Equal("2", Text("Item_3/TextWin"));
        // Candidate 1 costs 0, while candidates 0 and 6 carry prices and are the only ones drawn
        // locked.
        Assert.Equal(new[] { "29999", "0", "59999" }, new[] { 0, 1, 6 }.Select(id => Text("Item_" + id + "/TextPrice")));
        Assert.Equal(new[] { 3 }, Enumerable.Range(0, 7).Where(id => Active("Item_" + id + "/ImageSelect")));
        Assert.Equal(new[] { 0, 6 }, Enumerable.Range(0, 7).Where(id => Active("Item_" + id + "/ImageLock")));
        var color = Player.Find("Item_4/BackgroundColor").GetComponent<Image>().color;
        Assert.Equal((0xBC / 255f, 0xBE / 255f, 0xC0 / 255f), (color.r, color.g, color.b));

        // Tapping a locked candidate keeps the list open; tapping an unlocked one opens its detail
        // and stores its ID for that scene.
        Player.Tap("Item_6/Panel_Anim/Candidate");
        Assert.Equal("Upgrade", EngineHost.SceneName);
        Player.Tap("Item_4/Panel_Anim/Candidate");
        Assert.Equal("UpgradeDetail", EngineHost.SceneName);
        Assert.Equal(4, PlayerPrefsHelper.LoadSelectedCandidateID_UpgradeDetail());

        // Restarting the scene checks the back button from a fresh list rather than from the
        // detail screen.
        Start("Upgrade");
        Player.Tap("BackClick");
        Assert.Equal("Menu", EngineHost.SceneName);
    }

    [Fact]
    public void UpgradeDetailSelectsAndUpgradesWithEnoughTickets()
    {
        PlayerPrefsHelper.SaveSelectedCandidateID(1);
        PlayerPrefsHelper.SaveSelectedCandidateID_UpgradeDetail(4);
        PlayerPrefsHelper.SaveTicket(5000);
        // Taken before the scene starts so the expected costs and stat gains come from the
        // un-upgraded candidate.
        var before = Candidates().GetCandidate(4);
        Start("UpgradeDetail");
        Player.Wait(1);
        var receiver = Find<UpgradeDetailManager>().Receiver;
        Assert.True(receiver.SelectBtn.activeSelf && !receiver.SelectedBtn.activeSelf);
        Assert.Equal(before.price_NextUpgrade.ToString(), Text("Text_UpgradePrice_Up"));

        Player.Tap("SelectClick");
        Assert.Equal(4, PlayerPrefsHelper.LoadSelectedCandidateID());
        Assert.True(receiver.SelectedBtn.activeSelf && !receiver.SelectBtn.activeSelf);

        Player.Tap("UpgradeClick");
        var after = PlayerPrefsHelper.LoadCandidate(4);
        // One upgrade from level 1: tickets drop by exactly the old next-upgrade price and each
        // stat rises by its old next-upgrade delta.
        Assert.Equal(5000 - before.price_NextUpgrade, PlayerPrefsHelper.LoadTicket());
        Assert.Equal(2, after.level);
        Assert.Equal(before.supporter + before.supporter_NextUpgrade, after.supporter);
        Assert.Equal(before.funds + before.funds_NextUpgrade, after.funds);
        Assert.NotEqual(before.supporter_NextUpgrade, after.supporter_NextUpgrade);
        var stats = new CandidateValueItem { Supporter = after.supporter, Funds = after.funds, Voterate = after.voterate };
        // The next price is recomputed from the new stats, so it must match GetNextUpgradePrice
        // fed with those stats.
        Assert.Equal(Candidates().GetNextUpgradePrice(4, stats), after.price_NextUpgrade);
        // The on-screen text updates after a delay; TextLevel shows the new level 2 while the
        // upgrade panel already offers level 3.
        Player.Wait(1);
        Assert.Equal((5000 - before.price_NextUpgrade).ToString(), Text("Text_TicketCount"));
        Assert.Equal("2", Text("TextLevel"));
        Assert.Equal("3", Text("Text_Upgrade_Level"));
        AssertShows(after.funds, "Panel_Funds");

        // Refilling tickets and restarting checks that back still returns to the list after a
        // saved upgrade.
        PlayerPrefsHelper.SaveTicket(5000);
        Start("UpgradeDetail");
        Player.Tap("UpgradeClick");
        Player.Wait(1);
        Player.Tap("BackClick");
        Assert.Equal("Upgrade", EngineHost.SceneName);
    }

    [Fact]
    public void UpgradeWithoutEnoughTicketsSpendsNothingAndShakes()
    {
        PlayerPrefsHelper.SaveSelectedCandidateID(1);
        PlayerPrefsHelper.SaveSelectedCandidateID_UpgradeDetail(1);
        PlayerPrefsHelper.SaveTicket(100);
        Start("UpgradeDetail");
        Player.Wait(1);
        var receiver = Find<UpgradeDetailManager>().Receiver;

        Player.Tap("UpgradeClick");
        // At 0.3 seconds the refused button is mid-shake, off its resting x of 0; by 0.7 seconds
        // it has settled back.
        Player.Wait(0.3f);
        Assert.NotEqual(0, ((RectTransform)receiver.UpgradeButton.transform).anchoredPosition.x);
        Player.Wait(0.4f);

        // A refused upgrade writes nothing: tickets and level stay as saved.
        Assert.Equal(100, PlayerPrefsHelper.LoadTicket());
        Assert.Equal(1, PlayerPrefsHelper.LoadCandidate(1).level);
        Assert.Equal(0, ((RectTransform)receiver.UpgradeButton.transform).anchoredPosition.x);
        // The ticket counter ends at x -35.
        Assert.Equal(-35, ((RectTransform)receiver.TotalTicket.transform).anchoredPosition.x);
    }

    [Fact]
    public void UpgradeDetailAtLevelTwentyShowsTheMaxPanel()
    {
        var candidate = Candidates().GetCandidate(2);
        // Writing level 20 into the save is enough to switch the detail scene to its max-level
        // layout.
        candidate.level = 20;
        PlayerPrefsHelper.SaveCandidate(2, candidate);
        PlayerPrefsHelper.SaveSelectedCandidateID(1);
        PlayerPrefsHelper.SaveSelectedCandidateID_UpgradeDetail(2);
        Start("UpgradeDetail");
        Player.Wait(1);

        var receiver = Find<UpgradeDetailManager>().Receiver;
        Assert.True(receiver.Image_BackgroundMaxLevel.activeSelf && receiver.Text_WhenMaxLevel.activeSelf);
        Assert.False(receiver.UpgradeButton.activeSelf || receiver.Panel_NextUpgradeLevel.activeSelf);
        Player.Tap("BackClick");
        Assert.Equal("Upgrade", EngineHost.SceneName);
    }

    [Fact]
    public void ShopShowsPacksAndGrantsTicketsOnlyWhenTheStoreAnswersPaid()
    {
        PlayerPrefsHelper.SaveSelectedCandidateID(1);
        PlayerPrefsHelper.SaveTicket(500);
        Start("UpgradeDetail");
        Player.Tap("ShopClick");
        Assert.Equal("Shop", EngineHost.SceneName);
        // Opening the shop records where it was opened from as an analytics design event.
        Assert.Equal("Shop:OpenFrom:UpgradeDetail", GameAnalytics.DesignEvents.Last());
        Player.Wait(1);
        Assert.Equal(new[] { "10000", "1000", "8000", "42000", "250000" },
            new[] { "NovicePackage", "Ticket_1000", "Ticket_8000", "Ticket_42000", "Ticket_250000" }.Select(pack => Text("Text_" + pack + "_AddTicket")));
        Assert.Equal(new[] { "3", "1", "5", "20", "100" },
            new[] { "NovicePackage", "Ticket_1000", "Ticket_8000", "Ticket_42000", "Ticket_250000" }.Select(pack => Text("Text_" + pack + "_Price")));

        // Before the store answers paid, a buy only logs the unpaid result and the balance stays
        // at 500.
        Assert.Contains("8000_ticket: unpaid", Output(() => Player.Tap("BuyProduct_Ticket_8000")));
        Assert.Equal(500, PlayerPrefsHelper.LoadTicket());

        Store.BillingStore.AnswerPaidForTests(true);
        Player.Tap("BuyProduct_Ticket_8000");
        Player.Wait(2);
        // Each pack adds its listed tickets: 500 + 8000 = 8500, then the novice pack's 10000 makes
        // 18500.
        Assert.Equal(8500, PlayerPrefsHelper.LoadTicket());
        Assert.Equal("8500", Text("Text_TotalTicket"));
        Player.Tap("BuyProduct_NovicePackage");
        Player.Wait(2);
        Assert.Equal(18500, PlayerPrefsHelper.LoadTicket());
        Assert.Equal("18500", Text("Text_TotalTicket"));
        Assert.True(PlayerPrefsHelper.LoadIsBuyIsPurchasedNewbie());
        var shop = Find<ShopManager>();
        // Once bought, the novice pack is dimmed to 0.3 alpha (compared to 3 decimal places), and
        // tapping it again starts no store purchase and leaves the balance at 18500.
        Assert.Equal(0.3f, shop.Btn_NovicePackage.GetComponent<CanvasGroup>().alpha, 3);
        Assert.DoesNotContain("Store purchase", Output(() => Player.Tap("BuyProduct_NovicePackage")));
        Assert.Equal(18500, PlayerPrefsHelper.LoadTicket());

        // Back returns to the detail scene the shop was opened from.
        Player.Tap("BackClick");
        Assert.Equal("UpgradeDetail", EngineHost.SceneName);
    }

    [Fact]
    public void ShopOpenedAfterTheNovicePackShowsItSoldOut()
    {
        // The purchase flag saved before start is enough for the shop to show the pack sold out
        // once the scene has run briefly.
        PlayerPrefsHelper.SaveIsBuyIsPurchasedNewbie(true);
        Start("Shop");
        var shop = Find<ShopManager>();
        Player.Wait(0.1f);

        Assert.True(shop.Image_NovicePackage_Soldout.activeSelf);
        Assert.Equal(0.3f, shop.Btn_NovicePackage.GetComponent<CanvasGroup>().alpha);
    }
}
