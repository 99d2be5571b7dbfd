/*
 * Drives whole scenes through a simulated player clock and checks the outcomes: the opening
 * notice's timing and where it routes, error-free running of every scene after a finished match,
 * quiz assets loading from Resources, and the score counter's pacing.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void OpeningNoticeHoldsThenRoutesToFirstChoiceOrMenu()
    {
        Start("Disclaimer");
        Player.Wait(3);
        Assert.Equal(1f, Find<Bundle.DisclaimerManager>().Panel_Main.GetComponent<CanvasGroup>().alpha);
        // At 3 seconds the panel is fully visible; the scene is still the notice at 4.5 seconds
        // but has moved on by 4.7, so the hand-off falls inside that 0.2-second gap.
        Player.Wait(1.5f);
        Assert.Equal("Disclaimer", EngineHost.SceneName);
        Player.Wait(0.2f);
        Assert.Equal("FirstChoice", EngineHost.SceneName);

        // With a saved candidate the same 4.7 seconds leads to the menu instead of the
        // first-choice screen.
        PlayerPrefsHelper.SaveSelectedCandidateID(3);
        Start("Disclaimer");
        Player.Wait(4.7f);
        Assert.Equal("Menu", EngineHost.SceneName);
    }

    [Fact]
    public void EverySceneRunsTenSecondsAfterAMatch()
    {
        // A won match with zero days left, plus a finished tutorial, puts the save into the state
        // the result and letter scenes read.
        SaveMatch(3, c =>
        {
            c.remainingNumberofDays = 0;
            c.isWin = true;
        });
        PlayerPrefsHelper.SaveFinishTutorial(true);
        foreach (string scene in new[] { "Disclaimer", "FirstChoice", "TutorialBeforeGame", "TutorialAfterGame", "Menu", "Game", "VotingDate",
            "ResultDetail", "ResultWin", "ResultLose", "ResultOut", "Upgrade", "UpgradeDetail", "Shop", "Letter" })
        {
            Start(scene);
            Player.Wait(10);
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void QuizLoadsFromResourcesWithItsAnswersAndEffects()
    {
        var quiz = (NormalQuiz)Resources.Load("NormalQuiz/NormalQuiz_38");
        var eventQuiz = (EventQuiz)Resources.Load("EventQuiz/EventQuiz_22");

        Assert.Equal(38, quiz.id);
        Assert.Equal(3, quiz.answers.Length);
        Assert.Equal(ValueType.LessSmall, quiz.answers[0].supporter);
        Assert.Equal(ValueType.LessLarge, quiz.answers[0].voterate);
        Assert.Equal(ValueType.None, quiz.answers[0].funds);
        Assert.Equal(22, eventQuiz.id);
        Assert.NotEmpty(eventQuiz.answers[2].answer);
        // Resources.Load returns null for a path with no asset, so the missing quiz 39 yields
        // null.
        Assert.Null(Resources.Load("NormalQuiz/NormalQuiz_39"));
    }

    [Fact]
    public void AddScoreLabsCountsItsTextLinearlyToFifty()
    {
        var text = new GameObject("Score").AddComponent<Text>();
        text.gameObject.AddComponent<AddScoreLabs>();

        Player.Wait(5);
        // Halfway through the count the text may be on either side of 25 depending on frame
        // timing; after 10.1 seconds it has stopped at 50.
        Assert.Contains(text.text, new[] { "24", "25" });
        Player.Wait(5.1f);
        Assert.Equal("50", text.text);
    }
}
