/*
 * Displays campaign status for the player and two opponents. Init writes the days left,
 * supporters, funds and vote rate into the main panels, and into three comparison rows that each
 * have a status badge. AnimInit is called after Candidate already holds the new totals. It rewinds
 * the main panels to the values before the given increases, then counts them up one after another
 * in a single sequence, optionally ticking the day counter too. Writing values into panels goes
 * through TextProcessorHelper.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GamesCandidateReceiver : MonoBehaviour
{
    [Header("Resource")]
    [HideInInspector] public Candidate Candidate;
    [HideInInspector] public CandidatetDefaultValue CandidatetDefaultValue;
    [HideInInspector] public Sprite CompetitorMeIcon;
    [HideInInspector] public Sprite Competitor0Icon;
    [HideInInspector] public Sprite Competitor1Icon;
    [HideInInspector] public Sprite Sprite_Out;
    [HideInInspector] public Sprite Sprite_Bankrupt;

    [Header("Object")]
    public Text Text_Days;
    public GameObject Panel_Supporter_Main;
    public GameObject Panel_Funds_Main;
    public GameObject Panel_Voterate_Main;

    public Image Image_CompetitorMeStatus;
    public Image Image_CompetitorMe;
    public Text Text_CompetitorMe_Level;
    public Text Text_CompetitorMe_Nickname;
    public GameObject Panel_CompetitorMe_Supporter;
    public GameObject Panel_CompetitorMe_Funds;
    public GameObject Panel_CompetitorMe_Voterate;

    public Image Image_Competitor0Status;
    public Image Image_Competitor0;
    public Text Text_Competitor0_Level;
    public Text Text_Competitor0_Nickname;
    public GameObject Panel_Competitor0_Supporter;
    public GameObject Panel_Competitor0_Funds;
    public GameObject Panel_Competitor0_Voterate;

    public Image Image_Competitor1Status;
    public Image Image_Competitor1;
    public Text Text_Competitor1_Level;
    public Text Text_Competitor1_Nickname;
    public GameObject Panel_Competitor1_Supporter;
    public GameObject Panel_Competitor1_Funds;
    public GameObject Panel_Competitor1_Voterate;

    public void Init ()
    {
        //Main Candidate
        Text_Days.text = Candidate.remainingNumberofDays.ToString();

        TextProcessorHelper.NumberProcessor(Candidate.supporterOnGame, Panel_Supporter_Main, false);

        TextProcessorHelper.NumberProcessor(Candidate.fundsOnGame, Panel_Funds_Main, false);

        TextProcessorHelper.PercentageProcessor(Candidate.voterateOnGame, Panel_Voterate_Main, false);

        //Competitor Me
        if(Candidate.IsBankrupt){
            Image_CompetitorMeStatus.gameObject.SetActive(true);
            Image_CompetitorMeStatus.sprite = Sprite_Bankrupt;
        }
        else if(Candidate.IsOut){
            Image_CompetitorMeStatus.gameObject.SetActive(true);
            Image_CompetitorMeStatus.sprite = Sprite_Out;
        }
        else
            Image_CompetitorMeStatus.gameObject.SetActive(false);
        
        Image_CompetitorMe.sprite = CompetitorMeIcon;
        Text_CompetitorMe_Level.text = Candidate.level.ToString();
        // The player's row repeats the main panel values under a fixed label.
        Text_CompetitorMe_Nickname.text = "自己";

        TextProcessorHelper.NumberProcessor(Candidate.supporterOnGame, Panel_CompetitorMe_Supporter, false);

        TextProcessorHelper.NumberProcessor(Candidate.fundsOnGame, Panel_CompetitorMe_Funds, false);

        TextProcessorHelper.PercentageProcessor(Candidate.voterateOnGame, Panel_CompetitorMe_Voterate, false);

        //Competitor 0
        if(Candidate.CompetitorArray[0].IsBankrupt){
            Image_Competitor0Status.gameObject.SetActive(true);
            Image_Competitor0Status.sprite = Sprite_Bankrupt;
        }
        else if(Candidate.CompetitorArray[0].IsOut){
            Image_Competitor0Status.gameObject.SetActive(true);
            Image_Competitor0Status.sprite = Sprite_Out;
        }
        else
            Image_Competitor0Status.gameObject.SetActive(false);

        Image_Competitor0.sprite = Competitor0Icon;
        Text_Competitor0_Level.text = Candidate.CompetitorArray[0].level.ToString();
        Text_Competitor0_Nickname.text = "電腦1";

        TextProcessorHelper.NumberProcessor(Candidate.CompetitorArray[0].supporterOnGame, Panel_Competitor0_Supporter, false);

        TextProcessorHelper.NumberProcessor(Candidate.CompetitorArray[0].fundsOnGame, Panel_Competitor0_Funds, false);

        TextProcessorHelper.PercentageProcessor(Candidate.CompetitorArray[0].voterateOnGame, Panel_Competitor0_Voterate, false);


        //Competitor 1
        if(Candidate.CompetitorArray[1].IsBankrupt){
            Image_Competitor1Status.gameObject.SetActive(true);
            Image_Competitor1Status.sprite = Sprite_Bankrupt;
        }
        else if(Candidate.CompetitorArray[1].IsOut){
            Image_Competitor1Status.gameObject.SetActive(true);
            Image_Competitor1Status.sprite = Sprite_Out;
        }
        else
            Image_Competitor1Status.gameObject.SetActive(false);

        Image_Competitor1.sprite = Competitor1Icon;
        Text_Competitor1_Level.text = Candidate.CompetitorArray[1].level.ToString();
        Text_Competitor1_Nickname.text = "電腦2";

        TextProcessorHelper.NumberProcessor(Candidate.CompetitorArray[1].supporterOnGame, Panel_Competitor1_Supporter, false);

        TextProcessorHelper.NumberProcessor(Candidate.CompetitorArray[1].fundsOnGame, Panel_Competitor1_Funds, false);

        TextProcessorHelper.PercentageProcessor(Candidate.CompetitorArray[1].voterateOnGame, Panel_Competitor1_Voterate, false);
    }

    public void AnimInit (long mSupporter_AddValue, long mFunds_AddValue, float mVoterate_AddValue, bool mIsEvent)
    {
        // The add values are deltas already applied to Candidate, so each starting value is found
        // by subtraction: supporters at 1200 with an add of 200 start at 1000 and count up to
        // 1200.
        long mSupporter_AfterValue = Candidate.supporterOnGame;
        long mSupporter_BeforeValue = mSupporter_AfterValue - mSupporter_AddValue;

        long mFunds_AfterValue = Candidate.fundsOnGame;
        long mFunds_BeforeValue = mFunds_AfterValue - mFunds_AddValue;

        float mVoterate_AfterValue = Candidate.voterateOnGame;
        float mVoterate_BeforeValue = mVoterate_AfterValue - mVoterate_AddValue;

        // Day_BeforeValue holds the current remaining count and Day_AfterValue holds one more,
        // which is shown first; with 5 days left the text reads 6 and later counts down to 5.
        int Day_BeforeValue = 0;
        int Day_AfterValue = 0;

        // Event results leave the days alone, so both day values stay 0 and no day tween is built.
        if(!mIsEvent){
            Day_BeforeValue = Candidate.remainingNumberofDays;
            Day_AfterValue = Day_BeforeValue + 1;
            Text_Days.text = Day_AfterValue.ToString();
        }

        //設定結果動畫前的狀態
        TextProcessorHelper.NumberProcessor(mSupporter_BeforeValue, Panel_Supporter_Main, false);

        TextProcessorHelper.NumberProcessor(mFunds_BeforeValue, Panel_Funds_Main, false);

        TextProcessorHelper.PercentageProcessor(mVoterate_BeforeValue, Panel_Voterate_Main, false);

        Sequence mySequence = DG.Tweening.DOTween.Sequence();
        // With auto-kill off, the sequence object stays alive after it completes.
        mySequence.SetAutoKill(false);
        // Only nonzero changes get a tween. Appended tweens play one after another in the order
        // supporters, funds, vote rate, days; each runs 0.5 s, except the 0.1 s day tick.
        if(mSupporter_AddValue != 0){
            Tween mSupporter_Tween = DG.Tweening.DOTween.To(value => {
                // The interpolated float is truncated to long before it is displayed.
                TextProcessorHelper.NumberProcessor((long)value, Panel_Supporter_Main, false);
            }, mSupporter_BeforeValue, mSupporter_AfterValue, 0.5f).SetEase(Ease.OutExpo).OnComplete(()=>{
                // A short scale punch on the panel marks the end of this count.
                Panel_Supporter_Main.transform.DOPunchScale(new Vector3(0.35f,0.35f), 0.5f, 1, 1f);
            });
            mySequence.Append(mSupporter_Tween);
        }
        if(mFunds_AddValue != 0){
            Tween mFunds_Tween = DG.Tweening.DOTween.To(value => {
                TextProcessorHelper.NumberProcessor((long)value, Panel_Funds_Main, false);
            }, mFunds_BeforeValue, mFunds_AfterValue, 0.5f).SetEase(Ease.OutExpo).OnComplete(()=>{
                // The float count rounds totals above 2^24, so the exact one is drawn at the end.
                TextProcessorHelper.NumberProcessor(mFunds_AfterValue, Panel_Funds_Main, false);
                Panel_Funds_Main.transform.DOPunchScale(new Vector3(0.35f,0.35f), 0.5f, 1, 1f);
            });
            mySequence.Append(mFunds_Tween);
        }
        if(mVoterate_AddValue != 0){
            // Vote rate is tweened and displayed as a float, with no conversion to long.
            Tween mVoterate_Tween = DG.Tweening.DOTween.To(value => {
                TextProcessorHelper.PercentageProcessor(value, Panel_Voterate_Main, false);
            }, mVoterate_BeforeValue, mVoterate_AfterValue, 0.5f).SetEase(Ease.OutExpo).OnComplete(()=>{
                Panel_Voterate_Main.transform.DOPunchScale(new Vector3(0.35f,0.35f), 0.5f, 1, 1f);
            });
            mySequence.Append(mVoterate_Tween);
        }
        if(!mIsEvent){
            // Counts from Day_AfterValue down to Day_BeforeValue after the 0.55 s delay set on
            // this tween, then punches the day text harder than the stat panels.
            Tween mDay_Tween = DG.Tweening.DOTween.To(value => {
                Text_Days.text = ((long)value).ToString();
            }, Day_AfterValue, Day_BeforeValue, 0.1f).SetEase(Ease.OutExpo).SetDelay(0.55f).OnComplete(()=>{
                Text_Days.gameObject.transform.DOPunchScale(new Vector3(0.65f,0.65f), 0.5f, 1, 1f);
            });
            mySequence.Append(mDay_Tween);
        }
        mySequence.OnComplete(()=>{
            // With one day left, the day text keeps pulsing, because SetLoops(-1) repeats the
            // punch without end.
            if(Candidate.remainingNumberofDays == 1)
            {
                Text_Days.gameObject.transform.DOPunchScale(new Vector3(0.25f,0.25f),0.85f, 1, 1f).SetLoops(-1);
            }
        });
    }

    private void Update() 
    {
        
    }
}
