/*
 * Covers the scenes before and around a match: the first candidate choice, both tutorials, the
 * menu's play, continue and restart paths, the rate prompt, pack unlocks and the news ticker. Each
 * test seeds preferences, starts a scene and drives it with taps and waits. It then checks saved
 * preferences, the current scene name and analytics events.
 */
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OpeningTests : GameTest
{
    [Fact]
    public void FirstChoiceSavesTheLastPickHighlightsOnlyItAndReportsItOnDone()
    {
        // Before any pick, Done is hidden, so tapping it is refused and the scene stays put.
        Start("FirstChoice");
        Player.Wait(1);
        Assert.False(Active("FirstChoiceManager/Btn_Done"));
        Assert.Contains("hidden", Output(() => Player.Tap("DoneClick")));
        Assert.Equal("FirstChoice", EngineHost.SceneName);

        // Picking 2 and then 4 keeps only the last pick, both saved and highlighted.
        Player.Tap("Item_2/Panel_Anim/Candidate");
        Player.Tap("Item_4/Panel_Anim/Candidate");

        Assert.Equal(4, PlayerPrefsHelper.LoadSelectedCandidateID());
        Assert.Equal(new[] { false, false, false, true, false }, Enumerable.Range(1, 5).Select(id => Active("Item_" + id + "/ImageSelect")));
        Assert.True(Active("FirstChoiceManager/Btn_Done"));
        Player.Tap("DoneClick");
        Assert.Equal("FirstChoice:Character_4", GameAnalytics.DesignEvents.Last());
        Assert.Equal("TutorialBeforeGame", EngineHost.SceneName);

        // Once a candidate is chosen, returning to FirstChoice moves straight on to Menu.
        Start("FirstChoice");
        Player.Wait(0.1f);
        Assert.Equal("Menu", EngineHost.SceneName);
    }

    [Fact]
    public void TutorialNamesTheCandidateAndOnlyTheMenuExitMarksItFinished()
    {
        PlayerPrefsHelper.SaveSelectedCandidateID(2);
        Start("TutorialBeforeGame");
        Player.Wait(0.1f);
        Assert.Equal("果凍,", Text("Text_CandidateName"));
        // Leaving the pre-game tutorial for Game does not finish the tutorial. Only the Menu exit
        // of the post-game tutorial sets the flag.
        Player.Tap("NavigatetoGame");
        Assert.Equal("Game", EngineHost.SceneName);
        Assert.False(PlayerPrefsHelper.LoadFinishTutorial());

        Start("TutorialAfterGame");
        Player.Tap("NavigatetoMenu");
        Assert.Equal("Menu", EngineHost.SceneName);
        Assert.True(PlayerPrefsHelper.LoadFinishTutorial());
    }

    [Fact]
    public void MenuShowsTheCandidatesAndPlayStartsContinuesOrRestartsTheMatch()
    {
        // Candidate 3's saved level 7 shows on the selected card, while the unselected cards show
        // level 1.
        PlayerPrefsHelper.SaveSelectedCandidateID(3);
        var candidate = Candidates().GetCandidate(3);
        candidate.level = 7;
        PlayerPrefsHelper.SaveCandidate(3, candidate);
        Start("Menu");
        Player.Wait(0.1f);
        Assert.Equal("7", Text("GO_SelectedCandidate/Panel_Level/Text_Level"));
        Assert.Equal("1", Text("GO_UnselectedCandidate_Left/Panel_Level/Text_Level"));
        Assert.Equal("1", Text("GO_UnselectedCandidate_Right/Panel_Level/Text_Level"));
        Assert.Equal("1.0.0", Text("Text_Version"));
        // The first play builds a four-day match. With that match in progress, play instead fades
        // in the continue panel, and continue resumes the match.
        Player.Tap("PlayClick");
        Player.Wait(0.1f);
        Assert.Equal("Game", EngineHost.SceneName);
        Assert.Equal(4, PlayerPrefsHelper.LoadCandidate(3).remainingNumberofDays);

        Start("Menu");
        Player.Tap("PlayClick");
        Player.Wait(0.5f);
        Assert.Equal("Menu", EngineHost.SceneName);
        Assert.Equal(1, Player.Find("Panel_Continue/Continue").GetComponent<CanvasGroup>().alpha);
        Player.Tap("ContinueClick");
        Assert.Equal("Game", EngineHost.SceneName);

        // Restart rebuilds a match that had 1 day left, back to 4 days.
        SaveMatch(3, c => c.remainingNumberofDays = 1);
        Start("Menu");
        Player.Tap("PlayClick");
        Player.Tap("RestartClick");
        Player.Wait(0.1f);
        Assert.Equal(4, PlayerPrefsHelper.LoadCandidate(3).remainingNumberofDays);

        // A match that ended by running out of days, going out or going bankrupt is not offered
        // for continuing. Play goes straight to Game with a fresh match.
        foreach (var ended in new System.Action<Candidate>[] { c => c.remainingNumberofDays = 0, c => c.IsOut = true, c => c.IsBankrupt = true })
        {
            SaveMatch(3, c =>
            {
                c.remainingNumberofDays = 1;
                ended(c);
            });
            Start("Menu");
            Player.Tap("PlayClick");
            Assert.Equal("Game", EngineHost.SceneName);
            Player.Wait(0.1f);
            var match = PlayerPrefsHelper.LoadCandidate(3);
            Assert.True(match.remainingNumberofDays == 4 && !match.IsOut && !match.IsBankrupt);
        }

        Start("Menu");
        Player.Tap("UpgradeClick");
        Assert.Equal("Upgrade", EngineHost.SceneName);
    }

    [Fact]
    public void RatePanelShowsWhenEnabledUntilTheStoreIsOpened()
    {
        // The rate panel appears between one and two seconds after start and clears the enable
        // flag as it does.
        PlayerPrefsHelper.SaveSelectedCandidateID(1);
        PlayerPrefsHelper.SaveIsRateEnable(true);
        Start("Menu");
        Player.Wait(1);
        Assert.False(Active("Panel_Rate"));
        Player.Wait(1);
        Assert.True(Active("Panel_Rate"));
        Assert.False(PlayerPrefsHelper.LoadIsRateEnable());
        Player.Tap("DisableRate");
        Assert.False(Active("Panel_Rate"));
        Assert.Equal("Rate:Close", GameAnalytics.DesignEvents.Last());

        // Opening the store link goes to the app's market page and closes the panel. After that,
        // saving the flag as enabled again no longer brings the panel back.
        PlayerPrefsHelper.SaveIsRateEnable(true);
        Start("Menu");
        Player.Wait(2);
        string output = Output(() => Player.Tap("SubmitRate"));
        Assert.Contains("OpenURL market://details?id=" + Application.identifier, output);
        Assert.Equal("Rate:Open", GameAnalytics.DesignEvents.Last());
        Assert.False(Active("Panel_Rate"));

        PlayerPrefsHelper.SaveIsRateEnable(true);
        Start("Menu");
        Player.Wait(2);
        Assert.False(Active("Panel_Rate"));
    }

    [Fact]
    public void BoughtNovicePackUnlocksCandidatesZeroAndSixOnce()
    {
        // Owning the pack unlocks candidates 0 and 6 on the first menu start. Relocking 6 and
        // restarting shows the unlock is applied only once.
        PlayerPrefsHelper.SaveSelectedCandidateID(1);
        PlayerPrefsHelper.SaveIsBuyIsPurchasedNewbie(true);
        Start("Menu");
        Player.Wait(0.1f);
        Assert.False(PlayerPrefsHelper.LoadCandidate(0).isLock);
        Assert.False(PlayerPrefsHelper.LoadCandidate(6).isLock);

        var candidate = PlayerPrefsHelper.LoadCandidate(6);
        candidate.isLock = true;
        PlayerPrefsHelper.SaveCandidate(6, candidate);
        Start("Menu");
        Player.Wait(0.1f);
        Assert.True(PlayerPrefsHelper.LoadCandidate(6).isLock);
    }

    [Fact]
    public void NewsTickerScrollsEachItemByItsWidthInShuffledOrderRoundAndRound()
    {
        PlayerPrefsHelper.SaveSelectedCandidateID(1);
        Start("Menu");
        Player.Wait(0.05f);
        // Two items are on screen at a time, each with a non-empty title.
        Transform panel = Player.Find("Panel_BreakingNewsMove").transform;
        Assert.Equal(2, panel.childCount);
        Assert.All(panel.Cast<Transform>(), item => Assert.NotEmpty(item.Find("Image_Title").Find("Text_Title").GetComponent<Text>().text));
        // An item travels 100 + its text width + 20 + 30 units at 0.0055 seconds per unit. The
        // first item should leave after that time, with up to 0.06 seconds of frame slack.
        float width = 100 + panel.GetChild(0).Find("Text_Content").GetComponent<Text>().preferredWidth + 20 + 30;

        var shown = new List<string> { Content(panel, 0), Content(panel, 1) };
        int frames = 0; // after the 3 frames waited
        while (Content(panel, 0) == shown[0])
        {
            EngineHost.Step();
            frames++;
        }
        Assert.InRange((frames + 3) * EngineHost.FrameTime, width * 0.0055f, width * 0.0055f + 0.06f);
        Assert.Equal(2, panel.childCount);
        Assert.Equal(shown[1], Content(panel, 0));

        // New contents of the second slot are collected until 11 are seen. The first 9 are
        // distinct, and the 10th and 11th repeat the first two, so after 9 items the order starts
        // again.
        while (shown.Count < 11)
        {
            string content = Content(panel, 1);
            if (content != "" && content != shown.Last()) shown.Add(content);
            EngineHost.Step();
        }
        Assert.Equal(9, shown.Take(9).Distinct().Count());
        Assert.Equal(shown.Take(2), shown.Skip(9));
    }

    /// <summary>
    /// Reads the content text of the panel's child at the given index.
    /// </summary>
    static string Content(Transform panel, int index) => panel.GetChild(index).Find("Text_Content").GetComponent<Text>().text;
}
