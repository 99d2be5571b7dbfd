/*
 * Runs the in-game day loop: it shows floating question bubbles, opens a normal quiz when the
 * player taps a collider, applies the chosen answer's effects to the selected candidate and two
 * competitors, and passes the outcome to a result panel. Start wires the selected candidate into
 * GamesCandidateReceiver and lays out the scene, and Update drives the bubble timing until
 * IsTouchLock is set. ClickNormalQuizAnswer or ClickEventQuizAnswer compute deltas through
 * Calculation and store them in the *_AddValue_Main fields. ClickResultDone then either loads
 * another scene or returns to the main view, where an event quiz may be triggered. Quizzes are
 * always taken from the front of the candidate's quiz ID arrays, which are shortened after each
 * use, and candidate state is saved through PlayerPrefsHelper after every answer and every
 * completed day.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using DG.Tweening;

using GameAnalyticsSDK;

public class GamesManager : MonoBehaviour {

    /// <summary>
    /// CandidateManager supplies the selected candidate and initialises a new game in Start when
    /// that candidate's isGameStart flag is false.
    /// </summary>
    [Header("Manager")]
    public CandidateManager CandidateManager;

    /// <summary>
    /// The receivers are display components. This class fills in their public fields and then calls
    /// their Init methods, so every field must be assigned before the matching Init call.
    /// </summary>
    [Header("Receiver")]
    public GamesCandidateReceiver GamesCandidateReceiver;
    public NormalQuizReceiver NormalQuizReceiver;
    public EventQuizReceiver EventQuizReceiver;
    public ResultReceiver ResultReceiver;

    /// <summary>
    /// Number of completed days after which an event quiz may be rolled. It is re-drawn from the
    /// EventThresholdDaysMin and EventThresholdDaysMax range in Start and after each roll.
    /// </summary>
    private int EventThresholdDays;

    /// <summary>
    /// Members
    /// </summary>
    [Header("Object")]
    public GameObject Panel_Event;
    public GameObject Panel_Quiz;
    public GameObject Panel_Main;
    public GameObject Panel_Result;
    public RectTransform Panel_CompetitorMenu;
    public CanvasGroup Image_CompetitorBackground;
    public GameObject Image_CompetitorInIcon;
    public GameObject Image_CompetitorOutIcon;
    public GameObject RightUpMic, RightDownMic, LeftDownMic, LeftUpMic;
    public GameObject Sprite_Askgroup;
    public GameObject Sprite_QuizIcon0;
    public GameObject Sprite_QuizIcon1;
    public GameObject Sprite_QuizIcon2;
    public Image Image_QuizPeople;
    public GameObject Image_CandidateAnswer;
    public Text Text_CandidateAnswer;
    public GameObject Sprite_Candidate;
    public GameObject Sprite_Table;
    public RectTransform Panel_CandidateValue;

    [Header("Resource")]
    public Sprite[] CompetitorImageArray;
    public Sprite AnsBox_Big;
    public Sprite AnsBox_Small;
    public Sprite Sprite_Out;
    public Sprite Sprite_Bankrupt;
    public Color Color_Red;
    public Color Color_Green;
    public Sprite AnsBox_Event_Big;
    public Sprite AnsBox_Event_Small;
    public Sprite[] AskgroupArray;
    public Sprite[] QuizPeopleArray;
    public Sprite QuizBubbleRight;
    public Sprite QuizBubbleLeft;
    public Sprite Sprite_Up;
    public Sprite Sprite_Down;
    public GameObject FeedbackEmoji_Prefab;
    /// <summary>
    /// One sprite array per selectable candidate id, from 0 to 6. SetCandidateSprite draws a random
    /// sprite from the array that matches the saved id.
    /// </summary>
    public Sprite[] Candidate_0_SpriteArray;
    public Sprite[] Candidate_1_SpriteArray;
    public Sprite[] Candidate_2_SpriteArray;
    public Sprite[] Candidate_3_SpriteArray;
    public Sprite[] Candidate_4_SpriteArray;
    public Sprite[] Candidate_5_SpriteArray;
    public Sprite[] Candidate_6_SpriteArray;

    /// <summary>
    /// Base amounts copied from CandidateManager. Supporter and funds deltas are always fractions
    /// of these bases, not of the candidate's current values.
    /// </summary>
    private const long Base_Supporter = CandidateManager.Base_Supporter;
    private const long Base_Funds = CandidateManager.Base_Funds;

    /// <summary>
    /// Multiplier ranges for supporter and funds changes, applied to the base amounts. The sign
    /// decides the direction, and Small or Large comes from the answer's ValueType. Each pair is
    /// passed straight to Random.Range.
    /// </summary>
    private float Less_Small_Min = -0.15f;
    private float Less_Small_Max = -0.25f;
    private float Less_Large_Min = -0.25f;
    private float Less_Large_Max = -0.35f;
    private float Add_Small_Min = 0.15f;
    private float Add_Small_Max = 0.25f;
    private float Add_Large_Min = 0.25f;
    private float Add_Large_Max = 0.35f;

    /// <summary>
    /// Voterate ranges are used as absolute deltas that are added directly to voterateOnGame,
    /// without any base or protection scaling.
    /// </summary>
    private float Less_Small_Voterate_Min = -0.01f;
    private float Less_Small_Voterate_Max = -0.015f;
    private float Less_Large_Voterate_Min = -0.015f;
    private float Less_Large_Voterate_Max = -0.03f;
    private float Add_Small_Voterate_Min = 0.01f;
    private float Add_Small_Voterate_Max = 0.015f;
    private float Add_Large_Voterate_Min = 0.015f;
    private float Add_Large_Voterate_Max = 0.03f;

    /// <summary>
    /// Protection thresholds, given as multiples of the candidate's starting stat. Above 1.5× the
    /// start, a gain is scaled by 0.5, and above 2.0× it is scaled by 0.1. Below 0.35× the start, a
    /// loss is scaled by 0.7, and below 0.15× it is scaled by 0.3. The Level_2 test runs first, so
    /// the stronger damping wins.
    /// </summary>
    private float Protect_Max_Level_1 = 1.5f;
    private float Protect_Max_Level_2 = 2.0f;
    private float Protect_Max_Level_1_Add = 0.5f;
    private float Protect_Max_Level_2_Add = 0.1f;
    private float Protect_Min_Level_1 = 0.35f;
    private float Protect_Min_Level_2 = 0.15f;
    private float Protect_Min_Level_1_Less = 0.7f;
    private float Protect_Min_Level_2_Less = 0.3f;

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so with 2 and 4 the event
    /// threshold is always 2 or 3 days.
    /// </summary>
    private int EventThresholdDaysMax = 4;
    private int EventThresholdDaysMin = 2;
    /// <summary>
    /// Out of 10. ClickResultDone turns 8 into 80 ones in a 100-slot array, which gives an 80%
    /// chance of an event once the threshold is reached.
    /// </summary>
    private int EventTriggerProbability = 8;
    /// <summary>
    /// Downward shift, in UI units, applied to the stat panel's anchored position on two specific
    /// device models in Start.
    /// </summary>
    private float iPXDownValue = 113.40002f;

    /// <summary>
    /// Duration in seconds of each half of a bubble's up-and-down idle bob.
    /// </summary>
    private float IdleSpeed = 2.0f;

    /// <summary>
    /// Tracks whether the competitor menu is slid open, so that ClickCompetitorMenu can toggle it.
    /// </summary>
    private bool IsClickCompetitorMenuOpen = false;
    /// <summary>
    /// While true, Update returns at once: taps do nothing, and the bubble timer neither advances
    /// nor fires. The quiz, event and competitor-menu paths set it, and it is cleared when the menu
    /// is closed or a result is dismissed back to the main view.
    /// </summary>
    private bool IsTouchLock = false;

    private NormalQuiz mNormalQuiz;
    /// <summary>
    /// Vars
    /// </summary>
    
    private long Supporter_AddValue_Main;
    private long Funds_AddValue_Main;
    private float Voterate_AddValue_Main;

    /// <summary>
    /// Seconds since the bubble cycle was last triggered. Update compares it with
    /// NextQuizBubble_Time, which is drawn from 4.5–6.5 s in Start, 6.5–8.5 s after each cycle, and
    /// 3.5–5.5 s when returning from a result.
    /// </summary>
    private float Counter_Time = 0;
    private float NextQuizBubble_Time;

    /// <summary>
    /// Picks a random pose sprite for the saved candidate id. Any id outside 0 to 6 falls back to
    /// the id 1 array. Each array must be non-empty, because Random.Range(0, 0) returns 0 and
    /// indexing an empty array would fail.
    /// </summary>
    private void SetCandidateSprite()
    {
        switch (PlayerPrefsHelper.LoadSelectedCandidateID())
        {
            case 0:
                Sprite_Candidate.GetComponent<SpriteRenderer>().sprite = Candidate_0_SpriteArray[Random.Range(0, Candidate_0_SpriteArray.Length)];
                break;
            case 1:
                Sprite_Candidate.GetComponent<SpriteRenderer>().sprite = Candidate_1_SpriteArray[Random.Range(0, Candidate_1_SpriteArray.Length)];
                break;
            case 2:
                Sprite_Candidate.GetComponent<SpriteRenderer>().sprite = Candidate_2_SpriteArray[Random.Range(0, Candidate_2_SpriteArray.Length)];
                break;
            case 3:
                Sprite_Candidate.GetComponent<SpriteRenderer>().sprite = Candidate_3_SpriteArray[Random.Range(0, Candidate_3_SpriteArray.Length)];
                break;
            case 4:
                Sprite_Candidate.GetComponent<SpriteRenderer>().sprite = Candidate_4_SpriteArray[Random.Range(0, Candidate_4_SpriteArray.Length)];
                break;
            case 5:
                Sprite_Candidate.GetComponent<SpriteRenderer>().sprite = Candidate_5_SpriteArray[Random.Range(0, Candidate_5_SpriteArray.Length)];
                break;
            case 6:
                Sprite_Candidate.GetComponent<SpriteRenderer>().sprite = Candidate_6_SpriteArray[Random.Range(0, Candidate_6_SpriteArray.Length)];
                break;
            default:
                Sprite_Candidate.GetComponent<SpriteRenderer>().sprite = Candidate_1_SpriteArray[Random.Range(0, Candidate_1_SpriteArray.Length)];
                break;
        }
    }

    /// <summary>
    /// Intro animation. It first records the scene-authored positions as tween targets, then
    /// offsets the objects: the table and candidate 6 units to the right, and the ask group 10
    /// units down.
    /// </summary>
    private void AnimInit()
    {
        var pos_Table = Sprite_Table.transform.position;
        var pos_Candidate = Sprite_Candidate.transform.position;
        var pos_Askgroup = Sprite_Askgroup.transform.position;
        Sprite_Table.transform.position = new Vector3(pos_Table.x + 6.0f, pos_Table.y);
        Sprite_Candidate.transform.position = new Vector3(pos_Candidate.x + 6.0f, pos_Candidate.y);
        Sprite_Askgroup.transform.position = new Vector3(pos_Askgroup.x, pos_Askgroup.y - 10.0f);
        var mTableTween = Sprite_Table.transform.DOMoveX(pos_Table.x, 0.5f).SetEase(Ease.OutBack);
        var mCandidateTween = Sprite_Candidate.transform.DOMoveX(pos_Candidate.x, 0.5f).SetEase(Ease.OutBack);
        var mAskTween = Sprite_Askgroup.transform.DOMoveY(pos_Askgroup.y, 0.5f).SetEase(Ease.OutBack);

        // Append runs the table slide first. The ask group rises afterwards, and Join makes the
        // candidate slide run at the same time as the rise, so the whole sequence takes about 1
        // second.
        var mSequence = DOTween.Sequence();
        // With auto-kill off, the sequence is not destroyed on completion, so it stays alive after
        // it finishes.
        mSequence.SetAutoKill(false);
        mSequence.Append(mTableTween);
        mSequence.Append(mAskTween);
        mSequence.Join(mCandidateTween);
    }

    /// <summary>
    /// Builds one emoji entry per unit of feedback: 5 for a Large change and 3 for a Small change,
    /// positive or negative by direction, for each of supporter, funds and voterate. For example,
    /// an answer with supporter AddLarge, funds LessSmall and voterate None yields 5
    /// SupporterPositive and 3 FundsNegative, which is 8 emojis. The most is 15.
    /// </summary>
    private void SetFeedbackEmoji(Answer mAnswer)
    {
        List<FeedbackEmojiType> FeedbackEmojiList = new List<FeedbackEmojiType>();

        switch (mAnswer.supporter)
        {
            case ValueType.AddLarge:
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterPositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterPositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterPositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterPositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterPositive);
                break;
            case ValueType.AddSmall:
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterPositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterPositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterPositive);
                break;
            case ValueType.LessLarge:
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterNegative);
                break;
            case ValueType.LessSmall:
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.SupporterNegative);
                break;
            case ValueType.None:
                break;
        }

        switch (mAnswer.funds)
        {
            case ValueType.AddLarge:
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsPositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsPositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsPositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsPositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsPositive);
                break;
            case ValueType.AddSmall:
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsPositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsPositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsPositive);
                break;
            case ValueType.LessLarge:
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsNegative);
                break;
            case ValueType.LessSmall:
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.FundsNegative);
                break;
            case ValueType.None:
                break;
        }
        switch (mAnswer.voterate)
        {
            case ValueType.AddLarge:
                FeedbackEmojiList.Add(FeedbackEmojiType.VoteratePositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.VoteratePositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.VoteratePositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.VoteratePositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.VoteratePositive);
                break;
            case ValueType.AddSmall:
                FeedbackEmojiList.Add(FeedbackEmojiType.VoteratePositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.VoteratePositive);
                FeedbackEmojiList.Add(FeedbackEmojiType.VoteratePositive);
                break;
            case ValueType.LessLarge:
                FeedbackEmojiList.Add(FeedbackEmojiType.VoterateNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.VoterateNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.VoterateNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.VoterateNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.VoterateNegative);
                break;
            case ValueType.LessSmall:
                FeedbackEmojiList.Add(FeedbackEmojiType.VoterateNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.VoterateNegative);
                FeedbackEmojiList.Add(FeedbackEmojiType.VoterateNegative);
                break;
            case ValueType.None:
                break;
        }

        // The emoji type is written onto the prefab's controller before each Instantiate, so each
        // clone carries the type set for it. Spawn positions are random within a fixed world-space
        // rectangle, from -2.35 to 2.35 on x and from -4.5 to 0.08 on y.
        for (int i = 0; i < FeedbackEmojiList.Count; i++)
        {
            FeedbackEmoji_Prefab.GetComponent<FeedbackEmojiController>().EmojiType = FeedbackEmojiList[i];
            Instantiate(FeedbackEmoji_Prefab, new Vector3(Random.Range(-2.35f,2.35f), Random.Range(-4.5f, 0.08f), 0), new Quaternion(0, 0, 0, 0));
        }
    }

    /// <summary>
    /// Set by EnableEvent and passed to GamesCandidateReceiver.AnimInit on the next pass through
    /// ClickResultDone that reaches that call, after which it is cleared.
    /// </summary>
    private bool IsEvent = false;
    /// <summary>
    /// World-space camera edges computed once by GetBorder. The bubble placement in SetQuizBubble0
    /// and SetQuizBubble1 reads rightBorder and leftBorder.
    /// </summary>
    private float leftBorder, rightBorder, topBorder, downBorder;

    private void Start() {

        // A candidate whose game has not started is initialised first, so the reads below see
        // fresh in-game values rather than a saved mid-game state.
        if (!CandidateManager.GetSelectedCandidate().isGameStart)
        {
            CandidateManager.GameInit();
        }

        GamesCandidateReceiver.Candidate = CandidateManager.GetSelectedCandidate();
        // Icons are looked up by id, so CompetitorArray needs at least two entries and every id
        // must be within CompetitorImageArray.
        GamesCandidateReceiver.CompetitorMeIcon = CompetitorImageArray[GamesCandidateReceiver.Candidate.id];
        GamesCandidateReceiver.Competitor0Icon = CompetitorImageArray[GamesCandidateReceiver.Candidate.CompetitorArray[0].id];
        GamesCandidateReceiver.Competitor1Icon = CompetitorImageArray[GamesCandidateReceiver.Candidate.CompetitorArray[1].id];
        GamesCandidateReceiver.Sprite_Bankrupt = Sprite_Bankrupt;
        GamesCandidateReceiver.Sprite_Out = Sprite_Out;
        GamesCandidateReceiver.Init();

        // Each scene load draws a new threshold, while the saved EventDays counter carries over
        // from earlier sessions.
        EventThresholdDays = Random.Range(EventThresholdDaysMin, EventThresholdDaysMax);

        // This must run before the SetQuizBubble calls, because they place bubbles using
        // leftBorder and rightBorder. Before this call both are 0 and the ranges would be wrong.
        GetBorder();

        Sprite_Askgroup.GetComponent<SpriteRenderer>().sprite = AskgroupArray[Random.Range(0, AskgroupArray.Length)];

        SetQuizBubble0();
        SetQuizBubble1();
        SetQuizBubble2();

        Counter_Time = 0;
        NextQuizBubble_Time = Random.Range(4.5f, 6.5f);

        SetCandidateSprite();
        AnimInit();

        string deviceModel = SystemInfo.deviceModel;

        // Only these exact model strings move the stat panel down by iPXDownValue. Other devices
        // keep the authored layout.
        if (deviceModel.Equals("vivo vivo Y85A") || deviceModel.Equals("Pixel 3a XL"))
        {
            Panel_CandidateValue.anchoredPosition = new Vector2(Panel_CandidateValue.anchoredPosition.x, Panel_CandidateValue.anchoredPosition.y - iPXDownValue);
        }

    }

    /// <summary>
    /// Applies the first answer of the front normal quiz and opens the result panel, with the
    /// status sprite forced to Sprite_Out. Unlike ClickNormalQuizAnswer, it does not update
    /// competitors, decrement days, consume the quiz or save.
    /// </summary>
    public void TestFunc() {
        NormalQuizReceiver.mNormalQuiz = LoadNormalQuiz(GamesCandidateReceiver.Candidate.NormalQuizArray[0]);
        ResultReceiver.Ans = NormalQuizReceiver.mNormalQuiz.answers[0];
        Calculation(NormalQuizReceiver.mNormalQuiz.answers[0]);

        ResultReceiver.Candidate = GamesCandidateReceiver.Candidate;
        ResultReceiver.Supporter_AddValue = Supporter_AddValue_Main;
        ResultReceiver.Funds_AddValue = Funds_AddValue_Main;
        ResultReceiver.Voterate_AddValue = Voterate_AddValue_Main;
        // The null assignment is immediately replaced by Sprite_Out on the next line, so the
        // result always shows the out status here.
        ResultReceiver.Sprite_Status = null;
        ResultReceiver.Sprite_Status = Sprite_Out;
        ResultReceiver.Sprite_Up = Sprite_Up;
        ResultReceiver.Sprite_Down = Sprite_Down;
        ResultReceiver.Color_Green = Color_Green;
        ResultReceiver.Color_Red = Color_Red;

        Panel_Result.SetActive(true);
        ResultReceiver.Init();
    }

    /// <summary>
    /// Loads a normal quiz by id. It prefers AssetBundleLoader.NormalQuizList when that list exists
    /// and otherwise falls back to Resources under "NormalQuiz/NormalQuiz_&lt;id&gt;". On the
    /// bundle path, an entry with the id must exist, because the first element of the filtered
    /// array is read directly.
    /// </summary>
    private NormalQuiz LoadNormalQuiz(int mQuizID) {
        if (AssetBundleLoader.NormalQuizList != null) {
            return AssetBundleLoader.NormalQuizList.Where(x => (x as NormalQuiz).id == mQuizID).ToArray()[0] as NormalQuiz;
        } else {
            // Resources.Load returns null for a missing path, and the as-cast then yields null as
            // well.
            return Resources.Load("NormalQuiz/NormalQuiz_" + mQuizID) as NormalQuiz;
        }
    }

    /// <summary>
    /// Same lookup as LoadNormalQuiz, but for event quizzes under "EventQuiz/EventQuiz_&lt;id&gt;",
    /// using the front of the candidate's EventQuizArray.
    /// </summary>
    private EventQuiz LoadEventQuiz(int mQuizID) {
        if (AssetBundleLoader.EventQuizList != null) {
            return AssetBundleLoader.EventQuizList.Where(x => (x as EventQuiz).id == mQuizID).ToArray()[0] as EventQuiz;
        } else {
            return Resources.Load("EventQuiz/EventQuiz_" + mQuizID) as EventQuiz;
        }
    }

    /// <summary>
    /// Opens the event quiz panel over the main view and locks input. Panel_Main stays active,
    /// unlike in EnableQuiz.
    /// </summary>
    private void EnableEvent() {
        IsTouchLock = true;
        IsEvent = true;
        EventQuizReceiver.AnsBox_Big = AnsBox_Event_Big;
        EventQuizReceiver.AnsBox_Small = AnsBox_Event_Small;
        // Always uses the first event id. ClickEventQuizAnswer removes that id afterwards, so the
        // next event gets the following one.
        EventQuizReceiver.mEventQuiz = LoadEventQuiz(GamesCandidateReceiver.Candidate.EventQuizArray[0]);
        EventQuizReceiver.Init();
        Panel_Event.SetActive(true);
        // Killing with complete set to false stops the idle bob loops without firing their
        // OnComplete callbacks, so the bubbles do not restart bobbing while they shrink to zero.
        Sprite_QuizIcon0.transform.DOKill(false);
        Sprite_QuizIcon1.transform.DOKill(false);
        Sprite_QuizIcon2.transform.DOKill(false);
        Sprite_QuizIcon0.transform.DOScale(new Vector3(0, 0), 0.45f).SetEase(Ease.InExpo);
        Sprite_QuizIcon1.transform.DOScale(new Vector3(0, 0), 0.45f).SetEase(Ease.InExpo);
        Sprite_QuizIcon2.transform.DOScale(new Vector3(0, 0), 0.45f).SetEase(Ease.InExpo);
    }

    /// <summary>
    /// Entered from Update when a tap hits any collider. It locks input first, so holding the
    /// button on later frames cannot call this again.
    /// </summary>
    private void EnableQuiz()
    {
        IsTouchLock = true;
        // The camera zooms in to orthographic size 4. ClickNormalQuizAnswer zooms it back out to
        // 5.
        Camera.main.DOOrthoSize(4, 0.6f);
        RightUpMic.SetActive(true);
        RightDownMic.SetActive(true);
        LeftDownMic.SetActive(true);
        LeftUpMic.SetActive(true);
        // From places each microphone at its off-screen start and tweens it to its on-stage spot
        // over 0.5 s. ClickNormalQuizAnswer sends each one back to the same start point and
        // deactivates it there.
        RightUpMic.transform.DOMove(new Vector3(1.85f, 2.513f), 0.5f).From(new Vector3(4.48f, 3.48f));
        RightDownMic.transform.DOMove(new Vector3(1.459f, 1.276f), 0.5f).From(new Vector3(4.48f, -0.16f));
        LeftDownMic.transform.DOMove(new Vector3(-1.537f, 1.529f), 0.5f).From(new Vector3(-4.98f, 0.65f));
        LeftUpMic.transform.DOMove(new Vector3(-1.913f, 2.558f), 0.5f).From(new Vector3(-4.87f, 3.63f));
        NormalQuizReceiver.AnsBox_Big = AnsBox_Big;
        NormalQuizReceiver.AnsBox_Small = AnsBox_Small;
        // The quiz shown is always NormalQuizArray[0]. ClickNormalQuizAnswer reads answers from
        // this same NormalQuizReceiver.mNormalQuiz, so the two must stay in step.
        NormalQuizReceiver.mNormalQuiz = LoadNormalQuiz(GamesCandidateReceiver.Candidate.NormalQuizArray[0]);
        NormalQuizReceiver.Init();
        Panel_Main.SetActive(false);
        Panel_Quiz.SetActive(true);
        Image_QuizPeople.sprite = QuizPeopleArray[Random.Range(0, QuizPeopleArray.Length)];
        Sprite_QuizIcon0.transform.DOKill(false);
        Sprite_QuizIcon1.transform.DOKill(false);
        Sprite_QuizIcon2.transform.DOKill(false);
        Sprite_QuizIcon0.transform.DOScale(new Vector3(0, 0), 0.45f).SetEase(Ease.InExpo);
        Sprite_QuizIcon1.transform.DOScale(new Vector3(0, 0), 0.45f).SetEase(Ease.InExpo);
        Sprite_QuizIcon2.transform.DOScale(new Vector3(0, 0), 0.45f).SetEase(Ease.InExpo);
        // The ask group is dimmed to 30% while the quiz is open and restored to full opacity after
        // an answer.
        Sprite_Askgroup.GetComponent<SpriteRenderer>().DOFade(0.3f, 0.5f);
        SetCandidateSprite();
    }

    /// <summary>
    /// Per-frame input and bubble timer. Nothing here runs while IsTouchLock is set, which also
    /// pauses Counter_Time.
    /// </summary>
    private void Update() {

        if (IsTouchLock) return;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // GetMouseButton is true on every frame the button is held, not only the first one. The
        // lock set in EnableQuiz keeps this from repeating.
        if (Input.GetMouseButton(0))
        {
            // The ray is cast along the camera ray for 10 units against all layers (mask -1).
            // Hitting any 2D collider, including a bubble collider, opens the quiz.
            if (Physics2D.Raycast(ray.origin, ray.direction, 10, -1).collider)
            {
                EnableQuiz();
            }
        }

        if (Counter_Time >= NextQuizBubble_Time)
        {
            // Each cycle shrinks one random bubble, then after a further 1.5–2.5 s delay shrinks
            // one of the other two, and only when that second shrink completes does it respawn
            // both. For example, a roll of 1 then 0 hides bubble 1, then bubble 0, and then calls
            // SetQuizBubble0 and SetQuizBubble1.
            switch (Random.Range(0, 3))
            {
                case 0:
                    Sprite_QuizIcon0.transform.DOScale(new Vector3(0, 0), 0.45f).SetEase(Ease.InExpo).OnComplete(() =>
                    {
                        if (Random.Range(0, 2) == 0)
                        {
                            Sprite_QuizIcon1.transform.DOScale(new Vector3(0, 0), 0.45f).SetDelay(Random.Range(1.5f, 2.5f)).SetEase(Ease.InExpo).OnComplete(() =>
                            {
                                SetQuizBubble0();
                                SetQuizBubble1();
                            });

                        }
                        else
                        {
                            Sprite_QuizIcon2.transform.DOScale(new Vector3(0, 0), 0.45f).SetDelay(Random.Range(1.5f, 2.5f)).SetEase(Ease.InExpo).OnComplete(() =>
                            {
                                SetQuizBubble0();
                                SetQuizBubble2();
                            });
                        }
                    });
                    break;
                case 1:
                    Sprite_QuizIcon1.transform.DOScale(new Vector3(0, 0), 0.45f).SetEase(Ease.InExpo).OnComplete(() =>
                    {
                        if (Random.Range(0, 2) == 0)
                        {
                            Sprite_QuizIcon0.transform.DOScale(new Vector3(0, 0), 0.45f).SetDelay(Random.Range(1.5f, 2.5f)).SetEase(Ease.InExpo).OnComplete(() =>
                            {
                                SetQuizBubble0();
                                SetQuizBubble1();
                            });
                        }
                        else
                        {
                            Sprite_QuizIcon2.transform.DOScale(new Vector3(0, 0), 0.45f).SetDelay(Random.Range(1.5f, 2.5f)).SetEase(Ease.InExpo).OnComplete(() =>
                            {
                                SetQuizBubble1();
                                SetQuizBubble2();
                            });
                        }
                    });
                    break;
                case 2:
                    Sprite_QuizIcon2.transform.DOScale(new Vector3(0, 0), 0.45f).SetEase(Ease.InExpo).OnComplete(() =>
                    {
                        if (Random.Range(0, 2) == 0)
                        {
                            Sprite_QuizIcon0.transform.DOScale(new Vector3(0, 0), 0.45f).SetDelay(Random.Range(1.5f, 2.5f)).SetEase(Ease.InExpo).OnComplete(() =>
                            {
                                SetQuizBubble0();
                                SetQuizBubble2();
                            });
                        }
                        else
                        {
                            Sprite_QuizIcon1.transform.DOScale(new Vector3(0, 0), 0.45f).SetDelay(Random.Range(1.5f, 2.5f)).SetEase(Ease.InExpo).OnComplete(() =>
                            {
                                SetQuizBubble1();
                                SetQuizBubble2();
                            });
                        }
                    });
                    break;
                default:
                    Sprite_QuizIcon0.transform.DOScale(new Vector3(0, 0), 0.45f).SetEase(Ease.InExpo).OnComplete(() =>
                    {
                        if (Random.Range(0, 2) == 0)
                        {
                            Sprite_QuizIcon1.transform.DOScale(new Vector3(0, 0), 0.45f).SetDelay(Random.Range(1.5f, 2.5f)).SetEase(Ease.InExpo).OnComplete(() =>
                            {
                                SetQuizBubble0();
                                SetQuizBubble1();
                            });
                        }
                        else
                        {
                            Sprite_QuizIcon2.transform.DOScale(new Vector3(0, 0), 0.45f).SetDelay(Random.Range(1.5f, 2.5f)).SetEase(Ease.InExpo).OnComplete(() =>
                            {
                                SetQuizBubble0();
                                SetQuizBubble2();
                            });
                        }
                    });
                    break;
            }
            // The timer resets as soon as the cycle is scheduled, not when the tweens finish, so
            // the next cycle is counted from this frame.
            Counter_Time = 0.0f;
            NextQuizBubble_Time = Random.Range(6.5f, 8.5f);
        }

        Counter_Time += Time.deltaTime;
    }

    /// <summary>
    /// Endless bob: this leg moves up 0.1 relative after a random 0–2 s delay, and its completion
    /// starts the down leg, which in turn starts this one again. The loop only stops when DOKill is
    /// called on the transform.
    /// </summary>
    private void DoQuizIcon0IdleMoveIn()
    {
        Sprite_QuizIcon0.transform.DOMoveY(0.1f, IdleSpeed).SetEase(Ease.Linear).SetRelative().SetDelay(Random.Range(0.0f, 2.0f)).OnComplete(() =>
        {
            DoQuizIcon0IdleMoveOut();
        });
    }

    private void DoQuizIcon0IdleMoveOut()
    {
        Sprite_QuizIcon0.transform.DOMoveY(-0.1f, IdleSpeed).SetEase(Ease.Linear).SetRelative().OnComplete(() =>
        {
            DoQuizIcon0IdleMoveIn();
        });
    }

    private void DoQuizIcon1IdleMoveIn()
    {
        Sprite_QuizIcon1.transform.DOMoveY(0.1f, IdleSpeed).SetEase(Ease.Linear).SetRelative().SetDelay(Random.Range(0.0f, 2.0f)).OnComplete(() =>
        {
            DoQuizIcon1IdleMoveOut();
        });
    }

    private void DoQuizIcon1IdleMoveOut()
    {
        Sprite_QuizIcon1.transform.DOMoveY(-0.1f, IdleSpeed).SetEase(Ease.Linear).SetRelative().OnComplete(() =>
        {
            DoQuizIcon1IdleMoveIn();
        });
    }

    private void DoQuizIcon2IdleMoveIn()
    {
        Sprite_QuizIcon2.transform.DOMoveY(0.1f, IdleSpeed).SetEase(Ease.Linear).SetRelative().SetDelay(Random.Range(0.0f, 2.0f)).OnComplete(() =>
        {
            DoQuizIcon2IdleMoveOut();
        });
    }

    private void DoQuizIcon2IdleMoveOut()
    {
        Sprite_QuizIcon2.transform.DOMoveY(-0.1f, IdleSpeed).SetEase(Ease.Linear).SetRelative().OnComplete(() =>
        {
            DoQuizIcon2IdleMoveIn();
        });
    }

    /// <summary>
    /// Respawns bubble 0 on the right side of the screen. It kills all running tweens on the
    /// transform first, so an older scale or bob cannot fight the new ones.
    /// </summary>
    private void SetQuizBubble0()
    {
        Sprite_QuizIcon0.transform.DOKill(false);
        BoxCollider2D QuizIconCollider_0 = Sprite_QuizIcon0.GetComponent<BoxCollider2D>();
        // A coin flip picks the bubble sprite and mirrors the collider offset on x (-1.4 or 1.25)
        // to match it. The x range shifts so that the bubble body stays on screen: for the
        // right-tail sprite the range is 1.15 to rightBorder minus 0.2, and for the left-tail
        // sprite it is 0.03 to rightBorder minus 1.25.
        if (Random.Range(0, 2) == 0)
        {
            QuizIconCollider_0.offset = new Vector2(-1.4f, 1.35f);
            QuizIconCollider_0.size = new Vector2(3.5f, 3.5f);
            Sprite_QuizIcon0.GetComponent<SpriteRenderer>().sprite = QuizBubbleRight;
            Sprite_QuizIcon0.transform.position = new Vector3(Random.Range(1.15f, rightBorder - 0.2f), Random.Range(-1.85f, 0.0f));
            // Scales from 0 to 0.4 after a random 1.0–2.5 s delay. The collider is disabled and
            // re-enabled when the scale-in completes.
            Sprite_QuizIcon0.transform.DOScale(new Vector3(0.4f, 0.4f), 0.5f).From(new Vector3(0.0f, 0.0f)).SetEase(Ease.OutExpo).SetDelay(Random.Range(1.0f, 2.5f)).OnComplete(() =>
            {
                QuizIconCollider_0.enabled = false;
                QuizIconCollider_0.enabled = true;
            });
        }
        else
        {
            QuizIconCollider_0.offset = new Vector2(1.25f, 1.35f);
            QuizIconCollider_0.size = new Vector2(3.5f, 3.5f);
            Sprite_QuizIcon0.GetComponent<SpriteRenderer>().sprite = QuizBubbleLeft;
            Sprite_QuizIcon0.transform.position = new Vector3(Random.Range(0.03f, rightBorder - 1.25f), Random.Range(-1.85f, 0.0f));
            Sprite_QuizIcon0.transform.DOScale(new Vector3(0.4f, 0.4f), 0.5f).From(new Vector3(0.0f, 0.0f)).SetEase(Ease.OutExpo).SetDelay(Random.Range(1.0f, 2.5f)).OnComplete(() =>
            {
                QuizIconCollider_0.enabled = false;
                QuizIconCollider_0.enabled = true;
            });
        }

        // The bob starts at once and runs alongside the delayed scale-in. Its moves are relative,
        // so they add to the position just set.
        DoQuizIcon0IdleMoveIn();
    }

    /// <summary>
    /// Same procedure as SetQuizBubble0, but for bubble 1 on the left side. Its x range runs from
    /// leftBorder plus an inset up to a fixed negative limit.
    /// </summary>
    private void SetQuizBubble1()
    {
        Sprite_QuizIcon1.transform.DOKill(false);
        BoxCollider2D QuizIconCollider_1 = Sprite_QuizIcon1.GetComponent<BoxCollider2D>();
        if (Random.Range(0, 2) == 0)
        {
            QuizIconCollider_1.offset = new Vector2(-1.4f, 1.35f);
            QuizIconCollider_1.size = new Vector2(3.5f, 3.5f);
            Sprite_QuizIcon1.GetComponent<SpriteRenderer>().sprite = QuizBubbleRight;
            Sprite_QuizIcon1.transform.position = new Vector3(Random.Range(leftBorder + 1.26f, -0.45f), Random.Range(-1.85f, 0.0f));
            Sprite_QuizIcon1.transform.DOScale(new Vector3(0.4f, 0.4f), 0.5f).From(new Vector3(0.0f, 0.0f)).SetEase(Ease.OutExpo).SetDelay(Random.Range(1.0f, 2.5f)).OnComplete(() =>
            {
                QuizIconCollider_1.enabled = false;
                QuizIconCollider_1.enabled = true;
            });
        }
        else
        {
            QuizIconCollider_1.offset = new Vector2(1.25f, 1.35f);
            QuizIconCollider_1.size = new Vector2(3.5f, 3.5f);
            Sprite_QuizIcon1.GetComponent<SpriteRenderer>().sprite = QuizBubbleLeft;
            Sprite_QuizIcon1.transform.position = new Vector3(Random.Range(leftBorder + 0.26f, -1.45f), Random.Range(-1.85f, 0.0f));
            Sprite_QuizIcon1.transform.DOScale(new Vector3(0.4f, 0.4f), 0.5f).From(new Vector3(0.0f, 0.0f)).SetEase(Ease.OutExpo).SetDelay(Random.Range(1.0f, 2.5f)).OnComplete(() =>
            {
                QuizIconCollider_1.enabled = false;
                QuizIconCollider_1.enabled = true;
            });
        }

        DoQuizIcon1IdleMoveIn();
    }

    /// <summary>
    /// Same procedure as SetQuizBubble0, but for bubble 2. Its x and y ranges are fixed world
    /// values in the lower part of the screen and do not use the computed borders.
    /// </summary>
    private void SetQuizBubble2()
    {
        Sprite_QuizIcon2.transform.DOKill(false);
        BoxCollider2D QuizIconCollider_2 = Sprite_QuizIcon2.GetComponent<BoxCollider2D>();
        if (Random.Range(0, 2) == 0)
        {
            QuizIconCollider_2.offset = new Vector2(-1.4f, 1.35f);
            QuizIconCollider_2.size = new Vector2(3.5f, 3.5f);
            Sprite_QuizIcon2.GetComponent<SpriteRenderer>().sprite = QuizBubbleRight;
            Sprite_QuizIcon2.transform.position = new Vector3(Random.Range(-1.27f, 2.4f), Random.Range(-4.25f, -3.33f));
            Sprite_QuizIcon2.transform.DOScale(new Vector3(0.4f, 0.4f), 0.5f).From(new Vector3(0.0f, 0.0f)).SetEase(Ease.OutExpo).SetDelay(Random.Range(1.0f, 2.5f)).OnComplete(() =>
            {
                QuizIconCollider_2.enabled = false;
                QuizIconCollider_2.enabled = true;
            });
        }
        else
        {
            QuizIconCollider_2.offset = new Vector2(1.25f, 1.35f);
            QuizIconCollider_2.size = new Vector2(3.5f, 3.5f);
            Sprite_QuizIcon2.GetComponent<SpriteRenderer>().sprite = QuizBubbleLeft;
            Sprite_QuizIcon2.transform.position = new Vector3(Random.Range(-2.34f, 1.36f), Random.Range(-4.25f, -3.33f));
            Sprite_QuizIcon2.transform.DOScale(new Vector3(0.4f, 0.4f), 0.5f).From(new Vector3(0.0f, 0.0f)).SetEase(Ease.OutExpo).SetDelay(Random.Range(1.0f, 2.5f)).OnComplete(() =>
            {
                QuizIconCollider_2.enabled = false;
                QuizIconCollider_2.enabled = true;
            });
        }
        DoQuizIcon2IdleMoveIn();
    }

    /// <summary>
    /// Applies the chosen answer (mId indexes the current quiz's answers) to the player's
    /// candidate, and applies a randomly chosen answer from the same quiz to each competitor. It
    /// then marks eliminations, fills ResultReceiver, advances the day, consumes the quiz, saves,
    /// and plays the answer animation chain that ends by opening the result panel.
    /// </summary>
    public void ClickNormalQuizAnswer(int mId) {
        Panel_Quiz.SetActive(false);
        // Calculation must run before the ResultReceiver fields below are set, because it writes
        // the *_AddValue_Main fields they copy.
        Calculation(NormalQuizReceiver.mNormalQuiz.answers[mId]);
        // Competitors pick uniformly from all answers of the same quiz. CalculationCompetitor
        // returns a competitor unchanged once it is out or bankrupt, and the result is written
        // back into the array slot.
        GamesCandidateReceiver.Candidate.CompetitorArray[0] = CalculationCompetitor(NormalQuizReceiver.mNormalQuiz.answers[Random.Range(0, NormalQuizReceiver.mNormalQuiz.answers.Length)], GamesCandidateReceiver.Candidate.CompetitorArray[0]);
        GamesCandidateReceiver.Candidate.CompetitorArray[1] = CalculationCompetitor(NormalQuizReceiver.mNormalQuiz.answers[Random.Range(0, NormalQuizReceiver.mNormalQuiz.answers.Length)], GamesCandidateReceiver.Candidate.CompetitorArray[1]);
        ResultReceiver.Candidate = GamesCandidateReceiver.Candidate;
        // Elimination rules: a supporter count or voterate at or below zero marks the candidate
        // out, and funds at or below zero marks it bankrupt. Both can be true at once.
        if (ResultReceiver.Candidate.supporterOnGame <= 0 || ResultReceiver.Candidate.voterateOnGame <= 0) {
            ResultReceiver.Candidate.IsOut = true;
        }
        if (ResultReceiver.Candidate.fundsOnGame <= 0) {
            ResultReceiver.Candidate.IsBankrupt = true;
        }

        for (int i = 0; i < ResultReceiver.Candidate.CompetitorArray.Length; i++) {
            if (ResultReceiver.Candidate.CompetitorArray[i].supporterOnGame <= 0 || ResultReceiver.Candidate.CompetitorArray[i].voterateOnGame <= 0)
            {
                ResultReceiver.Candidate.CompetitorArray[i].IsOut = true;
            }
            if (ResultReceiver.Candidate.CompetitorArray[i].fundsOnGame <= 0)
            {
                ResultReceiver.Candidate.CompetitorArray[i].IsBankrupt = true;
            }
        }

        ResultReceiver.Ans = NormalQuizReceiver.mNormalQuiz.answers[mId];
        ResultReceiver.Supporter_AddValue = Supporter_AddValue_Main;
        ResultReceiver.Funds_AddValue = Funds_AddValue_Main;
        ResultReceiver.Voterate_AddValue = Voterate_AddValue_Main;
        ResultReceiver.Sprite_Status = null;
        // Bankrupt is checked last, so when both flags are set the result shows Sprite_Bankrupt.
        if (ResultReceiver.Candidate.IsOut) {
            ResultReceiver.Sprite_Status = Sprite_Out;
        }
        if(ResultReceiver.Candidate.IsBankrupt) {
            ResultReceiver.Sprite_Status = Sprite_Bankrupt;
        }
        ResultReceiver.Sprite_Up = Sprite_Up;
        ResultReceiver.Sprite_Down = Sprite_Down;
        ResultReceiver.Color_Green = Color_Green;
        ResultReceiver.Color_Red = Color_Red;

        // One day is used per normal quiz. ClickResultDone loads the voting scene when this
        // reaches exactly 0.
        GamesCandidateReceiver.Candidate.remainingNumberofDays--;

        // Drops the front quiz id so that the next EnableQuiz shows the following quiz.
        // RemoveAt(0) requires the array to be non-empty.
        List<int> mIntList = GamesCandidateReceiver.Candidate.NormalQuizArray.ToList<int>();
        mIntList.RemoveAt(0);
        GamesCandidateReceiver.Candidate.NormalQuizArray = mIntList.ToArray();

        // The save happens before the animation, so the applied answer and the shortened quiz list
        // persist even if the scene is left during the animation.
        PlayerPrefsHelper.SaveCandidate(PlayerPrefsHelper.LoadSelectedCandidateID(), GamesCandidateReceiver.Candidate);

        GamesCandidateReceiver.Init();

        Camera.main.DOOrthoSize(5, 0.6f);
        // Animation chain, each step starting when the previous one completes: the camera returns,
        // the answer box fades and slides in, the answer text types out at 0.025 s per character,
        // and emojis spawn. A 3-second fade from 1 to 1 then serves as a pause before the result
        // panel opens. For example, a 40-character answer types for 1 second.
        Camera.main.transform.DOMoveY(0.45f, 0.65f).OnComplete(() =>
        {
            Text_CandidateAnswer.text = "";
            Image_CandidateAnswer.SetActive(true);
            Image_CandidateAnswer.GetComponent<Image>().DOFade(1, 0.75f).From(0);
            Image_CandidateAnswer.GetComponent<RectTransform>().DOAnchorPosY(-322, 0.45f).From(new Vector2(0, -422)).OnComplete(() =>
            {
                string text = NormalQuizReceiver.mNormalQuiz.answers[mId].answer;
                Text_CandidateAnswer.DOText(text, text.Length * 0.025f).OnComplete(() =>
                {
                    SetFeedbackEmoji(NormalQuizReceiver.mNormalQuiz.answers[mId]);
                    Image_CandidateAnswer.GetComponent<Image>().DOFade(1, 3).OnComplete(() =>
                    {
                        Panel_Result.SetActive(true);
                        ResultReceiver.Init();
                    });
                });
            });
        });

        // Each microphone slides back to the start point used in EnableQuiz and is deactivated
        // when it arrives, ready for the next From tween.
        RightUpMic.transform.DOMove(new Vector3(4.48f, 3.48f), 0.5f).OnComplete(() =>
        {
            RightUpMic.SetActive(false);
        });
        RightDownMic.transform.DOMove(new Vector3(4.48f, -0.16f), 0.5f).OnComplete(() => {
            RightDownMic.SetActive(false);
        });
        LeftDownMic.transform.DOMove(new Vector3(-4.98f, 0.65f), 0.5f).OnComplete(() => {
            LeftDownMic.SetActive(false);
        });
        LeftUpMic.transform.DOMove(new Vector3(-4.87f, 3.63f), 0.5f).OnComplete(() => {
            LeftUpMic.SetActive(false);
        });

        Sprite_Askgroup.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
        SetCandidateSprite();
        int CharacterID = PlayerPrefsHelper.LoadSelectedCandidateID();
        int QuizID = NormalQuizReceiver.mNormalQuiz.id;
        int AnsID = mId;
        // The design event ids are colon-separated strings built from the quiz id and answer
        // index. The second event also includes the saved candidate id.
        GameAnalytics.NewDesignEvent("QuizAnalyticsNormal:Quiz_" + QuizID + ":Ans_" + AnsID);
        GameAnalytics.NewDesignEvent("QuizAnalyticsCharacter:Character_" + CharacterID + ":Quiz_" + QuizID + ":Ans_" + AnsID);
    }

    /// <summary>
    /// Event counterpart of ClickNormalQuizAnswer. It applies the same stat and elimination rules,
    /// but opens the result panel immediately with no animation chain, does not decrement
    /// remainingNumberofDays, and consumes the front id of EventQuizArray instead.
    /// </summary>
    public void ClickEventQuizAnswer(int mId) {
        Panel_Event.SetActive(false);
        Panel_Result.SetActive(true);
        // Calculation runs before ResultReceiver.Init below, because Init reads the
        // *_AddValue_Main values copied into the receiver here.
        Calculation(EventQuizReceiver.mEventQuiz.answers[mId]);
        GamesCandidateReceiver.Candidate.CompetitorArray[0] = CalculationCompetitor(EventQuizReceiver.mEventQuiz.answers[Random.Range(0, EventQuizReceiver.mEventQuiz.answers.Length)], GamesCandidateReceiver.Candidate.CompetitorArray[0]);
        GamesCandidateReceiver.Candidate.CompetitorArray[1] = CalculationCompetitor(EventQuizReceiver.mEventQuiz.answers[Random.Range(0, EventQuizReceiver.mEventQuiz.answers.Length)], GamesCandidateReceiver.Candidate.CompetitorArray[1]);
        ResultReceiver.Candidate = GamesCandidateReceiver.Candidate;
        if (ResultReceiver.Candidate.supporterOnGame <= 0 || ResultReceiver.Candidate.voterateOnGame <= 0)
        {
            ResultReceiver.Candidate.IsOut = true;
        }
        if (ResultReceiver.Candidate.fundsOnGame <= 0) {
            ResultReceiver.Candidate.IsBankrupt = true;
        }

        for (int i = 0; i < ResultReceiver.Candidate.CompetitorArray.Length; i++) {
            if (ResultReceiver.Candidate.CompetitorArray[i].supporterOnGame <= 0 || ResultReceiver.Candidate.CompetitorArray[i].voterateOnGame <= 0)
            {
                ResultReceiver.Candidate.CompetitorArray[i].IsOut = true;
            }
            if (ResultReceiver.Candidate.CompetitorArray[i].fundsOnGame <= 0)
            {
                ResultReceiver.Candidate.CompetitorArray[i].IsBankrupt = true;
            }
        }

        ResultReceiver.Ans = EventQuizReceiver.mEventQuiz.answers[mId];
        ResultReceiver.Supporter_AddValue = Supporter_AddValue_Main;
        ResultReceiver.Funds_AddValue = Funds_AddValue_Main;
        ResultReceiver.Voterate_AddValue = Voterate_AddValue_Main;
        ResultReceiver.Sprite_Status = null;
        if (ResultReceiver.Candidate.IsOut)
        {
            ResultReceiver.Sprite_Status = Sprite_Out;
        }
        if (ResultReceiver.Candidate.IsBankrupt)
        {
            ResultReceiver.Sprite_Status = Sprite_Bankrupt;
        }
        ResultReceiver.Sprite_Up = Sprite_Up;
        ResultReceiver.Sprite_Down = Sprite_Down;
        ResultReceiver.Color_Green = Color_Green;
        ResultReceiver.Color_Red = Color_Red;
        ResultReceiver.Init();

        List<int> mIntList = GamesCandidateReceiver.Candidate.EventQuizArray.ToList<int>();
        mIntList.RemoveAt(0);
        GamesCandidateReceiver.Candidate.EventQuizArray = mIntList.ToArray();

        // Saves after the event quiz id is removed, so a restarted session does not show the same
        // event again.
        PlayerPrefsHelper.SaveCandidate(PlayerPrefsHelper.LoadSelectedCandidateID(), GamesCandidateReceiver.Candidate);

        GamesCandidateReceiver.Init();

        int CharacterID = PlayerPrefsHelper.LoadSelectedCandidateID();
        int QuizID = EventQuizReceiver.mEventQuiz.id;
        int AnsID = mId;
        GameAnalytics.NewDesignEvent("EventAnalyticsNormal:Event_" + QuizID + ":Ans_" + AnsID);
        GameAnalytics.NewDesignEvent("EventAnalyticsCharacter:Character_" + CharacterID + ":Event_" + QuizID + ":Ans_" + AnsID);
    }

    /// <summary>
    /// Toggles the competitor menu by sliding the panel to anchor x -1338 when opening and -269
    /// when closing, fading its background in or out and swapping the two icons. Touches on the
    /// scene are locked while it is open.
    /// </summary>
    public void ClickCompetitorMenu() {
        if(!IsClickCompetitorMenuOpen) {
            Panel_CompetitorMenu.DOAnchorPosX(-1338, 0.5f);
            Image_CompetitorBackground.DOFade(1, 0.5f);
            IsClickCompetitorMenuOpen = true;
            Image_CompetitorInIcon.SetActive(true);
            Image_CompetitorOutIcon.SetActive(false);
            IsTouchLock = true;
        } else {
            Panel_CompetitorMenu.DOAnchorPosX(-269, 0.5f);
            Image_CompetitorBackground.DOFade(0, 0.5f);
            IsClickCompetitorMenuOpen = false;
            Image_CompetitorInIcon.SetActive(false);
            Image_CompetitorOutIcon.SetActive(true);
            IsTouchLock = false;
        }
    }

    /// <summary>
    /// Dismisses the result. An out or bankrupt candidate goes to the ResultOut scene, a candidate
    /// with exactly 0 days left goes to VotingDate, and in every other case the main view comes
    /// back and the next day is prepared.
    /// </summary>
    public void ClickResultDone() {
        if (GamesCandidateReceiver.Candidate.IsBankrupt || GamesCandidateReceiver.Candidate.IsOut) {
            SceneManager.LoadScene("ResultOut");
        } else if (GamesCandidateReceiver.Candidate.remainingNumberofDays == 0) {
            SceneManager.LoadScene("VotingDate");
        } else {
            IsTouchLock = false;
            Panel_Result.SetActive(false);
            Panel_Main.SetActive(true);
            Image_CandidateAnswer.SetActive(false);
            // Snaps the camera back to y 0 with a zero-duration tween. The answer animation had
            // moved it to 0.45.
            Camera.main.transform.DOMoveY(0.0f, 0.0f);

            // Slots below EventTriggerProbability × 10 hold 1 and the rest hold 0: with 8, that is
            // 80 ones out of 100. Shuffling and then picking a random index gives the same 80%
            // chance.
            int[] EventArr = new int[100];
            for (int i = 0; i < 100; i++) {
                if (i < EventTriggerProbability * 10) {
                    EventArr[i] = 1;
                } else {
                    EventArr[i] = 0;
                }
            }
            ShuffleHelper.Shuffle(EventArr);

            // EventDays counts completed days since the last event roll and is saved with the
            // candidate, so the count carries over between sessions.
            GamesCandidateReceiver.Candidate.EventDays++;
            Debug.Log("EventDays :　" + GamesCandidateReceiver.Candidate.EventDays);
            Debug.Log("EventThresholdDays :　" + EventThresholdDays);

            // Once the threshold is reached, an event may or may not fire, but the counter resets
            // and a new 2–3 day threshold is drawn either way. Another roll therefore needs that
            // many further days.
            if (GamesCandidateReceiver.Candidate.EventDays >= EventThresholdDays) {
                if (EventArr[Random.Range(0, EventArr.Length)] == 1) {
                    Debug.Log("EventQuizEmu");
                    EnableEvent();
                }
                
                EventThresholdDays = Random.Range(EventThresholdDaysMin, EventThresholdDaysMax);
                GamesCandidateReceiver.Candidate.EventDays = 0;
            }

            PlayerPrefsHelper.SaveCandidate(PlayerPrefsHelper.LoadSelectedCandidateID(), GamesCandidateReceiver.Candidate);

            Sprite_Askgroup.GetComponent<SpriteRenderer>().sprite = AskgroupArray[Random.Range(0, AskgroupArray.Length)];

            // If EnableEvent just ran, it set IsTouchLock, so the method stops here. The bubble
            // respawn and the stat AnimInit then wait until the event's result is dismissed and
            // this method runs again.
            if (IsTouchLock) return;
            SetQuizBubble0();
            SetQuizBubble1();
            SetQuizBubble2();

            Counter_Time = 0;
            NextQuizBubble_Time = Random.Range(3.5f, 5.5f);

            // Animates the latest deltas, which came from the last answer, normal or event, and
            // passes IsEvent. IsEvent is cleared right after, so only the pass following an event
            // sees it as true.
            GamesCandidateReceiver.AnimInit(Supporter_AddValue_Main, Funds_AddValue_Main, Voterate_AddValue_Main, IsEvent);
            IsEvent = false;
            SetCandidateSprite();
        }
    }

    /// <summary>
    /// Applies one answer to the player's candidate in the order supporters, funds, voterate. Each
    /// delta is added to the matching OnGame field and also kept in a *_AddValue_Main field for the
    /// result and stat animations.
    /// </summary>
    private void Calculation(Answer mAnswer) {
        Supporter_AddValue_Main = CalculationSupporter(mAnswer, GamesCandidateReceiver.Candidate.supporterOnGame, GamesCandidateReceiver.Candidate.supporter, Base_Supporter);
        GamesCandidateReceiver.Candidate.supporterOnGame += Supporter_AddValue_Main;

        Funds_AddValue_Main = CalculationFunds(mAnswer, GamesCandidateReceiver.Candidate.fundsOnGame, GamesCandidateReceiver.Candidate.funds, Base_Funds);
        GamesCandidateReceiver.Candidate.fundsOnGame += Funds_AddValue_Main;

        Voterate_AddValue_Main = CalculationVoterate(mAnswer);
        GamesCandidateReceiver.Candidate.voterateOnGame += Voterate_AddValue_Main;
    }

    /// <summary>
    /// Applies an answer to one competitor with the same formulas as the player's candidate, using
    /// the competitor's own starting supporter and funds values for the protection thresholds. Its
    /// deltas are not stored anywhere else.
    /// </summary>
    private Competitor CalculationCompetitor(Answer mAnswer, Competitor mCompetitor) {
        if (mCompetitor.IsBankrupt || mCompetitor.IsOut) {
            return mCompetitor;
        }
        else
        {
            long Supporter_AddValue = CalculationSupporter(mAnswer, mCompetitor.supporterOnGame, mCompetitor.supporter, Base_Supporter);
            mCompetitor.supporterOnGame += Supporter_AddValue;

            long Funds_AddValue = CalculationFunds(mAnswer, mCompetitor.fundsOnGame, mCompetitor.funds, Base_Funds);
            mCompetitor.fundsOnGame += Funds_AddValue;

            float Voterate_AddValue = CalculationVoterate(mAnswer);
            mCompetitor.voterateOnGame += Voterate_AddValue;

            return mCompetitor;
        }
    }

    /// <summary>
    /// Returns the supporter delta as a fraction of the base, damped by how far the current value
    /// is from the starting value. For example, with a base of 1000 and a multiplier of 0.2, the
    /// delta is 200 normally, 100 when the current value is above 1.5× the start, and 20 when it is
    /// above 2×. The cast to long truncates toward zero. A ValueType of None yields 0.
    /// </summary>
    private long CalculationSupporter(Answer mAnswer, long mCandidateSupporterOnGame, long mCandidateSupporter, long mBaseSupporter) {
        float multiplySupporter = 0f;

        switch (mAnswer.supporter) {
            case ValueType.AddSmall:
                multiplySupporter = Random.Range(Add_Small_Min, Add_Small_Max);
                break;
            case ValueType.AddLarge:
                multiplySupporter = Random.Range(Add_Large_Min, Add_Large_Max);
                break;
            case ValueType.LessSmall:
                multiplySupporter = Random.Range(Less_Small_Min, Less_Small_Max);
                break;
            case ValueType.LessLarge:
                multiplySupporter = Random.Range(Less_Large_Min, Less_Large_Max);
                break;
            case ValueType.None:
                break;
        }
        
        long add = 0;
        if(multiplySupporter != 0) {
            if (multiplySupporter > 0) {
                // Gains are damped when the current value is already high, and losses are damped
                // when it is low. For example, with a multiplier of -0.3 and a current value below
                // 0.15× the start, the base is multiplied by -0.09.
                if (mCandidateSupporterOnGame > mCandidateSupporter * Protect_Max_Level_2) {
                    add = (long)(mBaseSupporter * (multiplySupporter * Protect_Max_Level_2_Add));
                }
                else if (mCandidateSupporterOnGame > mCandidateSupporter * Protect_Max_Level_1) { 
                    add = (long)(mBaseSupporter * (multiplySupporter * Protect_Max_Level_1_Add));
                }
                else {
                    add = (long)(mBaseSupporter * multiplySupporter);
                }
            }
            else if (multiplySupporter < 0) {
                if (mCandidateSupporterOnGame < mCandidateSupporter * Protect_Min_Level_2) {
                    add = (long)(mBaseSupporter * (multiplySupporter * Protect_Min_Level_2_Less));
                }
                else if (mCandidateSupporterOnGame < mCandidateSupporter * Protect_Min_Level_1) {
                    add = (long)(mBaseSupporter * (multiplySupporter * Protect_Min_Level_1_Less));
                }
                else {
                    add = (long)(mBaseSupporter * multiplySupporter);
                }
            }
        }
        return add;
    }

    /// <summary>
    /// Returns a raw random voterate change from the range picked by the answer's voterate type,
    /// with no base scaling or protection, or 0 for None.
    /// </summary>
    private float CalculationVoterate(Answer mAnswer) {
        float multiplyVoterate = 0f;

        switch (mAnswer.voterate)
        {
            case ValueType.AddSmall:
                multiplyVoterate = Random.Range(Add_Small_Voterate_Min, Add_Small_Voterate_Max);
                break;
            case ValueType.AddLarge:
                multiplyVoterate = Random.Range(Add_Large_Voterate_Min, Add_Large_Voterate_Max);
                break;
            case ValueType.LessSmall:
                multiplyVoterate = Random.Range(Less_Small_Voterate_Min, Less_Small_Voterate_Max);
                break;
            case ValueType.LessLarge:
                multiplyVoterate = Random.Range(Less_Large_Voterate_Min, Less_Large_Voterate_Max);
                break;
            case ValueType.None:
                break;
        }

        return multiplyVoterate;
    }

    /// <summary>
    /// Same damping as CalculationSupporter, applied to funds. It uses the answer's funds type, the
    /// shared multiplier ranges, and the funds starting value for the thresholds. For example, with
    /// a base of 1000, a multiplier of -0.2, and funds below 0.35× but not below 0.15× of the
    /// start, the result is (long)(1000 × -0.14), which is -140.
    /// </summary>
    private long CalculationFunds(Answer mAnswer, long mCandidateFundsOnGame, long mCandidateFunds,long mBaseFunds) {
        float multiplyFunds = 0f; 

        switch (mAnswer.funds)
        {
            case ValueType.AddSmall:
                multiplyFunds = Random.Range(Add_Small_Min, Add_Small_Max);
                break;
            case ValueType.AddLarge:
                multiplyFunds = Random.Range(Add_Large_Min, Add_Large_Max);
                break;
            case ValueType.LessSmall:
                multiplyFunds = Random.Range(Less_Small_Min, Less_Small_Max);
                break;
            case ValueType.LessLarge:
                multiplyFunds = Random.Range(Less_Large_Min, Less_Large_Max);
                break;
            case ValueType.None:
                break;
        }

        long add = 0;
        if (multiplyFunds != 0) {
            if (multiplyFunds > 0) {
                if (mCandidateFundsOnGame > mCandidateFunds * Protect_Max_Level_2) {
                    add = (long)(mBaseFunds * (multiplyFunds * Protect_Max_Level_2_Add));
                }
                else if (mCandidateFundsOnGame > mCandidateFunds * Protect_Max_Level_1) {
                    add = (long)(mBaseFunds * (multiplyFunds * Protect_Max_Level_1_Add));
                }
                else {
                    add = (long)(mBaseFunds * multiplyFunds);
                }
            }
            else if (multiplyFunds < 0) {
                if (mCandidateFundsOnGame < mCandidateFunds * Protect_Min_Level_2) {
                    add = (long)(mBaseFunds * (multiplyFunds * Protect_Min_Level_2_Less));
                }
                else if (mCandidateFundsOnGame < mCandidateFunds * Protect_Min_Level_1) {
                    add = (long)(mBaseFunds * (multiplyFunds * Protect_Min_Level_1_Less));
                }
                else {
                    add = (long)(mBaseFunds * multiplyFunds);
                }
            }
        }

        return add;
    }

    /// <summary>
    /// Finds the world-space screen edges for the main camera. Viewport point (1, 1) at the
    /// camera's distance from z = 0 gives the top-right corner, and the left and bottom edges are
    /// mirrored about the camera's position. The results depend on the camera position at the time
    /// of the call, which is in Start, before any camera tweens.
    /// </summary>
    private void GetBorder()
    {
        Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Mathf.Abs(0 - Camera.main.transform.position.z)));
        leftBorder = Camera.main.transform.position.x - (topRight.x - Camera.main.transform.position.x);
        rightBorder = topRight.x;
        topBorder = topRight.y;
        downBorder = Camera.main.transform.position.y - (topRight.y - Camera.main.transform.position.y);
    }
}
