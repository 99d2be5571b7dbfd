/*
 * Builds, saves and levels up the seven playable candidates, and sets up each match. Each
 * candidate's tuning comes from GetCandidateDefaultValue. Its Min factors set the level-1 stats.
 * The range from Min to Max, split into 19 steps with ±5% jitter, sets the gain of each later
 * level. GetNextUpgradePrice turns the current stats into the cost of the next level. Saved
 * candidates are read and written through PlayerPrefsHelper, and a candidate with nothing saved is
 * created at level 1 and saved on its first read. GameInit loads the selected candidate, sets the
 * day count, generates two fresh opponents near its level and draws quiz indices, then saves the
 * result.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class CandidateManager : MonoBehaviour
{
    /// <summary>
    /// Fallback pool sizes for drawing quiz indices in GameInit when AssetBundleLoader has not
    /// provided the matching list.
    /// </summary>
    const int NormalQuizCount = 39;
    const int EventQuizCount = 23;
    /// <summary>
    /// Number of candidate ids, 0 to 6. It matches the cases in GetCandidateDefaultValue and bounds
    /// every loop over candidates here.
    /// </summary>
    const int CandidateCount = 7;

    const int Max_Days = 7;
    /// <summary>
    /// Shortest match length in days; GameInit adds a fifth of the level to it.
    /// </summary>
    const int Min_Days = 3;

    /// <summary>
    /// Highest level. Competitor levels are clamped to it, and each stat's range between the Min
    /// and Max defaults is split into Max_Levels - 1 steps.
    /// </summary>
    public const int Max_Levels = 20;
    const int Min_Levels = 1;
    /// <summary>
    /// Largest number of levels a competitor may sit above or below the selected candidate before
    /// clamping to 1..20.
    /// </summary>
    const int CompetitorLevelParameter = 5;

    /// <summary>
    /// Base values scaled by each candidate's defaults. Supporters and funds are multiplied by the
    /// Min/Max factors, while voterate has the Min/Max offsets added to it.
    /// </summary>
    public const long Base_Supporter = 5000000;
    public const float Base_Voterate = 0.5f;
    public const long Base_Funds = 100000000;

    /// <summary>
    /// Returns a new default-value object for ids 0 to 6. Any other id, including a negative one,
    /// falls back to the values of id 0.
    /// </summary>
    public CandidatetDefaultValue GetCandidateDefaultValue(int mId)
    {
        switch (mId)
        {
            case 0:
                return GetCandidateDefaultValue_0();
            case 1:
                return GetCandidateDefaultValue_1();
            case 2:
                return GetCandidateDefaultValue_2();
            case 3:
                return GetCandidateDefaultValue_3();
            case 4:
                return GetCandidateDefaultValue_4();
            case 5:
                return GetCandidateDefaultValue_5();
            case 6:
                return GetCandidateDefaultValue_6();
            default:
                return GetCandidateDefaultValue_0();
        }
    }

    /// <summary>
    /// Defaults for id 0, locked until bought. Level 1 starts at about 4,750,000 supporters
    /// (5,000,000 × 0.95), 80,000,000 funds (100,000,000 × 0.80) and a voterate of 0.55 (0.5 +
    /// 0.05).
    /// </summary>
    CandidatetDefaultValue GetCandidateDefaultValue_0()
    {
        Color color;
        ColorUtility.TryParseHtmlString("#86B940", out color);
        var mValue = new CandidatetDefaultValue();
        mValue._name = "仁醫";
        mValue.isLock = true;
        mValue.price = 29999;//鎖定解鎖費用
        mValue.color = color;
        mValue.Min_Supporter_Value = 0.95f;
        mValue.Min_Voterate_Value = 0.05f;
        mValue.Min_Funds_Value = 0.80f;
        mValue.Max_Supporter_Value = 0.97f;
        mValue.Max_Voterate_Value = 0.06f;
        mValue.Max_Funds_Value = 0.88f;
        mValue.UpgradeMoneyParameter = 1.2f;
        mValue.UpgradeMoneyParameter_WhenFailed = 0.3f;
        mValue.WinCommentStrArray = new string[] { "功德一起做,台灣才會好!", "感謝大家讓我承擔守護台灣的責任" };
        mValue.LoseCommentStrArray = new string[] { "沒人要跟我一起做功德嗎?" , "萬物皆有裂痕,那是光照進來的地方", "我不會傷害黨,但我受傷了"};
        mValue.OutCommentStrArray = new string[] { "你失去所有的支持者,就算有花不完的錢也沒用!" };
        mValue.BankruptCommentStrArray = new string[] { "你雖然有高支持度,但你破產了,將無法繼續這場選戰!" };
        return mValue;
    }

    /// <summary>
    /// Defaults for id 1, unlocked from the start with no price. Its negative voterate offsets give
    /// a level-1 voterate of 0.45 that climbs toward 0.5 by level 20.
    /// </summary>
    CandidatetDefaultValue GetCandidateDefaultValue_1()
    {
        Color color;
        ColorUtility.TryParseHtmlString("#F37868", out color);
        var mValue = new CandidatetDefaultValue();
        mValue._name = "辣台妹";
        mValue.isLock = false;
        mValue.price = 0;
        mValue.color = color;
        mValue.Min_Supporter_Value = 0.75f;
        mValue.Min_Voterate_Value = -0.05f;
        mValue.Min_Funds_Value = 0.75f;
        mValue.Max_Supporter_Value = 0.87f;
        mValue.Max_Voterate_Value = 0.0f;
        mValue.Max_Funds_Value = 0.85f;
        mValue.UpgradeMoneyParameter = 1.25f;
        mValue.UpgradeMoneyParameter_WhenFailed = 0.15f;
        mValue.WinCommentStrArray = new string[] { "一時撿槍一時爽,一直撿槍一直爽!", "又有四年不能開車了" };
        mValue.LoseCommentStrArray = new string[] { "我可以拍桌子嗎?", "謙卑,謙杯,再千杯!" };
        mValue.OutCommentStrArray = new string[] { "你失去所有的支持者,就算有花不完的錢也沒用!" };
        mValue.BankruptCommentStrArray = new string[] { "你雖然有高支持度,但你破產了,將無法繼續這場選戰!" };
        return mValue;
    }

    /// <summary>
    /// Defaults for id 2. Funds factors above 1 start it near 175,000,000 funds beside low
    /// supporter factors, and its UpgradeMoneyParameter of 0.8 makes upgrades cheaper than for most
    /// others.
    /// </summary>
    CandidatetDefaultValue GetCandidateDefaultValue_2()
    {
        Color color;
        ColorUtility.TryParseHtmlString("#8987AF", out color);
        var mValue = new CandidatetDefaultValue();
        mValue._name = "果凍";
        mValue.isLock = false;
        mValue.price = 0;
        mValue.color = color;
        mValue.Min_Supporter_Value = 0.35f;
        mValue.Min_Voterate_Value = -0.05f;
        mValue.Min_Funds_Value = 1.75f;
        mValue.Max_Supporter_Value = 0.57f;
        mValue.Max_Voterate_Value = 0.004f;
        mValue.Max_Funds_Value = 1.85f;
        mValue.UpgradeMoneyParameter = 0.8f;
        mValue.UpgradeMoneyParameter_WhenFailed = 0.5f;
        mValue.WinCommentStrArray = new string[] { "沒有銀彈做不到的事,如果有,就用鑽石!", "我要為台灣拚經濟,謝謝大家給機會", "現在,經濟的那條腿就要跟上來了", "待會就給庫克打電話,跟他說可以來投資了", "相信果凍,台灣啟動", "我來了，台灣就要不一樣", "我是台灣最強外掛", "計利當計天下利，求名應求萬世名。" };
        mValue.LoseCommentStrArray = new string[] { "回鴻海?我暫時沒有這個打算", "我依然對台灣充滿信心" };
        mValue.OutCommentStrArray = new string[] { "你失去所有的支持者,就算有花不完的錢也沒用!" };
        mValue.BankruptCommentStrArray = new string[] { "你雖然有高支持度,但你破產了,將無法繼續這場選戰!" };
        return mValue;
    }

    /// <summary>
    /// Defaults for id 3. A Max_Supporter_Value above 1 lets supporters pass Base_Supporter by
    /// level 20, and its UpgradeMoneyParameter of 1.9 is the highest price factor here.
    /// </summary>
    CandidatetDefaultValue GetCandidateDefaultValue_3()
    {
        Color color;
        ColorUtility.TryParseHtmlString("#7B9CC7", out color);
        var mValue = new CandidatetDefaultValue();
        mValue._name = "發財種子";
        mValue.isLock = false;
        mValue.price = 0;
        mValue.color = color;
        mValue.Min_Supporter_Value = 0.99f;
        mValue.Min_Voterate_Value = 0.03f;
        mValue.Min_Funds_Value = 0.9f;
        mValue.Max_Supporter_Value = 1.022f;
        mValue.Max_Voterate_Value = 0.044f;
        mValue.Max_Funds_Value = 0.97f;
        mValue.UpgradeMoneyParameter = 1.9f;
        mValue.UpgradeMoneyParameter_WhenFailed = 0.3f;
        mValue.WinCommentStrArray = new string[] { "台灣安全,人民有錢!", "貨出得去,人進得來,台灣發大財", "請行政院長回答,台灣發大財!" };
        mValue.LoseCommentStrArray = new string[] { "世間苦人多，今天我最苦", "大家不想跟我一塊發財嗎?" };
        mValue.OutCommentStrArray = new string[] { "你失去所有的支持者,就算有花不完的錢也沒用!" };
        mValue.BankruptCommentStrArray = new string[] { "你雖然有高支持度,但你破產了,將無法繼續這場選戰!" };
        return mValue;
    }

    /// <summary>
    /// Defaults for id 4, with the highest voterate range here (0.6 to 0.64 after adding the base)
    /// and the lowest funds, about 50,000,000 at level 1.
    /// </summary>
    CandidatetDefaultValue GetCandidateDefaultValue_4()
    {
        Color color;
        ColorUtility.TryParseHtmlString("#BCBEC0", out color);
        var mValue = new CandidatetDefaultValue();
        mValue._name = "柯P";
        mValue.isLock = false;
        mValue.price = 0;
        mValue.color = color;
        mValue.Min_Supporter_Value = 0.95f;
        mValue.Min_Voterate_Value = 0.1f;
        mValue.Min_Funds_Value = 0.50f;
        mValue.Max_Supporter_Value = 1.036f;
        mValue.Max_Voterate_Value = 0.14f;
        mValue.Max_Funds_Value = 0.56f;
        mValue.UpgradeMoneyParameter = 1.2f;
        mValue.UpgradeMoneyParameter_WhenFailed = 0.3f;
        mValue.WinCommentStrArray = new string[] { "明天七點還是要開會", "DOTHERIGHTTHINGDOTHINGSRIGHT", "是這樣啦，我認為還是要做對的事" };
        mValue.LoseCommentStrArray = new string[] { "是這樣啦，我認為台灣人民素質還不行", "我覺得沒選上怪怪的" };
        mValue.OutCommentStrArray = new string[] { "你失去所有的支持者,就算有花不完的錢也沒用!" };
        mValue.BankruptCommentStrArray = new string[] { "你雖然有高支持度,但你破產了,將無法繼續這場選戰!" };
        return mValue;
    }

    /// <summary>
    /// Defaults for id 5. Its voterate offsets put it between 0.35 and 0.38, and its narrow ranges
    /// give small gains per level.
    /// </summary>
    CandidatetDefaultValue GetCandidateDefaultValue_5()
    {
        Color color;
        ColorUtility.TryParseHtmlString("#75C2AF", out color);
        var mValue = new CandidatetDefaultValue();
        mValue._name = "小政政";
        mValue.isLock = false;
        mValue.price = 0;
        mValue.color = color;
        mValue.Min_Supporter_Value = 0.55f;
        mValue.Min_Voterate_Value = -0.15f;
        mValue.Min_Funds_Value = 0.80f;
        mValue.Max_Supporter_Value = 0.61f;
        mValue.Max_Voterate_Value = -0.12f;
        mValue.Max_Funds_Value = 0.82f;
        mValue.UpgradeMoneyParameter = 0.85f;
        mValue.UpgradeMoneyParameter_WhenFailed = 0.3f;
        mValue.WinCommentStrArray = new string[] { "好開心，我沒想過我真會選上呢！", "科技治國，從今天起不再是口號了" };
        mValue.LoseCommentStrArray = new string[] { "繼續回花蓮種樹嘍！", "回去跟小黃、小黑一起曬太陽嘍！" };
        mValue.OutCommentStrArray = new string[] { "你失去所有的支持者,就算有花不完的錢也沒用!" };
        mValue.BankruptCommentStrArray = new string[] { "你雖然有高支持度,但你破產了,將無法繼續這場選戰!" };
        return mValue;
    }

    /// <summary>
    /// Defaults for id 6, locked at the highest price shown here. Funds start at exactly Base_Funds
    /// because Min_Funds_Value is 1.0.
    /// </summary>
    CandidatetDefaultValue GetCandidateDefaultValue_6()
    {
        Color color;
        ColorUtility.TryParseHtmlString("#FDCC65", out color);
        var mValue = new CandidatetDefaultValue();
        mValue._name = "喬王";
        mValue.isLock = true;
        mValue.price = 59999;//鎖定解鎖費用
        mValue.color = color;
        mValue.Min_Supporter_Value = 0.70f;
        mValue.Min_Voterate_Value = -0.15f;
        mValue.Min_Funds_Value = 1.0f;
        mValue.Max_Supporter_Value = 0.73f;
        mValue.Max_Voterate_Value = -0.13f;
        mValue.Max_Funds_Value = 1.04f;
        mValue.UpgradeMoneyParameter = 1.5f;
        mValue.UpgradeMoneyParameter_WhenFailed = 0.15f;
        mValue.WinCommentStrArray = new string[] { "我一定把每個人都喬的服服貼貼", "謝謝,接下來讓我來團結所有人" };
        mValue.LoseCommentStrArray = new string[] { "不管誰當選,都會需要我的能力" , "與其參加這種奇奇怪怪的選舉,不如專注培養我的能力" };
        mValue.OutCommentStrArray = new string[] { "你失去所有的支持者,就算有花不完的錢也沒用!" };
        mValue.BankruptCommentStrArray = new string[] { "你雖然有高支持度,但你破產了,將無法繼續這場選戰!" };
        return mValue;
    }

    // Start is called before the first frame update
    void Start()
    {
      
    }

    /// <summary>
    /// Reads the saved candidate. When nothing is saved yet, a level-1 candidate is built from the
    /// defaults and written back at once, so later reads return the stored values instead of new
    /// random rolls. mIsselected is only passed on to CandidateInit.
    /// </summary>
    Candidate GetCandidate(int mID,bool mIsselected)
    {
        Candidate candidate = PlayerPrefsHelper.LoadCandidate(mID);
        if (candidate == null)
        {
            candidate = CandidateInit(mID,mIsselected);
            PlayerPrefsHelper.SaveCandidate(mID, candidate);
        }
        return candidate;
    }

    /// <summary>
    /// Rolls the gain for one level. Each stat's range from Min to Max is split into Max_Levels - 1
    /// = 19 equal steps, so nineteen upgrades from level 1 cover the range on average. For id 0:
    /// the supporter step is (0.97 - 0.95) / 19 ≈ 0.00105, times 5,000,000 ≈ 5,263. The funds step
    /// ≈ 0.00421, times 100,000,000 ≈ 421,052, and the voterate step ≈ 0.000526.
    /// </summary>
    public CandidateValueItem GetNextUpgradeValue(int mId)
    {
        var nextUpgradeValue = new CandidateValueItem();
       
        CandidatetDefaultValue mCandidate = GetCandidateDefaultValue(mId);

        float SupporterSteps = (mCandidate.Max_Supporter_Value - mCandidate.Min_Supporter_Value) / (Max_Levels -1);
        float FundsSteps = (mCandidate.Max_Funds_Value - mCandidate.Min_Funds_Value) / (Max_Levels - 1);
        float VoterateSteps = (mCandidate.Max_Voterate_Value - mCandidate.Min_Voterate_Value) / (Max_Levels - 1);

        long supporter = (long)(Base_Supporter * SupporterSteps);//返還支持度 隨機-5%至+5%
        long funds = (long)(Base_Funds * FundsSteps);//返還資金
        float _voterate = VoterateSteps;//返還得票率

        // Each gain gets its own independent jitter in [-5%, +5%]. The long casts truncate toward
        // zero, so the 5,263 supporters above end between 5,000 and 5,526.
        supporter += (long)(supporter * UnityEngine.Random.Range(-0.05f, 0.05f));
        funds += (long)(funds * UnityEngine.Random.Range(-0.05f, 0.05f));
        _voterate += VoterateSteps * UnityEngine.Random.Range(-0.05f, 0.05f);

        nextUpgradeValue.Supporter = supporter;
        nextUpgradeValue.Funds = funds;
        nextUpgradeValue.Voterate = _voterate;

        return nextUpgradeValue;
    }

    /// <summary>
    /// The price is (supporters + funds / 20) × voterate, cut to an integer, divided by 10000, then
    /// scaled by UpgradeMoneyParameter and truncated. For id 0 at level 1: 4,750,000 + 80,000,000 /
    /// 20 = 8,750,000; × 0.55 = 4,812,500; / 10000 = 481; × 1.2 = 577.2, giving 577. Prices
    /// therefore rise as stats rise with level.
    /// </summary>
    public int GetNextUpgradePrice(int mId,CandidateValueItem mValueItem)
    {
        CandidatetDefaultValue mCandidate = GetCandidateDefaultValue(mId);

        // Funds / Max_Levels is long division. The inner int cast truncates before the division by
        // 10000, so the fraction is dropped before UpgradeMoneyParameter is applied.
        int price = (int)((int)((mValueItem.Supporter + (mValueItem.Funds / Max_Levels)) * mValueItem.Voterate) / 10000 * mCandidate.UpgradeMoneyParameter);

        return price;
    }

    /// <summary>
    /// Builds a level-1 candidate with no wins or losses. Supporters and funds are the bases times
    /// the Min factors, and voterate is Base_Voterate plus the Min offset. The next-level gain and
    /// its price are filled in so the first upgrade is ready.
    /// </summary>
    Candidate CandidateInit(int mId, bool mIsSelected)
    {
        int price_NextUpgrade;
        CandidatetDefaultValue mCandidate = GetCandidateDefaultValue(mId);

        // This value holds the gain for the next level. currentValue below holds the current stats,
        // which are used only for pricing.
        CandidateValueItem nextUpgradeValue = GetNextUpgradeValue(mId);

        long supporter = (long)(Base_Supporter * mCandidate.Min_Supporter_Value);
        long funds = (long)(Base_Funds * mCandidate.Min_Funds_Value);
        float voterate = Base_Voterate + mCandidate.Min_Voterate_Value;
        CandidateValueItem currentValue = new CandidateValueItem { Supporter = supporter, Funds = funds, Voterate = voterate };
        price_NextUpgrade = GetNextUpgradePrice(mId, currentValue);

        return new Candidate { id = mId, isLock = mCandidate.isLock, level = 1, win = 0, lose = 0, supporter = supporter, funds = funds, voterate = voterate, supporter_NextUpgrade = nextUpgradeValue.Supporter, funds_NextUpgrade = nextUpgradeValue.Funds, voterate_NextUpgrade = nextUpgradeValue.Voterate, price_NextUpgrade = price_NextUpgrade, isGameStart = false};
    }

    /// <summary>
    /// Raises mCandidate one level per pass until it reaches mTargetLevel; a target at or below the
    /// current level changes nothing. The same object is changed and returned.
    /// </summary>
    Candidate CandidateUpgrade(Candidate mCandidate, int mTargetLevel)
    {
        while (mCandidate.level < mTargetLevel)
        {
            mCandidate.level++;
            // Each pass first applies the gain stored for this step, then rolls a fresh gain and
            // prices the next level from the raised stats. This keeps price_NextUpgrade in step
            // with the stats after this level.
            mCandidate.supporter += mCandidate.supporter_NextUpgrade;
            mCandidate.funds += mCandidate.funds_NextUpgrade;
            mCandidate.voterate += mCandidate.voterate_NextUpgrade;
            CandidateValueItem new_nextvalue = GetNextUpgradeValue(mCandidate.id);
            var currentValue = new CandidateValueItem { Supporter = mCandidate.supporter, Funds = mCandidate.funds, Voterate = mCandidate.voterate };
            int new_price_nextvalue = GetNextUpgradePrice(mCandidate.id, currentValue);
            mCandidate.supporter_NextUpgrade = new_nextvalue.Supporter;
            mCandidate.funds_NextUpgrade = new_nextvalue.Funds;
            mCandidate.voterate_NextUpgrade = new_nextvalue.Voterate;
            mCandidate.price_NextUpgrade = new_price_nextvalue;
        }
        return mCandidate;
    }

    /// <summary>
    /// Counts unlocked candidates by loading all seven, which also creates and saves any candidate
    /// not stored yet.
    /// </summary>
    int GetUnlockCandidateCount()
    {
        int mUnlockCandCount = 0;
        for (int i = 0; i < CandidateCount; i++)
        {
            Candidate mCandidate = GetCandidate(i);
            if (!mCandidate.isLock) mUnlockCandCount++;
        }
        return mUnlockCandCount;
    }

    /// <summary>
    /// Returns the six ids other than the saved selected id, in shuffled order.
    /// </summary>
    int[] GetUnselectedCandidateIDArray()
    {
        int[] iDs = new int[CandidateCount - 1];
        int mSelectedID = PlayerPrefsHelper.LoadSelectedCandidateID();
        int IDIndex = 0;
        for (int i = 0; i < CandidateCount; i++)
        {
            if(i != mSelectedID)
            {
                iDs[IDIndex] = i;
                IDIndex++;
            }
        }
        iDs = ShuffleHelper.Shuffle(iDs);
        return iDs;
    }

    /// <summary>
    /// Like the method above, but it skips locked candidates and loads each one to check its lock.
    /// The array is sized for the unlocked candidates other than the selected one.
    /// </summary>
    int[] GetUnselectedCandidateIDArray_ExcludeLock()
    {
        int[] iDs = new int[GetUnlockCandidateCount() - 1];
        int mSelectedID = PlayerPrefsHelper.LoadSelectedCandidateID();
        int IDIndex = 0;
        for (int i = 0; i < CandidateCount; i++)
        {
            Candidate mCandidate = GetCandidate(i);
            if (i != mSelectedID && !mCandidate.isLock)
            {
                iDs[IDIndex] = i;
                IDIndex++;
            }
        }
        iDs = ShuffleHelper.Shuffle(iDs);
        return iDs;
    }

    /// <summary>
    /// Generates mCount opponents for a match, or returns null if more than six are asked for.
    /// Opponents are built fresh from the defaults and upgraded to a random level rather than
    /// loaded from saves, and nothing is saved here.
    /// </summary>
    Candidate[] GetCompetitorCandidate(int mCount)
    {
        if (mCount > (CandidateCount - 1))return null;

        int mSelectedID = PlayerPrefsHelper.LoadSelectedCandidateID();
        int mSelectedLevel = GetCandidate(mSelectedID).level;

        int[] levels = new int[mCount];
        for (int i = 0; i < mCount; i++)
        {
            // The level is drawn from the selected level minus 0..5 up to the selected level plus
            // 0..5, both offsets random and the upper bound made inclusive by the + 1, then
            // clamped to 1..20. For selected level 3 with offsets 5 and 2, this is
            // Random.Range(-2, 6), and a draw of -1 becomes 1.
            int maxlevel = mSelectedLevel + UnityEngine.Random.Range(0, CompetitorLevelParameter + 1);
            int level = UnityEngine.Random.Range(mSelectedLevel - UnityEngine.Random.Range(0, CompetitorLevelParameter + 1), maxlevel + 1);

            if (level >= Max_Levels)
            { 
                level = Max_Levels; 
            }
            else if(level <= Min_Levels)
            {
                level = Min_Levels;
            }
            levels[i] = level;
        }

        // Opponent ids come from the shuffled unlocked ids other than the selected one, so each
        // opponent is a different candidate; at least mCount such ids are needed.
        var candIDs = GetUnselectedCandidateIDArray_ExcludeLock();

        Candidate[] mCandidates = new Candidate[mCount];
        //Init
        for (int i = 0; i < mCount; i++)
        {
            // CandidateUpgrade rolls new gains at each level, so two matches against the same
            // candidate at the same level give slightly different stats.
            mCandidates[i] = CandidateInit(candIDs[i],false);
            mCandidates[i] = CandidateUpgrade(mCandidates[i], levels[i]);
        }

        return mCandidates;
    }

    //遊戲開始
    public void GameInit()
    {
        // Starts a match for the saved selected candidate. It resets the result flags, sets the
        // day count, copies stats into the per-match fields, attaches two opponents, draws quiz
        // indices and saves the whole state. Any earlier match state on this candidate is
        // replaced.
        int mID = PlayerPrefsHelper.LoadSelectedCandidateID();
        var candidate = GetCandidate(mID);

        candidate.isGameStart = true;
        candidate.isWin = false;


        //總日程

        int mTotalDays;
        // Days grow by one for every five levels: level 1 gives 3 + (int)0.2 = 3, level 5 gives 4,
        // and level 20 gives 7.
        mTotalDays = Min_Days + (int)(0.2f * candidate.level);

        candidate.remainingNumberofDays = mTotalDays;
        candidate.IsBankrupt = false;
        candidate.IsOut = false;


        //基礎數值
        candidate.supporterOnGame = candidate.supporter;
        // The OnGame fields are the working values for this match, so the base stats keep their
        // values.
        candidate.fundsOnGame = candidate.funds;
        candidate.voterateOnGame = candidate.voterate;

        //對手資訊
        var mCompetitorArray = GetCompetitorCandidate(2);
        // Each opponent gets a random nickname of 5 to 9 characters, since Random.Range with ints
        // excludes the upper bound 10. Their win and lose counts stay at 0.
        candidate.CompetitorArray = new Competitor[2];
        candidate.CompetitorArray[0] = new Competitor();
        candidate.CompetitorArray[0].nickname = GetNickname(UnityEngine.Random.Range(5,10));
        candidate.CompetitorArray[0].id = mCompetitorArray[0].id;
        candidate.CompetitorArray[0].level = mCompetitorArray[0].level;
        candidate.CompetitorArray[0].supporter = mCompetitorArray[0].supporter;
        candidate.CompetitorArray[0].funds = mCompetitorArray[0].funds;
        candidate.CompetitorArray[0].voterate = mCompetitorArray[0].voterate;

        candidate.CompetitorArray[0].supporterOnGame = mCompetitorArray[0].supporter;
        candidate.CompetitorArray[0].fundsOnGame = mCompetitorArray[0].funds;
        candidate.CompetitorArray[0].voterateOnGame = mCompetitorArray[0].voterate;
        candidate.CompetitorArray[0].IsBankrupt = false;
        candidate.CompetitorArray[0].IsOut = false;

        candidate.CompetitorArray[1] = new Competitor();
        candidate.CompetitorArray[1].nickname = GetNickname(UnityEngine.Random.Range(5, 10));
        candidate.CompetitorArray[1].id = mCompetitorArray[1].id;
        candidate.CompetitorArray[1].level = mCompetitorArray[1].level;
        candidate.CompetitorArray[1].supporter = mCompetitorArray[1].supporter;
        candidate.CompetitorArray[1].funds = mCompetitorArray[1].funds;
        candidate.CompetitorArray[1].voterate = mCompetitorArray[1].voterate;
        candidate.CompetitorArray[1].supporterOnGame = mCompetitorArray[1].supporter;
        candidate.CompetitorArray[1].fundsOnGame = mCompetitorArray[1].funds;
        candidate.CompetitorArray[1].voterateOnGame = mCompetitorArray[1].voterate;
        candidate.CompetitorArray[1].IsBankrupt = false;
        candidate.CompetitorArray[1].IsOut = false;

        // The quiz pools come from the loaded lists when present, otherwise from the fixed counts.
        // One distinct index is drawn per day, and a pool smaller than the day count yields fewer
        // indices.
        if (AssetBundleLoader.NormalQuizList != null)
        {
            candidate.NormalQuizArray = GetRandomList(AssetBundleLoader.NormalQuizList.Count, mTotalDays).ToArray();//題庫亂數
        }
        else
        {
            candidate.NormalQuizArray = GetRandomList(NormalQuizCount, mTotalDays).ToArray();//題庫亂數
        }

        if (AssetBundleLoader.EventQuizList != null)
        {
            candidate.EventQuizArray = GetRandomList(AssetBundleLoader.EventQuizList.Count, mTotalDays).ToArray();//題庫亂數
        }
        else
        {
            candidate.EventQuizArray = GetRandomList(EventQuizCount, mTotalDays).ToArray();//題庫亂數
        }

        // No event questions have been used yet in this match.
        candidate.EventDays = 0;

        PlayerPrefsHelper.SaveCandidate(candidate.id, candidate);
    }

    //Select 所有用這個
    public Candidate GetCandidate(int mID)
    {
        return GetCandidate(mID, false);
    }

    /// <summary>
    /// Loads all seven candidates in id order, creating and saving any that are not stored yet.
    /// </summary>
    public Candidate[] GetAllCandidate()
    {
        Candidate[] mCandidateArray = new Candidate[CandidateCount];
        for (int i = 0; i < CandidateCount; i++)
        {
            mCandidateArray[i] = GetCandidate(i, false);
        }
        
        return mCandidateArray;
    }

    public Candidate GetSelectedCandidate()
    {
        // Loads the candidate whose id is saved as selected, creating it if nothing is stored.
        int SelectedID = PlayerPrefsHelper.LoadSelectedCandidateID();
        return GetCandidate(SelectedID, true);
    }

    /// <summary>
    /// Returns mCount saved, unlocked candidates other than the selected one, in random order, or
    /// null when mCount is 7 or more. Unlike GetCompetitorCandidate, these are the stored
    /// candidates, not freshly generated ones.
    /// </summary>
    public Candidate[] GetUnselectedCandidateArray(int mCount)
    {
        if (mCount >= CandidateCount) return null;

        int[] IDArray = GetUnselectedCandidateIDArray_ExcludeLock();
        Candidate[] mCandidateArray = new Candidate[mCount];
        for (int i = 0; i < mCount; i++)
        {
            mCandidateArray[i] = GetCandidate(IDArray[i], false);
        }

        return mCandidateArray;
    }

    /// <summary>
    /// Builds new default objects for all seven ids on every call.
    /// </summary>
    public CandidatetDefaultValue[] GetAllCandidateDefaultValue()
    {
        CandidatetDefaultValue[] mCandidateDefaultValueArray = new CandidatetDefaultValue[CandidateCount];
        for (int i = 0; i < CandidateCount; i++)
        {
            mCandidateDefaultValueArray[i] = GetCandidateDefaultValue(i);
        }

        return mCandidateDefaultValueArray;
    }

    /// <summary>
    /// Clears the lock on the saved candidate and saves it; no price is charged here.
    /// </summary>
    public void UnlockCandidate(int mID)
    {
        var mCand = GetCandidate(mID, false);
        mCand.isLock = false;
        PlayerPrefsHelper.SaveCandidate(mID, mCand);
    }

    /// <summary>
    /// Builds a random string of the given length from a 38-character set of capital letters,
    /// digits, '.' and '-', drawing each position independently.
    /// </summary>
    public static string GetNickname(int length)
    {
        char[] chars = Enumerable.Range(0, length)
            .Select(x => "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789.-"[UnityEngine.Random.Range(0, "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789.-".Length)])
            .ToArray();
        return new string(chars);
    }

    /// <summary>
    /// Builds mCount distinct three-character names, taking one character each from thirdName,
    /// secondName and LastName in that order. A name already in the array is rejected, and stepping
    /// i back redraws the same slot.
    /// </summary>
    public static string[] GetChineseNames(int mCount)
    {
        string[] names = new string[mCount];

        string[] LastName = { "趙", "錢", "孫", "李", "週", "吳", "鄭", "王", "馮", "陳", "褚", "衛", "蔣", "沈", "韓", "楊", "朱", "秦", "尤", "許",
                      "何", "呂", "施", "張", "孔", "曹", "嚴", "華", "金", "魏", "陶", "姜", "戚", "謝", "鄒", "喻", "柏", "水", "竇", "章",
                      "雲", "蘇", "潘", "葛", "奚", "範", "彭", "郎" };
        string[] secondName = { "魯", "韋", "昌", "馬", "苗", "鳳", "花", "方", "俞", "任", "袁", "柳", "酆", "鮑", "史", "唐", "費", "廉", "岑", "薛",
                     "雷", "賀", "倪", "湯", "滕", "殷", "羅", "畢", "郝", "鄔", "安", "常", "樂", "於", "時", "傅", "皮", "卞", "齊", "康",
                     "伍", "餘", "元", "卜", "顧", "孟", "平", "黃"};
        string[] thirdName = { "梅", "盛", "林", "刁", "鍾", "徐", "邱", "駱", "高", "夏", "蔡", "樊", "胡", "凌", "霍", "虞", "萬", "支", "柯", "昝",
                     "管", "盧", "莫", "經", "房", "裘", "繆", "幹", "解", "應", "宗", "丁", "宣", "賁", "鄧", "鬱", "單", "杭", "洪", "包",
                     "諸", "左", "石", "崔", "吉", "鈕", "龔", "程", "嵇", "邢", "滑", "裴", "陸", "榮", "翁", "荀", "羊", "於", "惠", "甄",
                     "麴", "家", "封", "芮", "羿", "儲", "靳", "汲", "邴", "糜", "松", "井" };
        for (int i = 0; i < mCount; i++)
        {
            string l = thirdName[UnityEngine.Random.Range(0, thirdName.Length)];
            string m = secondName[UnityEngine.Random.Range(0, secondName.Length)];
            string f = LastName[UnityEngine.Random.Range(0, LastName.Length)];

            string nickname = l + m + f;


            bool hasname = false;
            for (int j = 0; j < names.Length; j++)
            {
                if(names[j] == nickname)
                {
                    hasname = true;
                }
            }

            if (!hasname)
            {
                names[i] = nickname;
            }
            else
            {
                i--;
            }
        }

        return names;
    }

    #region GetRandomList
    /// <summary>
    /// Shuffles 0..mMaxLength-1 by sorting on random keys and keeps the first mLength, giving
    /// distinct indices in random order. If mLength exceeds mMaxLength, all indices are returned.
    /// </summary>
    List<int> GetRandomList(int mMaxLength, int mLength)
    {
        var rnd = new System.Random();
        return Enumerable.Range(0, mMaxLength) // 避免陣列越界
        .OrderBy(x => rnd.Next())               // 打亂陣列
        .Take(mLength)                        // 獲取陣列
        .ToList();
    }
    #endregion
}

/// <summary>
/// Serializable record of one opponent for a match, holding its base stats and per-match copies;
/// GameInit stores two of them in Candidate.CompetitorArray.
/// </summary>
[System.Serializable]
public class Competitor
{
    public int id;
    public int level;

    public string nickname;

    public int win;
    public int lose;

    public long supporter;
    public long funds;
    public float voterate;

    /// <summary>
    /// Working values for the match, which GameInit sets equal to the base stats.
    /// </summary>
    public long supporterOnGame;
    public long fundsOnGame;
    public float voterateOnGame;

    public bool IsOut;
    public bool IsBankrupt;
}


[System.Serializable]
public partial class Candidate
{
    /// <summary>
    /// Saved state of a candidate: lasting progress (lock, level, record, stats and next upgrade)
    /// plus the state of the current match.
    /// </summary>
    public int id;
    public bool isLock;

    public int level;
    public int win;
    public int lose;

    public long supporter;
    public long funds;
    public float voterate;

    /// <summary>
    /// Gain applied by the next CandidateUpgrade step, rolled in advance by GetNextUpgradeValue.
    /// </summary>
    public long supporter_NextUpgrade;
    public long funds_NextUpgrade;
    public float voterate_NextUpgrade;

    /// <summary>
    /// Cost of the next level from GetNextUpgradePrice, computed on the current stats.
    /// </summary>
    public int price_NextUpgrade;


    //目前遊戲資訊
    public bool isGameStart;

    public bool isWin;
    public bool IsOut;
    public bool IsBankrupt;

    //總剩下天數
    public int remainingNumberofDays;

    //兩位對手
    public Competitor[] CompetitorArray;

    /// <summary>
    /// Per-match copies of supporter, funds and voterate, set in GameInit.
    /// </summary>
    public long supporterOnGame;
    public long fundsOnGame;
    public float voterateOnGame;

    //問題應答
    public int[] NormalQuizArray;
    /// <summary>
    /// Both quiz arrays hold pool indices, up to one per day of the match, drawn without repeats by
    /// GetRandomList.
    /// </summary>
    public int[] EventQuizArray;

    //已用過的事件題數目
    public int EventDays;
}

public partial class CandidatetDefaultValue
{
    /// <summary>
    /// Fixed tuning for one candidate: lock state and unlock price, color, the level-1 (Min) and
    /// average level-20 (Max) values of the three stats, upgrade price factors, and text lines for
    /// each match outcome.
    /// </summary>
    public string _name;
    public bool isLock;
    public int price;
    public Color color;

    /// <summary>
    /// Supporter and funds values are factors of Base_Supporter and Base_Funds, while voterate
    /// values are offsets added to Base_Voterate.
    /// </summary>
    public float Min_Supporter_Value;
    public float Min_Voterate_Value;
    public float Min_Funds_Value;
    public float Max_Supporter_Value;
    public float Max_Voterate_Value;
    public float Max_Funds_Value;

    /// <summary>
    /// Multiplier applied last in GetNextUpgradePrice.
    /// </summary>
    public float UpgradeMoneyParameter;
    public float UpgradeMoneyParameter_WhenFailed;

    public string[] WinCommentStrArray;
    public string[] LoseCommentStrArray;
    public string[] OutCommentStrArray;
    public string[] BankruptCommentStrArray;
}
