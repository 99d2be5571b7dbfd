/*
 * Shows the end-of-round result screen for the player and two computer competitors held in
 * Candidate. Init works out each contender's total vote as supporters times vote rate and leaves
 * bankrupt or out competitors out of the sum. It turns each total into a share of that sum, then
 * fills sliders, text panels and status icons and marks a strict winner. It then calls AnimInit,
 * which builds one DOTween sequence that counts the displayed totals up from zero, fades in the
 * win/lose icons and finally reveals the done button. Candidate and the sprites have to be
 * assigned before Init runs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ResultDetailReceiver : MonoBehaviour
{
    #region Resource
    [Header("Resource")]
    [HideInInspector] public Candidate Candidate;
    [HideInInspector] public Sprite Sprite_MeIcon, Sprite_Competitor0Icon, Sprite_Competitor1Icon;
    [HideInInspector] public Sprite Sprite_Out, Sprite_Bankrupt, Sprite_WinIcon, Sprite_LoseIcon;
    #endregion

    #region Object
    [Header("Object - CompetitorMe")]
    public GameObject Panel_CompetitorMeMain;
    /// <summary>
    /// Slider value is the contender's vote share, a fraction of the summed votes such as 0.6, so
    /// the slider range is expected to cover 0 to 1.
    /// </summary>
    public Slider Slider_CompetitorMe;
    public Image Image_CompetitorMeWinOrLoseIcon, Image_CompetitorMe;
    /// <summary>
    /// These panels are handed to TextProcessorHelper, which writes a number or a percentage into
    /// them.
    /// </summary>
    public GameObject Panel_CompetitorMe_TotalVote, Panel_CompetitorMe_TotalVoterate, Panel_CompetitorMe_Supporter, Panel_CompetitorMe_Funds, Panel_CompetitorMe_Voterate;
    public Text Text_CompetitorMe_Level;
    public Text Text_CompetitorMe_Nickname;
    public Image Image_CompetitorMeStatus; 

    [Header("Object - Competitor0")]
    public GameObject Panel_Competitor0Main;
    public Slider Slider_Competitor0;
    public Image Image_Competitor0WinOrLoseIcon, Image_Competitor0;
    public GameObject Panel_Competitor0_TotalVote, Panel_Competitor0_TotalVoterate, Panel_Competitor0_Supporter, Panel_Competitor0_Funds, Panel_Competitor0_Voterate; 
    public Text Text_Competitor0_Level;
    public Text Text_Competitor0_Nickname;
    public Image Image_Competitor0Status;

    [Header("Object - Competitor1")]
    public GameObject Panel_Competitor1Main;
    public Slider Slider_Competitor1;
    public Image Image_Competitor1WinOrLoseIcon, Image_Competitor1;
    public GameObject Panel_Competitor1_TotalVote, Panel_Competitor1_TotalVoterate, Panel_Competitor1_Supporter, Panel_Competitor1_Funds, Panel_Competitor1_Voterate;
    public Text Text_Competitor1_Level;
    public Text Text_Competitor1_Nickname;
    public Image Image_Competitor1Status;

    [Header("Button")]
    public GameObject Btn_ResultDone;
    #endregion

    #region Variable
    /// <summary>
    /// Sum of the totals of the contenders that are counted; Init adds each counted total to it, so
    /// a bankrupt or out competitor contributes nothing.
    /// </summary>
    private long TotalVote;
    /// <summary>
    /// A competitor's total is only assigned when it is still in the race; otherwise it keeps
    /// whatever value it held, zero on a new component.
    /// </summary>
    private long TotalVote_Me, TotalVote_Competitor0, TotalVote_Competitor1;
    /// <summary>
    /// Each share is that contender's total divided by TotalVote; for example Me 600, CPU 0 400 and
    /// CPU 1 out gives a sum of 1000 and shares of 0.6, 0.4 and 0.
    /// </summary>
    private float TotalVoterate_Me, TotalVoterate_Competitor0, TotalVoterate_Competitor1;
    #endregion
   
    /// <summary>
    /// Computes totals and shares, fills every display element from Candidate, decides the winner
    /// and then starts the animation; the text values written here are reset to zero and re-counted
    /// by AnimInit.
    /// </summary>
    public void Init()
    {
        // Kept hidden until the animation sequence reaches its end.
        Btn_ResultDone.SetActive(false);

        #region Initialize The Variable
        //- Count The Witch One - Total Vote Is The Most, Then Get The Win.
        //- Me First
        TotalVote_Me = (long)(this.Candidate.supporterOnGame * this.Candidate.voterateOnGame);
        // The product is cast to long, dropping any fraction; 1000 supporters at a 0.6 vote rate
        // gives 600 votes.
        TotalVote += TotalVote_Me;

        //- CPU 0
        if (this.Candidate.CompetitorArray[0].IsBankrupt == true || this.Candidate.CompetitorArray[0].IsOut == true)
        {
            // An eliminated competitor gets its status icon shown and its votes skipped, so it
            // does not enlarge TotalVote.
            Image_Competitor0Status.gameObject.SetActive(true);

            //* Show The Status.
            if (this.Candidate.CompetitorArray[0].IsBankrupt == true)
            {
                // Because of the else-if, a competitor flagged both bankrupt and out shows the
                // bankrupt sprite at this point.
                Image_Competitor0Status.sprite = Sprite_Bankrupt;
            }
            else if (this.Candidate.CompetitorArray[0].IsOut == true)
            {
                Image_Competitor0Status.sprite = Sprite_Out;
            }
        }
        else
        {
            Image_Competitor0Status.gameObject.SetActive(false);
            // Same supporters-times-rate formula as the player's, truncated to a whole number of
            // votes.
            TotalVote_Competitor0 = (long)(this.Candidate.CompetitorArray[0].supporterOnGame * this.Candidate.CompetitorArray[0].voterateOnGame);
            TotalVote += TotalVote_Competitor0;
        }

        //- Next CPU 1
        if (this.Candidate.CompetitorArray[1].IsBankrupt == true || this.Candidate.CompetitorArray[1].IsOut == true)
        {
            Image_Competitor1Status.gameObject.SetActive(true);

            //- Show The Status.
            if (this.Candidate.CompetitorArray[1].IsBankrupt == true)
            {
                Image_Competitor1Status.sprite = Sprite_Bankrupt;
            }
            else if (this.Candidate.CompetitorArray[1].IsOut == true)
            {
                Image_Competitor1Status.sprite = Sprite_Out;
            }
        }
        else
        {
            Image_Competitor1Status.gameObject.SetActive(false);
            TotalVote_Competitor1 = (long)(this.Candidate.CompetitorArray[1].supporterOnGame * this.Candidate.CompetitorArray[1].voterateOnGame);
            TotalVote += TotalVote_Competitor1;
        }

        //- Now Calculate It.
        TotalVoterate_Me = (float)TotalVote_Me / (float)TotalVote;
        TotalVoterate_Competitor0 = (float)TotalVote_Competitor0 / (float)TotalVote;
        TotalVoterate_Competitor1 = (float)TotalVote_Competitor1 / (float)TotalVote;
        #endregion

        #region Set The Sprite
        // Each row's portrait comes from the sprites assigned on this component.
        Image_CompetitorMe.sprite = Sprite_MeIcon;
        Image_Competitor0.sprite = Sprite_Competitor0Icon;
        Image_Competitor1.sprite = Sprite_Competitor1Icon;
        #endregion

        #region Set The Slider
        //- Set The Slider To The Vote Share
        Slider_CompetitorMe.value = TotalVoterate_Me;
        // These values are overwritten right away by the slider tweens in AnimInit, which start
        // from 0.
        Slider_Competitor0.value = TotalVoterate_Competitor0;
        Slider_Competitor1.value = TotalVoterate_Competitor1;
        #endregion

        #region Set Level & Nickname Name
        //- Set The Level
        Text_CompetitorMe_Level.text = this.Candidate.level.ToString();
        // Levels are read straight from Candidate and its competitors.
        Text_Competitor0_Level.text = this.Candidate.CompetitorArray[0].level.ToString();
        Text_Competitor1_Level.text = this.Candidate.CompetitorArray[1].level.ToString();

        //- Set The Nickname
        Text_CompetitorMe_Nickname.text = "自己";
        // Row labels are fixed text, not read from Candidate.
        Text_Competitor0_Nickname.text = "電腦1";
        Text_Competitor1_Nickname.text = "電腦2";
        #endregion

        #region Set Detail
        // Detail panels show the raw inputs behind each total: supporters, funds and vote rate.
        TextProcessorHelper.NumberProcessor(this.Candidate.supporterOnGame, Panel_CompetitorMe_Supporter);
        TextProcessorHelper.NumberProcessor(this.Candidate.fundsOnGame, Panel_CompetitorMe_Funds);
        TextProcessorHelper.PercentageProcessor(this.Candidate.voterateOnGame, Panel_CompetitorMe_Voterate);

        TextProcessorHelper.NumberProcessor(this.Candidate.CompetitorArray[0].supporterOnGame, Panel_Competitor0_Supporter);
        TextProcessorHelper.NumberProcessor(this.Candidate.CompetitorArray[0].fundsOnGame, Panel_Competitor0_Funds);
        TextProcessorHelper.PercentageProcessor(this.Candidate.CompetitorArray[0].voterateOnGame, Panel_Competitor0_Voterate);

        TextProcessorHelper.NumberProcessor(this.Candidate.CompetitorArray[1].supporterOnGame, Panel_Competitor1_Supporter);
        TextProcessorHelper.NumberProcessor(this.Candidate.CompetitorArray[1].fundsOnGame, Panel_Competitor1_Funds);
        TextProcessorHelper.PercentageProcessor(this.Candidate.CompetitorArray[1].voterateOnGame, Panel_Competitor1_Voterate);
        #endregion

        #region Set The Object
        // Final totals and shares are written here; AnimInit sets the counted rows back to 0 and
        // tweens up to these same values.
        TextProcessorHelper.NumberProcessor(TotalVote_Me, Panel_CompetitorMe_TotalVote);
        TextProcessorHelper.PercentageProcessor(TotalVoterate_Me, Panel_CompetitorMe_TotalVoterate);

        TextProcessorHelper.NumberProcessor(TotalVote_Competitor0, Panel_Competitor0_TotalVote);
        TextProcessorHelper.PercentageProcessor(TotalVoterate_Competitor0, Panel_Competitor0_TotalVoterate);

        TextProcessorHelper.NumberProcessor(TotalVote_Competitor1, Panel_Competitor1_TotalVote);
        TextProcessorHelper.PercentageProcessor(TotalVoterate_Competitor1, Panel_Competitor1_TotalVoterate);
        #endregion

        #region Status Initial Set
        if (this.Candidate.CompetitorArray[0].IsBankrupt == true || this.Candidate.CompetitorArray[0].IsOut == true)
        {
            // Dims the eliminated competitor's panel to half opacity through its CanvasGroup and
            // hides the slider child named "Fill Area" so the bar reads empty; the panel must
            // carry a CanvasGroup and the slider must have a child with that exact name.
            Panel_Competitor0Main.GetComponent<CanvasGroup>().alpha = .5f;
            Slider_Competitor0.gameObject.transform.Find("Fill Area").gameObject.SetActive(false);

            // Unlike the earlier else-if, both checks run here, so a competitor flagged both ways
            // ends with Sprite_Out.
            if (this.Candidate.CompetitorArray[0].IsBankrupt == true)
            {
                Image_Competitor0Status.sprite = Sprite_Bankrupt;
            }
            if (this.Candidate.CompetitorArray[0].IsOut == true)
            {
                Image_Competitor0Status.sprite = Sprite_Out;
            }

            // No win/lose icon is shown for an eliminated competitor.
            Image_Competitor0WinOrLoseIcon.gameObject.SetActive(false);
        }

        if (this.Candidate.CompetitorArray[1].IsBankrupt == true || this.Candidate.CompetitorArray[1].IsOut == true)
        {
            Panel_Competitor1Main.GetComponent<CanvasGroup>().alpha = .5f;
            Slider_Competitor1.gameObject.transform.Find("Fill Area").gameObject.SetActive(false);

            if (this.Candidate.CompetitorArray[1].IsBankrupt == true)
            {
                Image_Competitor1Status.sprite = Sprite_Bankrupt;
            }
            if (this.Candidate.CompetitorArray[1].IsOut == true)
            {
                Image_Competitor1Status.sprite = Sprite_Out;
            }

            Image_Competitor1WinOrLoseIcon.gameObject.SetActive(false);
        }
        #endregion

        #region Calculate Should Me/Cp0/Cp1 Win?
        //- Calculate
        if (TotalVote_Me > TotalVote_Competitor0 && TotalVote_Me > TotalVote_Competitor1)
        {
            //- Display The Win Sprite
            Image_CompetitorMeWinOrLoseIcon.sprite = Sprite_WinIcon;

            //- Lose
            Image_Competitor0WinOrLoseIcon.sprite = Sprite_LoseIcon;
            // The player wins only with a total strictly greater than both others; an eliminated
            // competitor counts with its stored total, normally 0.
            Image_Competitor1WinOrLoseIcon.sprite = Sprite_LoseIcon;

            // When two contenders tie for the top, none of the three branches runs, no icon sprite
            // is changed and isWin keeps its prior value.
            this.Candidate.isWin = true;
        }
        else if (TotalVote_Competitor0 > TotalVote_Me && TotalVote_Competitor0 > TotalVote_Competitor1)
        {
            //- Display The Win Sprite
            Image_Competitor0WinOrLoseIcon.sprite = Sprite_WinIcon;

            // Competitor 0 wins when strictly ahead of both, for example Me 500, CPU 0 700, CPU 1
            // 0.
            Image_CompetitorMeWinOrLoseIcon.sprite = Sprite_LoseIcon;
            Image_Competitor1WinOrLoseIcon.sprite = Sprite_LoseIcon;
        }
        else if (TotalVote_Competitor1 > TotalVote_Me && TotalVote_Competitor1 > TotalVote_Competitor0)
        {
            //- Display The Win Sprite
            Image_Competitor1WinOrLoseIcon.sprite = Sprite_WinIcon;

            Image_CompetitorMeWinOrLoseIcon.sprite = Sprite_LoseIcon;
            Image_Competitor0WinOrLoseIcon.sprite = Sprite_LoseIcon;
        }
        #endregion

        // Must run after the totals and shares above are set, since every tween target is read
        // from them.
        AnimInit();
    }

    /// <summary>
    /// Builds a single sequence: first the count-ups for every contender still in the race run
    /// together, then each win/lose icon appears in turn, and the done button follows at the end.
    /// </summary>
    private void AnimInit()
    {
        #region Panel Alpha Initial Set
        // A zero-duration fade makes the button and icons transparent at once, so the later fades
        // have something to bring in.
        Btn_ResultDone.GetComponent<Image>().DOFade(0, 0);

        Image_CompetitorMeWinOrLoseIcon.DOFade(0, 0);
        Image_Competitor0WinOrLoseIcon.DOFade(0, 0);
        Image_Competitor1WinOrLoseIcon.DOFade(0, 0);
        #endregion

        #region Counting Upper
        // Count-up length scales with the share, at 5 seconds for a full share; a 0.6 share takes
        // 3 seconds, and a share of 0 takes no time at all.
        float Duration_Me = TotalVoterate_Me * 5;
        // Resets the displayed values to zero so the count starts visibly from nothing.
        TextProcessorHelper.NumberProcessor(0, Panel_CompetitorMe_TotalVote);
        TextProcessorHelper.PercentageProcessor(0, Panel_CompetitorMe_TotalVoterate);

        Sequence TweenSequence = DOTween.Sequence();

        // With auto-kill off, DOTween keeps the sequence after it completes instead of discarding
        // it.
        TweenSequence.SetAutoKill(false);

        //++ Me
        TweenSequence.Append(
            Slider_CompetitorMe.DOValue(TotalVoterate_Me, Duration_Me).From(0).SetEase(Ease.OutExpo)
        );

        // Join runs this in parallel with the slider tween; the float tweens from 0 to
        // TotalVote_Me and is cast to long each update so the text shows whole votes.
        TweenSequence.Join(
            DOTween.To(value =>
            {
                TextProcessorHelper.NumberProcessor((long)value, Panel_CompetitorMe_TotalVote);
            }, 0, TotalVote_Me, Duration_Me).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                // When counting ends the panel gets a short punch: 0.1 scale, half a second, one
                // vibration, full elasticity.
                Panel_CompetitorMe_TotalVote.transform.DOPunchScale(new Vector3(.1f, .1f), 0.5f, 1, 1);
            })
            );

        // Same count-up for the share text, passing the raw float to the percentage formatter.
        TweenSequence.Join(
            DOTween.To(value =>
            {
                TextProcessorHelper.PercentageProcessor(value, Panel_CompetitorMe_TotalVoterate);
            }, 0, TotalVoterate_Me, Duration_Me).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                Panel_CompetitorMe_TotalVoterate.transform.DOPunchScale(new Vector3(.1f, .1f), 0.5f, 1, 1);
            })
            );

        //++ CPU0
        if (this.Candidate.CompetitorArray[0].IsBankrupt == false && this.Candidate.CompetitorArray[0].IsOut == false)
        {
            // Competitor tweens are joined to the player's group, so all count-ups start together
            // and the group lasts as long as the longest share's duration.
            float Duration_Competitor0 = TotalVoterate_Competitor0 * 5;
            TextProcessorHelper.NumberProcessor(0, Panel_Competitor0_TotalVote);
            TextProcessorHelper.PercentageProcessor(0, Panel_Competitor0_TotalVoterate);

            // Slider goes from 0 to this competitor's share over its own duration.
            TweenSequence.Join(
                Slider_Competitor0.DOValue(TotalVoterate_Competitor0, Duration_Competitor0).From(0).SetEase(Ease.OutExpo)
            );

            TweenSequence.Join(
            DOTween.To(value =>
            {
                // Casts the tweened float to long so the total shows whole votes.
                TextProcessorHelper.NumberProcessor((long)value, Panel_Competitor0_TotalVote);
            }, 0, TotalVote_Competitor0, Duration_Competitor0).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                Panel_Competitor0_TotalVote.transform.DOPunchScale(new Vector3(.1f, .1f), 0.5f, 1, 1);
            })
            );

            TweenSequence.Join(
            DOTween.To(value =>
            {
                TextProcessorHelper.PercentageProcessor(value, Panel_Competitor0_TotalVoterate);
            }, 0, TotalVoterate_Competitor0, Duration_Competitor0).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                Panel_Competitor0_TotalVoterate.transform.DOPunchScale(new Vector3(.1f, .1f), 0.5f, 1, 1);
            })
            );
        }

        //++ CPU1
        if (this.Candidate.CompetitorArray[1].IsBankrupt == false && this.Candidate.CompetitorArray[1].IsOut == false)
        {
            // Same duration rule as for the player, with this competitor's share.
            float Duration_Competitor1 = TotalVoterate_Competitor1 * 5;
            TextProcessorHelper.NumberProcessor(0, Panel_Competitor1_TotalVote);
            TextProcessorHelper.PercentageProcessor(0, Panel_Competitor1_TotalVoterate);

            TweenSequence.Join(
                Slider_Competitor1.DOValue(TotalVoterate_Competitor1, Duration_Competitor1).From(0).SetEase(Ease.OutExpo)
            );

            TweenSequence.Join(
            DOTween.To(value =>
            {
                // Casts the tweened float to long so the total shows whole votes.
                TextProcessorHelper.NumberProcessor((long)value, Panel_Competitor1_TotalVote);
            }, 0, TotalVote_Competitor1, Duration_Competitor1).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                Panel_Competitor1_TotalVote.transform.DOPunchScale(new Vector3(.1f, .1f), 0.5f, 1, 1);
            })
            );

            TweenSequence.Join(
            DOTween.To(value =>
            {
                TextProcessorHelper.PercentageProcessor(value, Panel_Competitor1_TotalVoterate);
            }, 0, TotalVoterate_Competitor1, Duration_Competitor1).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                Panel_Competitor1_TotalVoterate.transform.DOPunchScale(new Vector3(.1f, .1f), 0.5f, 1, 1);
            })
            );
        }

        // Alpha
        TweenSequence.Append(Image_CompetitorMeWinOrLoseIcon.DOFade(1, .35f));
        // Appended after the count-up group; the player's icon fades in while shrinking from 1.5
        // to 1 at the same time.
        TweenSequence.Join(Image_CompetitorMeWinOrLoseIcon.transform.DOScale(new Vector3(1, 1, 1), .35f).From(new Vector3(1.5f, 1.5f, 1.5f)).SetEase(Ease.InExpo));

        TweenSequence.Append(Image_Competitor0WinOrLoseIcon.DOFade(1, .35f));
        // For the competitors the scale is appended rather than joined, so each icon fades in
        // first and then shrinks, adding 0.35 s per step.
        TweenSequence.Append(Image_Competitor0WinOrLoseIcon.transform.DOScale(new Vector3(1, 1, 1), .35f).From(new Vector3(1.5f, 1.5f, 1.5f)).SetEase(Ease.InExpo));

        TweenSequence.Append(Image_Competitor1WinOrLoseIcon.DOFade(1, .35f));
        // These icon steps are appended even for eliminated competitors whose icon objects were
        // deactivated, so they still add their time before the button appears.
        TweenSequence.Append(Image_Competitor1WinOrLoseIcon.transform.DOScale(new Vector3(1, 1, 1), .35f).From(new Vector3(1.5f, 1.5f, 1.5f)).SetEase(Ease.InExpo).OnComplete(() =>
        {
            // The button's own tweens are started here, outside the sequence, once the last icon
            // step completes.
            Btn_ResultDone.SetActive(true);
            Btn_ResultDone.GetComponent<Image>().DOFade(1, .35f);
            // Scales up from zero with a bounce while fading in over the same 0.35 s.
            Btn_ResultDone.transform.DOScale(new Vector3(1, 1, 1), .35f).From(new Vector3(0, 0)).SetEase(Ease.OutBounce);
        }));
        #endregion
    }
}
