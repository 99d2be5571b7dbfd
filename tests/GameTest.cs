using System;
using System.IO;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine with its own saved-state file, a pinned random seed and a
/// store that answers unpaid. A test fails when a script threw while it ran.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        EngineHost.Reset(prefsPath);
        UnityEngine.Random.InitState(1);
        GameAnalytics.DesignEvents.Clear();
        Store.BillingStore.AnswerPaidForTests(false);
    }

    public void Dispose()
    {
        File.Delete(prefsPath);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>Starts the player at a scene, keeping the state saved so far.</summary>
    protected void Start(string scene) => Player.Start(scene, prefsPath);

    protected static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();

    protected static string Text(string path) => Player.Find(path).GetComponent<Text>().text;

    /// <summary>Checks that the number panel at the path shows the value, under a hundred million, digit for digit.</summary>
    protected static void AssertShows(long value, string panel)
    {
        Assert.Equal((value / 10000).ToString(), Text(panel + "/Text_MillionValue"));
        Assert.Equal((value % 10000).ToString(), Text(panel + "/Text_OtherValue"));
    }

    protected static bool Active(string path) => Player.Find(path).activeInHierarchy;

    protected static string Output(Action action)
    {
        var previous = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(previous);
        }
        return output.ToString();
    }

    /// <summary>A CandidateManager outside any scene, for saving state before the player starts.</summary>
    protected static CandidateManager Candidates() => new GameObject("CandidateManager").AddComponent<CandidateManager>();

    /// <summary>Selects a candidate and saves a match for it as GameInit builds it, then applies the edit.</summary>
    protected static Candidate SaveMatch(int id, Action<Candidate> edit = null)
    {
        PlayerPrefsHelper.SaveSelectedCandidateID(id);
        var manager = Candidates();
        manager.GameInit();
        var candidate = manager.GetCandidate(id);
        edit?.Invoke(candidate);
        PlayerPrefsHelper.SaveCandidate(id, candidate);
        return candidate;
    }
}
