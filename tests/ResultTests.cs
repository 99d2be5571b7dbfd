/*
 * Checks the result scenes after a match. It covers tickets earned and totals, win and loss
 * counts, comments, title and particles, the rate and letter prompts set by play count, where
 * upgrade and replay lead, the lucky wheel and the leaderboard. SaveFinishedMatch seeds the match
 * before each scene starts, and tests read preferences and texts after the animations.
 */
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ResultTests : GameTest
{
    /// <summary>A finished match of candidate 2 with 4,000,000 supporters, 60,000,000 funds and half the vote: 350 tickets.</summary>
    static void SaveFinishedMatch(int id, Action<Candidate> edit)
    {
        // edit runs last, so each test can override any of these values.
        SaveMatch(id, c =>
        {
            c.supporterOnGame = 4000000;
            c.fundsOnGame = 60000000;
            c.voterateOnGame = 0.5f;
            c.remainingNumberofDays = 0;
            edit(c);
        });
    }

    /// <summary>
    /// A win or a loss on the vote earns 350 tickets, being out earns 175 (half), and candidate 1
    /// bankrupt earns 52. Only winners get particles, with money particles for candidate 3.
    /// </summary>
    [Theory]
    [InlineData("ResultWin", 2, true, false, false, 350, 1, 0, "", "Particle_Normal")]
    [InlineData("ResultWin", 3, true, false, false, 350, 1, 0, "", "Particle_Money")]
    [InlineData("ResultLose", 2, false, false, false, 350, 0, 1, "", null)]
    [InlineData("ResultOut", 2, false, true, false, 175, 0, 1, "你出局了!", null)]
    [InlineData("ResultOut", 1, false, false, true, 52, 0, 1, "你破產了!", null)]
    public void ResultAddsTicketsCountsTheMatchAndComments(string scene, int id, bool win, bool isOut, bool bankrupt, int tickets, int wins, int losses, string title, string particle)
    {
        SaveFinishedMatch(id, c =>
        {
            c.isWin = win;
            c.IsOut = isOut;
            c.IsBankrupt = bankrupt;
        });
        // Starting from 100 tickets shows that the reward is added to the saved total rather than
        // replacing it.
        PlayerPrefsHelper.SaveTicket(100);
        Start(scene);
        var result = Find<ResultManager>();
        var particles = result.Particle_Normal.Concat(result.Particle_Money).ToList();
        Player.Wait(7);

        Assert.Equal(100 + tickets, PlayerPrefsHelper.LoadTicket());
        Assert.Equal("+" + tickets, Text("Text_GetTicket"));
        Assert.Equal((100 + tickets).ToString(), Text("Text_TotalTicket"));
        var candidate = PlayerPrefsHelper.LoadCandidate(id);
        Assert.Equal((wins, losses), (candidate.win, candidate.lose));
        Assert.Equal(1, PlayerPrefsHelper.LoadPlayTimes());
        var lines = Candidates().GetCandidateDefaultValue(id);
        Assert.Contains(Text("Text_Comment"), win ? lines.WinCommentStrArray : isOut ? lines.OutCommentStrArray : bankrupt ? lines.BankruptCommentStrArray : lines.LoseCommentStrArray);
        Assert.Equal(title, Player.Find("Text_TitleComment_Big").GetComponent<UnityEngine.UI.Text>().text);
        // Each particle is expected active exactly when its name starts with the row's prefix. The
        // losing rows pass null, which is replaced by "none".
        Assert.Equal(particles.Select(p => p.name.StartsWith(particle ?? "none")), particles.Select(p => p.activeSelf));
    }

    /// <summary>
    /// The count after this match decides the prompts: 5, 20 and 35 plays enable rating, 10 enables
    /// the letter, and 6 enables neither.
    /// </summary>
    [Theory]
    [InlineData(4, true, false)]
    [InlineData(9, false, true)]
    [InlineData(19, true, false)]
    [InlineData(34, true, false)]
    [InlineData(5, false, false)]
    public void PlayCountEnablesTheRatePromptAndTheLetter(int playedBefore, bool rate, bool letter)
    {
        SaveFinishedMatch(1, c => c.isWin = false);
        for (int i = 0; i < playedBefore; i++) PlayerPrefsHelper.AddPlayTimes();
        Start("ResultLose");
        Player.Wait(0.1f);

        Assert.Equal(playedBefore + 1, PlayerPrefsHelper.LoadPlayTimes());
        Assert.Equal((rate, letter), (PlayerPrefsHelper.LoadIsRateEnable(), PlayerPrefsHelper.LoadIsLetterEnable()));
    }

    /// <summary>
    /// An unfinished tutorial sends both exits to TutorialAfterGame. An enabled, unread letter
    /// sends both to Letter. Otherwise, upgrade goes to Upgrade and replay goes to Menu.
    /// </summary>
    [Theory]
    [InlineData(false, false, false, "TutorialAfterGame", "TutorialAfterGame")]
    [InlineData(true, true, false, "Letter", "Letter")]
    [InlineData(true, true, true, "Upgrade", "Menu")]
    [InlineData(true, false, false, "Upgrade", "Menu")]
    public void UpgradeAndReplayGoThroughTutorialAndUnreadLetterFirst(bool tutorialDone, bool letterOn, bool letterRead, string upgradeScene, string replayScene)
    {
        SaveFinishedMatch(1, c => c.isWin = false);
        PlayerPrefsHelper.SaveFinishTutorial(tutorialDone);
        PlayerPrefsHelper.SaveIsLetterEnable(letterOn);
        PlayerPrefsHelper.SaveIsReadLetter(letterRead);
        Start("ResultLose");
        Player.Tap("UpgradeClick");
        Assert.Equal(upgradeScene, EngineHost.SceneName);

        // The letter flag is saved again so the replay run starts from the same state as the
        // upgrade run.
        PlayerPrefsHelper.SaveIsLetterEnable(letterOn);
        Start("ResultLose");
        Player.Tap("ReplayClick");
        Assert.Equal(replayScene, EngineHost.SceneName);
    }

    [Fact]
    public void LuckyWheelSpendsASpinAfterTheAdAndAddsItsPrize()
    {
        // A first visit offers 5 spins. The prizes 70, 175, 350 and 1750 are 0.2, 0.5, 1 and 5
        // times the 350 earned, and the prize is fixed before the spin.
        SaveFinishedMatch(2, c => c.isWin = true);
        Start("ResultWin");
        Player.Wait(7);
        var wheel = Find<LuckyWheelManager>();
        Assert.True(wheel.gameObject.activeSelf);
        Assert.Equal("5", Text("Text_Remainingtimes"));
        Assert.Equal(new[] { "70", "175", "350", "1750" }, new[] { "Text_Small_0", "Text_Middle_0", "Text_Big_0", "Text_Huge" }.Select(Text));
        int prize = wheel.GotTicket;
        Assert.Contains(prize, new[] { 70, 175, 350, 1750 });

        // Watching the ad spends one spin at once. After the spin, the wheel closes and the prize
        // is added to the 350 earned, since no starting tickets were saved here.
        Player.Tap("ShowRewardedADs");
        Assert.Equal(4, PlayerPrefsHelper.LoadADsRemainingTimes());
        Player.Wait(8);

        Assert.False(wheel.gameObject.activeSelf);
        Assert.Equal(350 + prize, PlayerPrefsHelper.LoadTicket());
        Assert.Equal((350 + prize).ToString(), Text("Text_TotalTicket"));
    }

    /// <summary>
    /// Within 24 hours, the saved spin count stands, and the wheel shows only while spins remain.
    /// After 24 hours, the count is reset to 5.
    /// </summary>
    [Theory]
    [InlineData(23, 0, false, 0)]
    [InlineData(23, 2, true, 2)]
    [InlineData(25, 0, true, 5)]
    public void LuckyWheelSpinsComeBackAfterTwentyFourHours(int hoursAgo, int spins, bool shown, int spinsShown)
    {
        SaveFinishedMatch(2, c => c.isWin = true);
        PlayerPrefsHelper.SavePreDatetime(DateTime.Now.AddHours(-hoursAgo));
        PlayerPrefsHelper.SaveADsRemainingTimes(spins);
        Start("ResultWin");
        Player.Wait(7);

        var wheel = Find<ResultManager>().LuckyWheelManager;
        Assert.Equal(shown, wheel.gameObject.activeSelf && wheel.Text_Remainingtimes.text == spinsShown.ToString());
        Assert.Equal(spinsShown, PlayerPrefsHelper.LoadADsRemainingTimes());
    }

    [Fact]
    public void LeaderboardGetsTheCandidatesWinCount()
    {
        // This win raises the candidate's 6 wins to 7, and the leaderboard for candidate 5
        // receives that total.
        SaveFinishedMatch(5, c =>
        {
            c.isWin = true;
            c.win = 6;
        });
        Start("ResultWin");
        Player.Wait(0.1f);

        string output = Output(() => Player.Tap("LeaderboardClick"));

        Assert.Equal(7, PlayGamesPlatform.Scores["YOUR_LEADERBOARD_ID_5"]);
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID_5: LocalPlayer 7", output);
    }
}
