/*
 * Builds the post-game result screen for the selected candidate and saves the game's outcome.
 * Start computes the ticket reward and stores it, bumps the win or lose count and the play count,
 * picks the comment texts, and then runs one DOTween sequence. That sequence shows the pre-game
 * numbers and counts them up to the new saved values. When the sequence ends, LuckyWheelEnable may
 * start the lucky wheel with this game's reward as its base, and LuckyWheelDone adds the wheel's
 * tickets on top. The three button handlers choose the next scene or submit the win count to a
 * leaderboard.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class ResultManager : MonoBehaviour {

    [Header("Manager")]
    public CandidateManager CandidateManager;
    public LuckyWheelManager LuckyWheelManager;

    [Header("Object")]
    public Sprite[] CandidateSpriteArray;
    public Text Text_GetTicket;
    public Text Text_TotalTicket;
    public Text Text_WinValue;
    public Text Text_LoseValue;

    public Text Text_Comment;
    public Text Text_TitleComment_Small;
    public Text Text_TitleComment_Big;
    public GameObject Image_Comment;
    public GameObject Bnt_Upgrade;
    public GameObject Bnt_Replay;
    public GameObject Bnt_Leaderboard;
    public Image Image_Candidate;

    [Header("VFX")]
    public GameObject[] Particle_Normal;
    public GameObject[] Particle_Money;

    /// <summary>
    /// Copied from the candidate near the end of Start, and read afterwards by SetVFX and AnimInit.
    /// </summary>
    private bool IsWin = false;
    /// <summary>
    /// This game's ticket reward, kept so LuckyWheelEnable can pass it to the wheel as its base.
    /// </summary>
    private int GotTicket = 0;

    // Use this for initialization
    void Start () {
        // Funds count one-twentieth as much as supporters in the ticket formula below.
        int mDivideFunds = 20;

        int mSelectID = PlayerPrefsHelper.LoadSelectedCandidateID();
        Candidate mCandidate = CandidateManager.GetCandidate(mSelectID);
        CandidatetDefaultValue mDefaultValue = CandidateManager.GetCandidateDefaultValue(mSelectID);

        //set candidate sprite
        if (CandidateSpriteArray.Length != 0) {
            Image_Candidate.sprite = CandidateSpriteArray[mSelectID];
        }

        //get total ticket
        GotTicket = (int)(((mCandidate.supporterOnGame + mCandidate.fundsOnGame / mDivideFunds) * mCandidate.voterateOnGame) / 10000f);
        // The reward above is (supporters + funds/20) * voterate / 10000, truncated to int: 3000
        // supporters, 40000 funds and voterate 50 give 5000 * 50 / 10000 = 25. An out or bankrupt
        // candidate has that scaled by its failure parameter.
        if (mCandidate.IsOut || mCandidate.IsBankrupt) {
            GotTicket = (int)(GotTicket * mDefaultValue.UpgradeMoneyParameter_WhenFailed);
        }
        // Stored before the total is loaded further down, so the displayed total already includes
        // this reward; AnimInit subtracts it again to animate the increase.
        PlayerPrefsHelper.AddTicket(GotTicket);
        Text_GetTicket.text = GotTicket.ToString();

        //set win lose
        if (mCandidate.isWin) {
            // The count is raised and saved here; AnimInit later shows one less and counts up to
            // this value.
            mCandidate.win++;
        }
        else {
            mCandidate.lose++;
        }
        Text_WinValue.text = mCandidate.win.ToString();
        Text_LoseValue.text = mCandidate.lose.ToString();

        //save data
        PlayerPrefsHelper.SaveCandidate(mCandidate.id, mCandidate);

        //set total ticket
        Text_TotalTicket.text = PlayerPrefsHelper.LoadTicket().ToString();

        //set comment
        if (mCandidate.isWin) {
            // A win takes precedence over out and bankrupt. Each comment array needs at least one
            // entry, or indexing with Random.Range(0, 0) fails.
            Text_Comment.text = mDefaultValue.WinCommentStrArray[Random.Range(0, mDefaultValue.WinCommentStrArray.Length)];
        }
        else if (mCandidate.IsOut) {
            Text_Comment.text = mDefaultValue.OutCommentStrArray[Random.Range(0, mDefaultValue.OutCommentStrArray.Length)];
        }
        else if (mCandidate.IsBankrupt) {
            Text_Comment.text = mDefaultValue.BankruptCommentStrArray[Random.Range(0, mDefaultValue.BankruptCommentStrArray.Length)];
        }
        else {
            Text_Comment.text = mDefaultValue.LoseCommentStrArray[Random.Range(0, mDefaultValue.LoseCommentStrArray.Length)];
        }

        //Set Text_Comment_Big
        if (mCandidate.IsOut) {
            // The title texts are only changed for out or bankrupt; in every other case they keep
            // whatever text the scene gives them.
            Text_TitleComment_Small.text = "人跑光了";
            Text_TitleComment_Big.text = "你出局了!";
        }
        else if (mCandidate.IsBankrupt) {
            Text_TitleComment_Small.text = "錢用完了";
            Text_TitleComment_Big.text = "你破產了!";
        }

        // Must be set before SetVFX and AnimInit, which both branch on it.
        IsWin = mCandidate.isWin;
        // Incremented before SetRate and SetLetter run, so their checks see this game in the
        // count.
        PlayerPrefsHelper.AddPlayTimes();

        SetRate();
        SetLetter();
        SetVFX();
        AnimInit();
    }

    private void SetRate() {
        int mPlayTimes = PlayerPrefsHelper.LoadPlayTimes();
        // Turns the rating prompt on only on the 5th, 20th and 35th plays; the flag is never
        // cleared here.
        if (mPlayTimes == 5 || mPlayTimes == 20 || mPlayTimes == 35) {
            PlayerPrefsHelper.SaveIsRateEnable(true);
        }
    }

    private void SetLetter() {
        // Turns the letter on only on the 10th play. UpgradeClick and ReplayClick then send the
        // player to the Letter scene until it is read.
        if (PlayerPrefsHelper.LoadPlayTimes() == 10) {
            PlayerPrefsHelper.SaveIsLetterEnable(true);
        }
    }

    private void SetVFX() {
        if (IsWin) {
            // On a win, candidate 3 gets the money particles and every other candidate gets the
            // normal ones; a loss shows none.
            if (PlayerPrefsHelper.LoadSelectedCandidateID() == 3) {
                for (int i = 0; i < Particle_Money.Length; i++) {
                    Particle_Money[i].SetActive(true);
                }
            }
            else {
                for (int i = 0; i < Particle_Normal.Length; i++) {
                    Particle_Normal[i].SetActive(true);
                }
            }
            
        }
    }

    private void AnimInit() {
        // Zero-duration fades hide these images at once so the sequence can fade them back in.
        Bnt_Upgrade.GetComponent<Image>().DOFade(0, 0);
        Bnt_Replay.GetComponent<Image>().DOFade(0, 0);
        Bnt_Leaderboard.GetComponent<Image>().DOFade(0, 0);
        Image_Comment.GetComponent<Image>().DOFade(0, 0);
        if (Text_TitleComment_Small != null) {
            Text_TitleComment_Small.DOFade(0, 0);
            Text_TitleComment_Big.DOFade(0, 0);
        }

        // The texts hold the counts that Start already raised. Only the count that changed is
        // shown one lower, so the tween below can count it back up by one.
        int mLoseValue = int.Parse(Text_LoseValue.text);
        mLoseValue--;
        int mWinValue = int.Parse(Text_WinValue.text);
        mWinValue--;
        if (IsWin) {
            Text_WinValue.text = mWinValue.ToString();
        }
        else {
            Text_LoseValue.text = mLoseValue.ToString();
        }

        // The ticket display restarts from before the game. With a total of 500 that includes a
        // reward of 25, it shows 475 and counts to 500 while the reward counts from 0 to +25.
        int mGetTicket = int.Parse(Text_GetTicket.text);
        Text_GetTicket.text = "0";
        int mTotalTicket = int.Parse(Text_TotalTicket.text);
        int mTotalTicket_Before = mTotalTicket - mGetTicket;
        Text_TotalTicket.text = mTotalTicket_Before.ToString();

        // Captured before any From call moves the panel, so it is the final resting position.
        Vector2 mMoveAnchorPos = Image_Comment.GetComponent<RectTransform>().anchoredPosition;
        string mCommentText = Text_Comment.text;
        // Cleared so that DOText can type the saved comment back in at 0.025 s per character; a
        // 40-character comment takes 1 s.
        Text_Comment.text = "";

        Sequence mSeq = DOTween.Sequence();
        mSeq.SetAutoKill(false);

        Tween mAnim_CommentFade = Image_Comment.GetComponent<Image>().DOFade(1, 0.5f);
        // Starts the panel 100 units below its resting position and moves it up to it during the
        // fade-in.
        Tween mAnim_Comment = (Image_Comment.GetComponent<RectTransform>().DOAnchorPosY(mMoveAnchorPos.y, 0.5f)).
            From(new Vector2(mMoveAnchorPos.x, mMoveAnchorPos.y - 100), true);
        Tween mAnim_CommentText = Text_Comment.DOText(mCommentText, mCommentText.Length * 0.025f);


        Tween mAnim_StatisticValue;
        if (!IsWin) {
            // Counts the changed statistic up by one over 0.5 s, then punches its scale once it
            // arrives.
            mAnim_StatisticValue = DOTween.To(value => Text_LoseValue.text = ((int)value).ToString(), mLoseValue, mLoseValue + 1, 0.5f).SetEase(Ease.OutExpo).OnComplete(() => Text_LoseValue.transform.DOPunchScale(new Vector3(0.35f, 0.35f), 0.5f, 1));
        }
        else {
            mAnim_StatisticValue = DOTween.To(value => Text_WinValue.text = ((int)value).ToString(), mWinValue, mWinValue + 1, 0.5f).SetEase(Ease.OutExpo).OnComplete(() => Text_WinValue.transform.DOPunchScale(new Vector3(0.35f, 0.35f), 0.5f, 1));
        }

        Tween mAnim_Ticket_Add = DOTween.To(value => Text_GetTicket.text = "+" + ((int)value).ToString(), 0, mGetTicket, 1.5f).SetEase(Ease.OutExpo).OnComplete(() => Text_GetTicket.transform.DOPunchScale(new Vector3(0.35f, 0.35f), 0.5f, 1));
        Tween mAnim_Ticket_Count = DOTween.To(value => Text_TotalTicket.text = ((int)value).ToString(), mTotalTicket_Before, mTotalTicket, 1.5f).SetEase(Ease.OutExpo).OnComplete(() => Text_TotalTicket.transform.DOPunchScale(new Vector3(0.35f, 0.35f), 0.5f, 1));

        Tween mAnim_Upgrade_Fade = Bnt_Upgrade.GetComponent<Image>().DOFade(1, 0.35f);
        Tween mAnim_Upgrade_Scale = (Bnt_Upgrade.transform.DOScale(new Vector3(1, 1, 1), 0.35f)).
            From(new Vector3(0, 0), true).SetEase(Ease.OutBounce);

        Tween mAnim_Replay_Fade = Bnt_Replay.GetComponent<Image>().DOFade(1, 0.35f);
        Tween mAnim_Replay_Scale = (Bnt_Replay.transform.DOScale(new Vector3(1, 1, 1), 0.35f)).
            From(new Vector3(0, 0), true).SetEase(Ease.OutBounce);

        Tween mAnim_Leaderboard_Fade = Bnt_Leaderboard.GetComponent<Image>().DOFade(1, 0.35f);
        Tween mAnim_Leaderboard_Scale = (Bnt_Leaderboard.transform.DOScale(new Vector3(1, 1, 1), 0.35f)).
            From(new Vector3(0, 0), true).SetEase(Ease.OutBounce);

        // Append waits for everything queued before it, while Join runs alongside the tween
        // appended just before it. The comment, titles, statistic, tickets and each button
        // therefore play in turn.
        mSeq.SetAutoKill(false);
        mSeq.Append(mAnim_CommentFade);
        mSeq.Join(mAnim_Comment);
        mSeq.Append(mAnim_CommentText);

        // Runs only when the small title text is assigned, which matches the null check on hiding
        // it above.
        if (Text_TitleComment_Small != null) {
            Vector2 mMoveAnchorPos_Small = Text_TitleComment_Small.GetComponent<RectTransform>().anchoredPosition;
            Tween mAnim_TitleCommentFade_Small = Text_TitleComment_Small.DOFade(1, 0.5f);
            Tween mAnim_TitleComment_Small = (Text_TitleComment_Small.gameObject.GetComponent<RectTransform>().DOAnchorPosY(mMoveAnchorPos_Small.y, 0.5f)).
                From(new Vector2(mMoveAnchorPos_Small.x, mMoveAnchorPos_Small.y - 100), true);
            Tween mAnim_TitleCommentFade_Big = Text_TitleComment_Big.DOFade(1, 0.5f);
            Tween mAnim_TitleComment_Big = (Text_TitleComment_Big.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.5f)).
                From(new Vector3(1.5f, 1.5f), true).SetEase(Ease.OutExpo);
            mSeq.Append(mAnim_TitleCommentFade_Small);
            mSeq.Join(mAnim_TitleComment_Small);
            mSeq.Append(mAnim_TitleCommentFade_Big);
            mSeq.Join(mAnim_TitleComment_Big);
        }

        mSeq.Append(mAnim_StatisticValue);
        mSeq.Append(mAnim_Ticket_Add);
        mSeq.Join(mAnim_Ticket_Count);
        mSeq.Append(mAnim_Upgrade_Fade);
        mSeq.Join(mAnim_Upgrade_Scale);
        mSeq.Append(mAnim_Replay_Fade);
        mSeq.Join(mAnim_Replay_Scale);
        mSeq.Append(mAnim_Leaderboard_Fade);
        mSeq.Join(mAnim_Leaderboard_Scale);
        // The lucky-wheel check waits until the whole result animation has finished.
        mSeq.OnComplete(() => LuckyWheelEnable());
    }

    public void UpgradeClick() {
        // The unfinished tutorial wins over the pending letter; only when neither applies does the
        // button go to its own scene.
        if (!PlayerPrefsHelper.LoadFinishTutorial()) {
            SceneManager.LoadScene("TutorialAfterGame");
            return;
        }
        else if (PlayerPrefsHelper.LoadIsLetterEnable() && !PlayerPrefsHelper.LoadIsReadLetter()) {
            SceneManager.LoadScene("Letter");
            return;
        }
        SceneManager.LoadScene("Upgrade");
    }

    public void ReplayClick() {
        // Uses the same routing as UpgradeClick, except that it ends at the menu.
        if (!PlayerPrefsHelper.LoadFinishTutorial()) {
            SceneManager.LoadScene("TutorialAfterGame");
            return;
        }
        else if (PlayerPrefsHelper.LoadIsLetterEnable() && !PlayerPrefsHelper.LoadIsReadLetter()) {
            SceneManager.LoadScene("Letter");
            return;
        }
        SceneManager.LoadScene("Menu");
    }

    public void LeaderboardClick() {
        int mSelectID = PlayerPrefsHelper.LoadSelectedCandidateID();
        Candidate mCandidate = CandidateManager.GetCandidate(mSelectID);
        string mLeaderboardID = "";
        // Candidate ids 0 to 6 each have their own leaderboard id; any other id falls back to id
        // 0's.
        switch (mSelectID) {
            case 0:
                mLeaderboardID = "YOUR_LEADERBOARD_ID_0";
                break;
            case 1:
                mLeaderboardID = "YOUR_LEADERBOARD_ID_1";
                break;
            case 2:
                mLeaderboardID = "YOUR_LEADERBOARD_ID_2";
                break;
            case 3:
                mLeaderboardID = "YOUR_LEADERBOARD_ID_3";
                break;
            case 4:
                mLeaderboardID = "YOUR_LEADERBOARD_ID_4";
                break;
            case 5:
                mLeaderboardID = "YOUR_LEADERBOARD_ID_5";
                break;
            case 6:
                mLeaderboardID = "YOUR_LEADERBOARD_ID_6";
                break;
            default:
                mLeaderboardID = "YOUR_LEADERBOARD_ID_0";
                break;
        }

        // Submits the candidate's saved total win count, which already includes this game's
        // result.
        GooglePGS.instance.SubmitScoreWithShowLeaderboardUI(mCandidate.win, mLeaderboardID);
    }

    private void LuckyWheelEnable() {
        System.DateTime mDatetime = PlayerPrefsHelper.LoadPreDatetime();
        System.DateTime mNow = System.DateTime.Now;
        System.TimeSpan mTimeSpan = mNow - mDatetime;
        // Once 24 hours or more have passed since the stored time, it resets the daily count to 5
        // and stores the current time as the new start.
        if (mTimeSpan.TotalHours >= 24) {
            PlayerPrefsHelper.SavePreDatetime(System.DateTime.Now);
            PlayerPrefsHelper.SaveADsRemainingTimes(5);
        }
        // With no remaining count, the wheel is not shown at all.
        if (PlayerPrefsHelper.LoadADsRemainingTimes() <= 0) {
            return;
        }

        // The wheel's base is this game's reward before any failure scaling? No: it is GotTicket
        // after the out or bankrupt scaling in Start.
        LuckyWheelManager.BaseTicket = GotTicket;
        LuckyWheelManager.Init();
    }

    public void LuckyWheelDone() {
        // Stores the wheel's tickets and counts the display up from the number currently shown, so
        // the animation adds on top of the result total.
        PlayerPrefsHelper.AddTicket(LuckyWheelManager.GotTicket);
        int mTotalTicket = int.Parse(Text_TotalTicket.text);
        int mTotalTicket_After = mTotalTicket + LuckyWheelManager.GotTicket;

        DOTween.To(value => Text_TotalTicket.text = ((int)value).ToString(), mTotalTicket, mTotalTicket_After, 1.5f).SetEase(Ease.OutExpo).OnComplete(() => Text_TotalTicket.transform.DOPunchScale(new Vector3(0.35f, 0.35f), 0.5f, 1));
    }
}
