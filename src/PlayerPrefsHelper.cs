/*
 * Wraps PlayerPrefs with one typed load and save pair per saved value, each keyed by a constant
 * below. Loads pass a default for the never-saved case: -1 for the chosen candidate, 0 for counts
 * and the upgrade-detail id, Menu for the previous scene and false for flags. Values PlayerPrefs
 * cannot hold directly are converted: candidates to JSON strings, the date to its 64-bit binary
 * form as text, and flags to 0 or 1. The add methods read the stored value, change it and write it
 * back.
 */
using UnityEngine;

/// <summary>
/// Reads and writes every saved value through PlayerPrefs. Flags are stored as 0/1 and start
/// false, counts start at 0, and a Candidate is stored per id as JSON.
/// </summary>
public static class PlayerPrefsHelper
{
    /// <summary>
    /// The prefix is joined with the id, so candidate 3 is stored under Candidate_3.
    /// </summary>
    const string Key_Candidate = "Candidate_";
    const string Key_SelectedCandidateID = "SelectedCandidateID";
    const string Key_SelectedCandidateID_UpgradeDetail = "SelectedCandidateID_UpgradeDetail";
    const string Key_Ticket = "Ticket";
    const string Key_PlayTimes = "PlayTimes";
    const string Key_ADsRemainingTimes = "ADsRemainingTimes";
    const string Key_PreDatetime = "PreDatetime";
    const string Key_PreviousScene = "PreviousScene";
    const string Key_FinishTutorial = "FinishTutorial";
    const string Key_Rate = "Rate";
    const string Key_IsRateEnable = "IsRateEnable";
    const string Key_IsLetterEnable = "IsLetterEnable";
    const string Key_IsReadLetter = "IsReadLetter";
    const string Key_IsBuyIsPurchasedNewbie = "IsBuyIsPurchasedNewbie";
    const string Key_IsSetNewbie = "IsSetNewbie";

    #region Candidate
    /// <summary>
    /// Null for an id that was never saved.
    /// </summary>
    public static Candidate LoadCandidate(int mID)
    {
        // A missing key returns the given default, which is then taken as no saved candidate.
        // Otherwise the JSON is turned back into a new Candidate.
        string mJson = PlayerPrefs.GetString(Key_Candidate + mID, "");
        if (mJson == "")
            return null;
        return JsonUtility.FromJson<Candidate>(mJson);
    }

    public static void SaveCandidate(int mID, Candidate mCandidate)
    {
        PlayerPrefs.SetString(Key_Candidate + mID, JsonUtility.ToJson(mCandidate));
    }

    /// <summary>
    /// -1 until a candidate has been chosen.
    /// </summary>
    public static int LoadSelectedCandidateID()
    {
        // -1 keeps no choice apart from a real candidate id of 0.
        return PlayerPrefs.GetInt(Key_SelectedCandidateID, -1);
    }

    public static void SaveSelectedCandidateID(int mID)
    {
        PlayerPrefs.SetInt(Key_SelectedCandidateID, mID);
    }

    public static int LoadSelectedCandidateID_UpgradeDetail()
    {
        // This one defaults to 0 rather than -1, so an unset value reads as candidate 0.
        return PlayerPrefs.GetInt(Key_SelectedCandidateID_UpgradeDetail, 0);
    }

    public static void SaveSelectedCandidateID_UpgradeDetail(int mID)
    {
        PlayerPrefs.SetInt(Key_SelectedCandidateID_UpgradeDetail, mID);
    }
    #endregion

    #region Ticket
    public static int LoadTicket()
    {
        return PlayerPrefs.GetInt(Key_Ticket, 0);
    }

    public static void SaveTicket(int mTicket)
    {
        PlayerPrefs.SetInt(Key_Ticket, mTicket);
    }

    public static void AddTicket(int mTicket)
    {
        // Example: with 500 stored, AddTicket(1000) saves 1500. A negative amount subtracts from
        // the stored count.
        SaveTicket(LoadTicket() + mTicket);
    }
    #endregion

