/*
 * Plays matches in the Game, VotingDate and ResultDetail scenes and checks the saved candidate,
 * the shown texts and the analytics events. Tests seed a match with SaveMatch, start Game and wait
 * for the quiz bubble. Answer swaps in a quiz built by Quiz so the answer's effects are known, and
 * ResultDone closes the result panel. Each answer writes the candidate back to preferences, so
 * tests read LoadCandidate to check days, values and flags. The next scene follows from those
 * saved values.
 */
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
    /// <summary>
    /// Builds quiz 99 whose three answers are the same object, so whichever index is tapped applies
    /// the same supporter, vote rate and funds effects.
    /// </summary>
    static NormalQuiz Quiz(ValueType supporter, ValueType voterate, ValueType funds)
    {
        var answer = new Answer { answer = "回答", supporter = supporter, voterate = voterate, funds = funds, goodfeedback = "好", badfeedback = "" };
        return new NormalQuiz { id = 99, question = "題目", answers = new[] { answer, answer, answer } };
    }

    /// <summary>Resumes the saved match in the Game scene, opens a quiz from its bubble and answers it with the given quiz.</summary>
    static Candidate Answer(NormalQuiz quiz)
    {
        // Four seconds lets the bubbles appear. The quiz is swapped in after the bubble opens it
        // and before the answer tap, so the given effects are the ones applied. The result is the
        // candidate held by the scene's receiver.
        Player.Wait(4);
        Player.Tap("Sprite_QuizIcon0");
        Find<GamesManager>().NormalQuizReceiver.mNormalQuiz = quiz;
        Player.Tap("ClickNormalQuizAnswer", 0);
        return Find<GamesManager>().GamesCandidateReceiver.Candidate;
    }

    /// <summary>Waits for the result panel to offer Done, then taps it.</summary>
    static void ResultDone()
    {
        // Ten seconds after the answer covers the feedback animation, after which the Done button
        // is active.
        Player.Wait(10);
        Player.Tap("ClickResultDone");
    }

    [Fact]
    public void MatchIsBuiltOnTheFirstVisitAndResumedLater()
    {
        // With no match saved for candidate 4, starting Game builds one and marks it started. The
        // expected panel texts are that fresh match's starting values.
        PlayerPrefsHelper.SaveSelectedCandidateID(4);
        Start("Game");
        Player.Wait(0.1f);
        var match = PlayerPrefsHelper.LoadCandidate(4);
        Assert.True(match.isGameStart);
        Assert.Equal("3", Text("GamesCandidateReceiver/Text_Days"));
        Assert.Equal("475", Text("Panel_Supporter_Main/Text_MillionValue"));
        Assert.Equal("5000", Text("Panel_Funds_Main/Text_MillionValue"));
        Assert.Equal("60", Text("Panel_Voterate_Main/Text_Value"));
        Assert.Equal(match.CompetitorArray[1].level.ToString(), Text("Text_Competitor1_Level"));

        // Editing the saved days and restarting shows that the second start resumes the stored
        // match rather than building a new one. The days follow the edit and the rivals' nicknames
        // are unchanged.
        match.remainingNumberofDays = 2;
        PlayerPrefsHelper.SaveCandidate(4, match);
        Start("Game");
        Player.Wait(0.1f);
        Assert.Equal("2", Text("GamesCandidateReceiver/Text_Days"));
        Assert.Equal(match.CompetitorArray[0].nickname, PlayerPrefsHelper.LoadCandidate(4).CompetitorArray[0].nickname);
    }

    [Fact]
    public void QuestionOfTheDayAppliesTheAnswerAndEndsOnTheResultPanel()
    {
        // Quiz ids 7, 8 and 9 are queued. The first bubble opens quiz 7, and answering it removes
        // it from the queue and costs one day.
        var saved = SaveMatch(1, c => c.NormalQuizArray = new[] { 7, 8, 9 });
        Start("Game");
        Player.Wait(4);
        Player.Tap("Sprite_QuizIcon0");
        Player.Wait(2);
        var games = Find<GamesManager>();
        Assert.True(games.Panel_Quiz.activeSelf && !games.Panel_Main.activeSelf);
        Assert.Equal("題目 7：請選擇你的回應", Text("NormalQuizReceiver/Text_Quiz_Real"));
        // Answer panel 2 is at full scale after the two-second wait, so the panel's opening
        // animation has finished.
        Assert.Equal(Vector3.one.x, games.NormalQuizReceiver.Panel_Ans_2.transform.localScale.x);

        Player.Tap("ClickNormalQuizAnswer", 0);
        var match = PlayerPrefsHelper.LoadCandidate(1);
        Assert.Equal(2, match.remainingNumberofDays);
        Assert.Equal(new[] { 8, 9 }, match.NormalQuizArray);
        // Quiz 7's answer 0 raises supporters and lowers funds and vote rate. Two events are
        // logged: a general one and one tagged with character 1.
        Assert.True(match.supporterOnGame > saved.supporterOnGame && match.fundsOnGame < saved.fundsOnGame && match.voterateOnGame < saved.voterateOnGame);
        Assert.Equal(new[] { "QuizAnalyticsNormal:Quiz_7:Ans_0", "QuizAnalyticsCharacter:Character_1:Quiz_7:Ans_0" }, GameAnalytics.DesignEvents);

        Player.Wait(2);
        Assert.Equal("回答 7-1", Text("Text_CandidateAnswer"));
        // Two seconds after answering, the candidate's answer text shows with 13 feedback emojis.
        // By ten seconds all emojis are gone and Done is offered.
        Assert.Equal(13, EngineHost.Behaviours.OfType<FeedbackEmojiController>().Count());
        Player.Wait(3);
        Assert.True(games.Panel_Result.activeSelf);
        Assert.False(games.ResultReceiver.Btn_ResultDone.activeSelf);
        Player.Wait(5);
        Assert.Empty(EngineHost.Behaviours.OfType<FeedbackEmojiController>());
        Assert.True(games.ResultReceiver.Btn_ResultDone.activeSelf);
        Assert.Equal("好評 7-1", Text("Text_GoodComment"));
        // The sign texts show that supporters rose and funds fell; the status image stays hidden
        // because the player is not out.
        Assert.Equal("+", Text("Panel_Supporter_Value/Text_NegativeText"));
        Assert.Equal("-", Text("Panel_Funds_Value/Text_NegativeText"));
        AssertShows(match.fundsOnGame, "Panel_Funds_Current");
        Assert.False(games.ResultReceiver.Image_Status.gameObject.activeSelf);
    }

    [Fact]
    public void TestFuncShowsTheResultOfTheFirstAnswer()
    {
        SaveMatch(1, c => c.NormalQuizArray = new[] { 7, 8, 9 });
        Start("Game");
        Player.Wait(0.1f);
        // TestFunc skips the bubble and answers directly. Four seconds later the result panel
        // shows the same good comment as tapping answer 0 of quiz 7.
        Player.Tap("TestFunc");
        Player.Wait(4);

        Assert.True(Find<GamesManager>().Panel_Result.activeSelf);
        Assert.Equal("好評 7-1", Text("Text_GoodComment"));
    }

    [Fact]
    public void ResultDoneGoesOnToTheNextDayToTheOutResultOrToVotingDay()
    {
        // Four endings in turn. With days left, Done returns to the main panel for the next day
        // and raises EventDays. On the last day, Done goes to VotingDate. An answer that lowers
        // funds from 1 ends on ResultOut.
        SaveMatch(1, c => c.remainingNumberofDays = 3);
        Start("Game");
        Answer(Quiz(ValueType.AddSmall, ValueType.None, ValueType.None));
        ResultDone();
        Player.Wait(1.5f);
        Assert.Equal("Game", EngineHost.SceneName);
        Assert.True(Find<GamesManager>().Panel_Main.activeSelf);
        Assert.Equal("2", Text("GamesCandidateReceiver/Text_Days"));
        Assert.Equal(1, PlayerPrefsHelper.LoadCandidate(1).EventDays);
        // Player.Show's listing must not contain the quiz, result or answer text. Tapping an
        // answer on the hidden panel is refused and spends no day.
        string shown = Player.Show();
        Assert.DoesNotContain("Panel_Quiz", shown);
        Assert.DoesNotContain("Panel_Result", shown);
        Assert.DoesNotContain("Text_CandidateAnswer", shown);
        Assert.Contains("hidden", Output(() => Player.Tap("ClickNormalQuizAnswer", 1)));
        Assert.Equal(2, PlayerPrefsHelper.LoadCandidate(1).remainingNumberofDays);

        SaveMatch(1, c => c.remainingNumberofDays = 1);
        Start("Game");
        Answer(Quiz(ValueType.AddSmall, ValueType.None, ValueType.None));
        ResultDone();
        Assert.Equal("VotingDate", EngineHost.SceneName);

        SaveMatch(1, c => c.fundsOnGame = 1);
        Start("Game");
        Answer(Quiz(ValueType.None, ValueType.None, ValueType.LessSmall));
        ResultDone();
        Assert.Equal("ResultOut", EngineHost.SceneName);

        SaveMatch(1, c => c.remainingNumberofDays = 3);
        Start("Game");
        // An answer with an empty good comment still ends normally, and the main funds panel then
        // shows the changed funds.
        var withoutComments = Quiz(ValueType.None, ValueType.None, ValueType.AddSmall);
        withoutComments.answers[0].goodfeedback = "";
        var player = Answer(withoutComments);
        ResultDone();
        Player.Wait(1.5f);
        Assert.True(Find<GamesManager>().Panel_Main.activeSelf);
        AssertShows(player.fundsOnGame, "Panel_Funds_Main");
    }

    [Fact]
    public void FirstAnswerAfterResumingMarksThePlayerOutAndEndsTheMatch()
    {
        // Starting from 1 supporter, a large loss marks the player out in both the live and saved
        // candidate. The result panel shows the out sprite, and Done goes to ResultOut.
        SaveMatch(1, c => c.supporterOnGame = 1);
        Start("Game");

        var player = Answer(Quiz(ValueType.LessLarge, ValueType.None, ValueType.None));
        Player.Wait(12);

        Assert.True(player.IsOut);
        Assert.True(PlayerPrefsHelper.LoadCandidate(1).IsOut);
        var games = Find<GamesManager>();
        Assert.True(games.ResultReceiver.Image_Status.gameObject.activeSelf);
        Assert.Same(games.Sprite_Out, games.ResultReceiver.Image_Status.sprite);
        Player.Tap("ClickResultDone");
        Assert.Equal("ResultOut", EngineHost.SceneName);
    }

    /// <summary>
    /// Each row gives the effect, the starting level as a multiple of the candidate's base, and the
    /// expected change as a fraction of the 5,000,000 supporters and 100,000,000 funds the asserts
    /// assume, plus a vote-rate range. Gains shrink above base: AddSmall at 1.6 gives 0.075 to
    /// 0.125, half the 1.0 range. Losses shrink below base: LessSmall at 0.3 gives 0.7 of the 1.0
    /// range. Vote rate has no tiers.
    /// </summary>
    [Theory]
    [InlineData(ValueType.AddSmall, 1.0, 0.15, 0.25, 0.01, 0.015)]
    [InlineData(ValueType.AddLarge, 1.0, 0.25, 0.35, 0.015, 0.03)]
    [InlineData(ValueType.AddSmall, 1.6, 0.075, 0.125, 0.01, 0.015)]
    [InlineData(ValueType.AddLarge, 2.1, 0.025, 0.035, 0.015, 0.03)]
    [InlineData(ValueType.LessSmall, 1.0, -0.25, -0.15, -0.015, -0.01)]
    [InlineData(ValueType.LessLarge, 1.0, -0.35, -0.25, -0.03, -0.015)]
    [InlineData(ValueType.LessSmall, 0.3, -0.175, -0.105, -0.015, -0.01)]
    [InlineData(ValueType.LessLarge, 0.1, -0.105, -0.075, -0.03, -0.015)]
    [InlineData(ValueType.None, 1.0, 0, 0, 0, 0)]
    public void AnswerChangesFollowTheRangesAndProtectionTiers(ValueType effect, double onGame, double min, double max, double minRate, double maxRate)
    {
        var saved = SaveMatch(2, c =>
        {
            c.supporterOnGame = (long)(c.supporter * onGame);
            c.fundsOnGame = (long)(c.funds * onGame);
        });
        Start("Game");

        var player = Answer(Quiz(effect, effect, effect));

        // One unit of slack on each side absorbs truncation in the long casts. For example,
        // AddSmall at 1.0 allows 749,999 to 1,250,001 supporters.
        Assert.InRange(player.supporterOnGame - saved.supporterOnGame, (long)(5000000 * min) - 1, (long)(5000000 * max) + 1);
        Assert.InRange(player.fundsOnGame - saved.fundsOnGame, (long)(100000000 * min) - 1, (long)(100000000 * max) + 1);
        Assert.InRange(player.voterateOnGame - saved.voterateOnGame, minRate - 1e-6, maxRate + 1e-6);
        Assert.Equal(saved.remainingNumberofDays - 1, player.remainingNumberofDays);
    }

    [Fact]
    public void RivalsAreMarkedAtZeroAndStayFrozenOnceOutOrBankrupt()
    {
        // A vote rate of 0.01 minus a large loss reaches zero, marking the player out but not
        // bankrupt. Rival 0 is already out and keeps its supporters. Rival 1, at 1 fund, becomes
        // bankrupt rather than out and still gains supporters.
        var saved = SaveMatch(2, c =>
        {
            c.voterateOnGame = 0.01f;
            c.CompetitorArray[0].IsOut = true;
            c.CompetitorArray[1].fundsOnGame = 1;
        });
        Start("Game");

        var player = Answer(Quiz(ValueType.AddSmall, ValueType.LessLarge, ValueType.LessSmall));

        Assert.True(player.IsOut && !player.IsBankrupt);
        Assert.Equal(saved.CompetitorArray[0].supporterOnGame, player.CompetitorArray[0].supporterOnGame);
        Assert.True(player.CompetitorArray[1].IsBankrupt && !player.CompetitorArray[1].IsOut);
        Assert.True(player.CompetitorArray[1].supporterOnGame > saved.CompetitorArray[1].supporterOnGame);
        ResultDone();
        Assert.Equal("ResultOut", EngineHost.SceneName);
    }

    [Fact]
    public void EventComesOnlyOnceTheThresholdIsReachedAndItsAnswerUsesNoDay()
    {
        // With EventDays at 0, one answer only raises it to 1 and no event follows. At 3, with a
        // seeded roll, event quiz 4 follows Done and EventDays resets to 0.
        SaveMatch(5, c => c.EventDays = 0);
        Start("Game");
        Answer(Quiz(ValueType.AddSmall, ValueType.None, ValueType.None));
        ResultDone();
        Assert.Null(Find<GamesManager>().EventQuizReceiver.mEventQuiz);
        Assert.Equal(1, PlayerPrefsHelper.LoadCandidate(5).EventDays);

        var saved = SaveMatch(5, c =>
        {
            c.EventDays = 3;
            c.EventQuizArray = new[] { 4, 5, 6 };
        });
        // The roll fires the event four times in five; this seed is one where it does.
        UnityEngine.Random.InitState(2);
        Start("Game");
        Answer(Quiz(ValueType.AddSmall, ValueType.None, ValueType.None));
        ResultDone();
        var games = Find<GamesManager>();
        Assert.Equal(4, games.EventQuizReceiver.mEventQuiz.id);
        Assert.Equal(0, PlayerPrefsHelper.LoadCandidate(5).EventDays);
        Player.Wait(1);
        Assert.Equal("事件 4：請選擇你的回應", Text("EventQuizReceiver/Text_Quiz_Real"));

        // The event answer spends no extra day: days drop by one in total, from the normal answer.
        // The event id leaves the queue, and its analytics event is second to last.
        Player.Tap("ClickEventQuizAnswer", 1);
        var match = PlayerPrefsHelper.LoadCandidate(5);
        Assert.True(games.Panel_Result.activeSelf && !games.Panel_Event.activeSelf);
        Assert.Equal(saved.remainingNumberofDays - 1, match.remainingNumberofDays);
        Assert.Equal(new[] { 5, 6 }, match.EventQuizArray);
        Assert.Equal("EventAnalyticsNormal:Event_4:Ans_1", GameAnalytics.DesignEvents[^2]);
    }

    [Fact]
    public void RivalsPanelOpensAndClosesAndLocksTheFieldWhileOpen()
    {
        SaveMatch(1);
        Start("Game");
        // While the panel sits at -1338 after the first tap, tapping the bubble opens no quiz.
        // Once it slides back to -269, the bubble opens a quiz again.
        Player.Wait(4);
        var games = Find<GamesManager>();
        Player.Tap("ClickCompetitorMenu");
        Player.Wait(0.6f);
        Assert.Equal(-1338, games.Panel_CompetitorMenu.anchoredPosition.x);
        Assert.True(games.Image_CompetitorInIcon.activeSelf && !games.Image_CompetitorOutIcon.activeSelf);
        Player.Tap("Sprite_QuizIcon0");
        Assert.Null(games.NormalQuizReceiver.mNormalQuiz);

        Player.Tap("ClickCompetitorMenu");
        Player.Wait(0.6f);
        Assert.Equal(-269, games.Panel_CompetitorMenu.anchoredPosition.x);
        Player.Tap("Sprite_QuizIcon0");
        Assert.NotNull(games.NormalQuizReceiver.mNormalQuiz);
    }

    [Fact]
    public void VotingDayCountsUpToTheVoteRateThenOffersDone()
    {
        // No match is seeded here. The count runs for about eight seconds to a vote rate between
        // 45 and 70.3 percent, then Done shows and leads to ResultDetail.
        Start("VotingDate");
        Player.Wait(1);
        var voting = Find<VotingDateManager>();
        Assert.False(voting.Button_Done.activeSelf);
        Player.Wait(7);
        Assert.InRange(float.Parse(Text("Text_VoteRate").TrimEnd('%')), 45f, 70.3f);
        Assert.True(voting.Button_Done.activeSelf);
        Player.Tap("DoneBtnClick");
        Assert.Equal("ResultDetail", EngineHost.SceneName);
    }

    /// <summary>
    /// Votes are supporters times vote rate, and the share is the player's votes over the votes of
    /// rivals still in plus the player's own. Row 1: 1,500,000 / (1,500,000 + 500,000 + 1,000,000)
    /// = 0.5. A tie loses (row 3: share 0.375). An out rival drops from the total (row 4: 1.5M /
    /// 2.5M = 0.6).
    /// </summary>
    [Theory]
    [InlineData(3000000, 1000000, 2000000, false, "ResultWin", 0.5)]
    [InlineData(3000000, 4000000, 2000000, false, "ResultLose", 0.3333)]
    [InlineData(3000000, 3000000, 2000000, false, "ResultLose", 0.375)]
    [InlineData(3000000, 4000000, 2000000, true, "ResultWin", 0.6)]
    public void CountGivesVotesAsSupportersTimesShareAndOnlyAStrictlyHighestPlayerWins(long me, long rival0, long rival1, bool rival0Out, string scene, double share)
    {
        SaveMatch(1, c =>
        {
            c.supporterOnGame = me;
            c.voterateOnGame = 0.5f;
            c.CompetitorArray[0].supporterOnGame = rival0;
            c.CompetitorArray[0].voterateOnGame = 0.5f;
            c.CompetitorArray[0].IsOut = rival0Out;
            c.CompetitorArray[1].supporterOnGame = rival1;
            c.CompetitorArray[1].voterateOnGame = 0.5f;
        });
        Start("ResultDetail");
        Player.Wait(8);

        var detail = Find<ResultDetailManager>().ResultDetailReceiver;
        Assert.Equal(share, detail.Slider_CompetitorMe.value, 3);
        // Votes are shown in units of 10,000 (3,000,000 / 2 / 10,000 = 150). The count also clears
        // isGameStart, so the next play starts a fresh match.
        Assert.Equal((me / 2 / 10000).ToString(), Text("Panel_CompetitorMe_TotalVote/Text_MillionValue"));
        Assert.True(detail.Btn_ResultDone.activeSelf);
        var match = PlayerPrefsHelper.LoadCandidate(1);
        Assert.Equal(scene == "ResultWin", match.isWin);
        Assert.False(match.isGameStart);
        Player.Tap("ClickResultDetailDone");
        Assert.Equal(scene, EngineHost.SceneName);
    }
}
