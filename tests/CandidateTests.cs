/*
 * Checks CandidateManager and PlayerPrefsHelper against saved state. GameInit turns the selected
 * candidate's save into a started match whose length, rivals and quiz picks depend on its level.
 * The next upgrade price has a fixed value for one case, and a saved match reads back unchanged.
 */
using System.Linq;
using Xunit;

public class CandidateTests : GameTest
{
    [Theory]
    [InlineData(1, 3, 1, 6)]
    [InlineData(10, 5, 5, 15)]
    [InlineData(18, 6, 13, 20)]
    public void GameInitBuildsAndSavesAMatch(int level, int days, int lowest, int highest)
    {
        // Twenty seeds vary the random picks, so every bound below must hold for each draw, not
        // just for one seed.
        for (int seed = 0; seed < 20; seed++)
        {
            UnityEngine.Random.InitState(seed);
            var manager = Candidates();
            // Candidate 2 is selected and edited before GameInit. The assertions then expect it to
            // be absent from its own rivals, whose ids may be only 1, 3, 4 or 5.
            PlayerPrefsHelper.SaveSelectedCandidateID(2);
            var saved = manager.GetCandidate(2);
            saved.level = level;
            PlayerPrefsHelper.SaveCandidate(2, saved);

            manager.GameInit();

            var match = PlayerPrefsHelper.LoadCandidate(2);
            Assert.True(match.isGameStart);
            Assert.Equal(days, match.remainingNumberofDays);
            Assert.Equal(saved.supporter, match.supporterOnGame);
            Assert.Equal(2, match.CompetitorArray.Length);
            Assert.NotEqual(match.CompetitorArray[0].id, match.CompetitorArray[1].id);
            foreach (var rival in match.CompetitorArray)
            {
                Assert.Contains(rival.id, new[] { 1, 3, 4, 5 });
                Assert.InRange(rival.level, lowest, highest);
                Assert.InRange(rival.nickname.Length, 5, 9);
            }
            // This passes when exactly days different in-range indices appear: normal ones below
            // 39, event ones below 23. Repeats and out-of-range entries are not counted.
            Assert.Equal(days, match.NormalQuizArray.Distinct().Count(q => q >= 0 && q < 39));
            Assert.Equal(days, match.EventQuizArray.Distinct().Count(q => q >= 0 && q < 23));
        }
    }

    [Fact]
    public void NextUpgradePriceOfCandidateOneAtLevelOneIs421()
    {
        var value = new CandidateValueItem { Supporter = 3750000, Funds = 75000000, Voterate = 0.45f };

        Assert.Equal(421, Candidates().GetNextUpgradePrice(1, value));
    }

    [Fact]
    public void SavedCandidateRoundTripsWithItsRivals()
    {
        // A fresh prefs file gives -1 for no selection and null for a candidate never saved.
        Assert.Equal(-1, PlayerPrefsHelper.LoadSelectedCandidateID());
        Assert.Null(PlayerPrefsHelper.LoadCandidate(3));

        var match = SaveMatch(3);

        var loaded = PlayerPrefsHelper.LoadCandidate(3);
        Assert.Equal(3, PlayerPrefsHelper.LoadSelectedCandidateID());
        Assert.Equal(match.voterate, loaded.voterate);
        Assert.Equal(match.price_NextUpgrade, loaded.price_NextUpgrade);
        Assert.Equal(match.CompetitorArray[1].nickname, loaded.CompetitorArray[1].nickname);
        Assert.Equal(match.CompetitorArray[1].fundsOnGame, loaded.CompetitorArray[1].fundsOnGame);
        Assert.Equal(match.NormalQuizArray, loaded.NormalQuizArray);
    }
}