    #region Play
    public static int LoadPlayTimes()
    {
        return PlayerPrefs.GetInt(Key_PlayTimes, 0);
    }

    public static void AddPlayTimes()
    {
        // Each call raises the count by one, starting from 0 when nothing is stored.
        PlayerPrefs.SetInt(Key_PlayTimes, LoadPlayTimes() + 1);
    }

    public static int LoadADsRemainingTimes()
    {
        return PlayerPrefs.GetInt(Key_ADsRemainingTimes, 0);
    }

    public static void SaveADsRemainingTimes(int mTimes)
    {
        PlayerPrefs.SetInt(Key_ADsRemainingTimes, mTimes);
    }

    /// <summary>
    /// DateTime.MinValue when never saved.
    /// </summary>
    public static System.DateTime LoadPreDatetime()
    {
        // PlayerPrefs stores no long, so the value is kept as the decimal text of
        // DateTime.ToBinary and parsed back with FromBinary. Text that is not a number makes
        // long.Parse throw.
        string mValue = PlayerPrefs.GetString(Key_PreDatetime, "");
        if (mValue == "")
            return System.DateTime.MinValue;
        return System.DateTime.FromBinary(long.Parse(mValue));
    }

    public static void SavePreDatetime(System.DateTime mDatetime)
    {
        PlayerPrefs.SetString(Key_PreDatetime, mDatetime.ToBinary().ToString());
    }

    public static string LoadPreviousScene()
    {
        // Defaults to Menu when no scene has been saved.
        return PlayerPrefs.GetString(Key_PreviousScene, "Menu");
    }

    public static void SavePreviousScene(string mSceneName)
    {
        PlayerPrefs.SetString(Key_PreviousScene, mSceneName);
    }
    #endregion

    #region Flag
    public static bool LoadFinishTutorial()
    {
        return LoadFlag(Key_FinishTutorial);
    }

    public static void SaveFinishTutorial(bool mValue)
    {
        SaveFlag(Key_FinishTutorial, mValue);
    }

    public static bool LoadRate()
    {
        return LoadFlag(Key_Rate);
    }

    public static void SaveRate(bool mValue)
    {
        SaveFlag(Key_Rate, mValue);
    }

    public static bool LoadIsRateEnable()
    {
        return LoadFlag(Key_IsRateEnable);
    }

    public static void SaveIsRateEnable(bool mValue)
    {
        SaveFlag(Key_IsRateEnable, mValue);
    }

    public static bool LoadIsLetterEnable()
    {
        return LoadFlag(Key_IsLetterEnable);
    }

    public static void SaveIsLetterEnable(bool mValue)
    {
        SaveFlag(Key_IsLetterEnable, mValue);
    }

    public static bool LoadIsReadLetter()
    {
        return LoadFlag(Key_IsReadLetter);
    }

    public static void SaveIsReadLetter(bool mValue)
    {
        SaveFlag(Key_IsReadLetter, mValue);
    }

    public static bool LoadIsBuyIsPurchasedNewbie()
    {
        return LoadFlag(Key_IsBuyIsPurchasedNewbie);
    }

    public static void SaveIsBuyIsPurchasedNewbie(bool mValue)
    {
        SaveFlag(Key_IsBuyIsPurchasedNewbie, mValue);
    }

    public static bool LoadIsSetNewbie()
    {
        return LoadFlag(Key_IsSetNewbie);
    }

    public static void SaveIsSetNewbie(bool mValue)
    {
        SaveFlag(Key_IsSetNewbie, mValue);
    }

    static bool LoadFlag(string mKey)
    {
        // Only a stored 1 reads true; 0, a missing key or any other number, such as 2, reads
        // false.
        return PlayerPrefs.GetInt(mKey, 0) == 1;
    }

    static void SaveFlag(string mKey, bool mValue)
    {
        PlayerPrefs.SetInt(mKey, mValue ? 1 : 0);
    }
    #endregion
}
