/*
 * Plays the staged results screen for one turn. Init fills the supporter, funds and vote-rate
 * rows, the feedback comments and the status image from the caller-set Candidate, Ans and change
 * fields, then hands off to AnimInit. Each stage starts the next from a DOTween completion
 * callback. The order is: card fly-in, supporter row, funds row, vote-rate row, arrows with
 * count-ups, dotted line and comments, then the status image and a close button. The rows first
 * show the total minus this turn's change and count up or down to the stored total, so every
 * [HideInInspector] field must be assigned before Init runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The AnimInit_* methods are public, but each fades its elements up to full from the zero alpha
/// that AnimInit sets, so the intended entry is Init, which runs the whole chain in order.
/// </summary>
public class ResultReceiver : MonoBehaviour
{
    /// <summary>
    /// Durations in seconds for the DOTween steps below; every fade and move pair has the same
    /// value, so an element reaches its place just as it becomes opaque. These are private,
    /// non-serialized fields, so only edits here change them.
    /// </summary>
    [Header("Value")]
    float IconFadeTime = 0.25f;
    float IconScaleTime = 0.25f;
    float ValueFadeTime = 0.25f;
    float ValueMoveTime = 0.25f;
    float CurrentFadeTime = 0.25f;
    float CurrentMoveTime = 0.25f;
    float UpOrDownFadeTime = 0.45f;
    float UpOrDownMoveTime = 0.45f;
    /// <summary>
    /// The 0.9 s count is longer than the 0.45 s arrow fade that starts the comment stage, so the
    /// comments begin appearing while the numbers are still counting.
    /// </summary>
    float CountdownTime = 0.9f;
    float CountdownDoneScaleTime = 0.35f;
    float DottedLineFadeTime = 0.1f;
    float CommentFadeTime = 0.15f;
    float CommentMoveTime = 0.15f;
    float StatusImageFadeTime = 0.45f;
    float StatusImageScaleTime = 0.45f;

    [Header("Resource")]
    [HideInInspector] public Candidate Candidate;
    /// <summary>
    /// goodfeedback and badfeedback decide, wherever they are checked, whether a comment panel is
    /// shown, reset and animated; an empty text skips that panel everywhere.
    /// </summary>
    [HideInInspector] public Answer Ans;
    /// <summary>
    /// When null, the status image stays hidden and AnimInit_End picks a button from the days
    /// remaining; when set, the image is shown and animated before Btn_ResultDone appears.
    /// </summary>
    [HideInInspector] public Sprite Sprite_Status;

    /// <summary>
    /// Signed change for this turn. Zero shows the flat text and hides the value panel and arrow;
    /// otherwise the sign picks the colour, the arrow sprite and the arrow direction, and the
    /// displayed count starts from the Candidate total minus this change.
    /// </summary>
    [HideInInspector] public long Supporter_AddValue;
    [HideInInspector] public long Funds_AddValue;
    /// <summary>
    /// Compared with exact zero just like the long changes, so any nonzero float, however small,
    /// takes the changed path.
    /// </summary>
    [HideInInspector] public float Voterate_AddValue;

    /// <summary>
    /// Init applies Color_Red to every Text child of a value panel for a gain and Color_Green for a
    /// loss.
    /// </summary>
    [HideInInspector] public Color Color_Red;
    [HideInInspector] public Color Color_Green;

    /// <summary>
    /// Arrow sprites, assigned once in Init: Sprite_Up for a gain, Sprite_Down for a loss.
    /// </summary>
    [HideInInspector] public Sprite Sprite_Up;
    [HideInInspector] public Sprite Sprite_Down;

    [Header("Object")]
    public GameObject Panel_Supporter;
    /// <summary>
    /// Flat text, value panel and current panel each need a CanvasGroup and a RectTransform. The
    /// value and current panels are filled through TextProcessorHelper, and every child of a value
    /// panel needs a Text for Init's colour loop.
    /// </summary>
    public GameObject Text_SupporterFlat;
    public GameObject Panel_Supporter_Value;
    public GameObject Panel_Supporter_Current;
    public Image Image_Supporter_UpOrDown;

    public GameObject Panel_Funds;
    public GameObject Text_FundsFlat;
    public GameObject Panel_Funds_Value;
    public GameObject Panel_Funds_Current;
    public Image Image_Funds_UpOrDown;

    public GameObject Panel_Voterate;
    public GameObject Text_VoterateFlat;
    public GameObject Panel_Voterate_Value;
    public GameObject Panel_Voterate_Current;
    public Image Image_Voterate_UpOrDown;

    /// <summary>
    /// Comment panels need an "Image" child with an Image and a "Text_GoodComment" or
    /// "Text_BadComment" child with a Text and a CanvasGroup.
    /// </summary>
    public GameObject Panel_GoodComment;
    public GameObject Panel_BadComment;

    public Image Image_Status;
    public Image Image_DottedLine;
    public GameObject Panel_ResultContent;
    /// <summary>
    /// Both buttons need an Image; they stay inactive and transparent until AnimInit_End shows
    /// exactly one of them.
    /// </summary>
    public GameObject Btn_ResultDone;
    /// <summary>
    /// Shown in place of Btn_ResultDone only when there is no status sprite and no days remain.
    /// </summary>
    public GameObject Btn_ResultDone_Votingdate;


    /// <summary>
    /// 初始化 但是用画的
    /// </summary>
    public void AnimInit()
    {

        // Resets every element the later stages reveal to transparent, then starts the card
        // entrance. Images and icon CanvasGroups get a zero-duration DOFade, and the other
        // CanvasGroups get a direct alpha write. The buttons are also deactivated here so they
        // stay hidden until AnimInit_End.
        Btn_ResultDone.SetActive(false);
        Btn_ResultDone.GetComponent<Image>().DOFade(0, 0);

        Btn_ResultDone_Votingdate.SetActive(false);
        Btn_ResultDone_Votingdate.GetComponent<Image>().DOFade(0, 0);

        // The same reset is repeated for each of the three rows; if either named child is missing,
        // .gameObject throws.
        GameObject fadeObj_1 = Panel_Supporter.transform.Find("Image").gameObject;
        GameObject fadeObj_2 = Panel_Supporter.transform.Find("Text_TitleText").gameObject;
        Image_Supporter_UpOrDown.DOFade(0, 0);
        fadeObj_1.GetComponent<CanvasGroup>().DOFade(0, 0);
        fadeObj_2.GetComponent<CanvasGroup>().alpha = 0;
        Text_SupporterFlat.GetComponent<CanvasGroup>().alpha = 0;
        Panel_Supporter_Value.GetComponent<CanvasGroup>().alpha = 0;
        Panel_Supporter_Current.GetComponent<CanvasGroup>().alpha = 0;



        GameObject fadeObj_3 = Panel_Funds.transform.Find("Image").gameObject;
        GameObject fadeObj_4 = Panel_Funds.transform.Find("Text_TitleText").gameObject;
        Image_Funds_UpOrDown.DOFade(0, 0);
        fadeObj_3.GetComponent<CanvasGroup>().DOFade(0, 0);
        fadeObj_4.GetComponent<CanvasGroup>().alpha = 0;
        Text_FundsFlat.GetComponent<CanvasGroup>().alpha = 0;
        Panel_Funds_Value.GetComponent<CanvasGroup>().alpha = 0;
        Panel_Funds_Current.GetComponent<CanvasGroup>().alpha = 0;


        GameObject fadeObj_5 = Panel_Voterate.transform.Find("Image").gameObject;
        GameObject fadeObj_6 = Panel_Voterate.transform.Find("Text_TitleText").gameObject;
        Image_Voterate_UpOrDown.DOFade(0, 0);
        fadeObj_5.GetComponent<CanvasGroup>().DOFade(0, 0);
        fadeObj_6.GetComponent<CanvasGroup>().alpha = 0;
        Text_VoterateFlat.GetComponent<CanvasGroup>().alpha = 0;
        Panel_Voterate_Value.GetComponent<CanvasGroup>().alpha = 0;
        Panel_Voterate_Current.GetComponent<CanvasGroup>().alpha = 0;

        // Hidden until AnimInit_Comment fades it in as the first step of that stage.
        Image_DottedLine.DOFade(0, 0);

        // 如果有正向评语
        if(Ans.goodfeedback != "")
        {
            // Only comment panels that Init activated are reset, using the same empty-text checks
            // AnimInit_Comment uses to decide what to animate.
            GameObject fadeObj_7 = Panel_GoodComment.transform.Find("Image").gameObject;
            GameObject fadeObj_8 = Panel_GoodComment.transform.Find("Text_GoodComment").gameObject;
            fadeObj_7.GetComponent<Image>().DOFade(0, 0);
            fadeObj_8.GetComponent<CanvasGroup>().alpha = 0;
        }

        // 如果有负向评语
        if (Ans.badfeedback != "")
        {
            GameObject fadeObj_9 = Panel_BadComment.transform.Find("Image").gameObject;
            GameObject fadeObj_10 = Panel_BadComment.transform.Find("Text_BadComment").gameObject;
            fadeObj_9.GetComponent<Image>().DOFade(0, 0);
            fadeObj_10.GetComponent<CanvasGroup>().alpha = 0;
        }

        // The status image is reset only when a sprite exists, because only then does Init show it
        // and AnimInit_End fade it in.
        if (Sprite_Status != null)
        {
            Image_Status.DOFade(0, 0);
        }


        // 动画开始  
        Panel_ResultContent.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 135), 0.35f).SetEase(Ease.OutExpo).From(new Vector2(-2045, -1550));
        // The card slides from (-2045, -1550) to (0, 135) in 0.35 s while rotating from 165
        // degrees on Z to upright in 0.75 s. Only the longer rotation's OnComplete advances the
        // chain, so the supporter row starts after both motions have settled.
        Panel_ResultContent.GetComponent<RectTransform>().DORotate(new Vector3(0,0,0),0.75f).From(new Vector3(0,0,165)).SetEase(Ease.OutExpo).OnComplete
            (() =>
            {
                AnimInit_Supporter();
            }
        );


    }

    /// <summary>
    /// Reveals the supporter row: the icon, title, the flat text or signed change, and the current
    /// total all fade in while rising 100 units into their laid-out positions, joined so they play
    /// together. The sequence's completion starts AnimInit_Funds.
    /// </summary>
    public void AnimInit_Supporter()
    {
        // Icon图标
        GameObject fadeObj_1 = Panel_Supporter.transform.Find("Image").gameObject;
        GameObject fadeObj_2 = Panel_Supporter.transform.Find("Text_TitleText").gameObject;

        // Positions are read before any tween, so the current layout becomes each destination and
        // each From starts 100 units lower; for example, an icon laid out at y 40 rises from -60
        // to 40.
        Vector2 Image_Vector2 = fadeObj_1.GetComponent<RectTransform>().anchoredPosition;
        Vector2 Title_Vector2 = fadeObj_2.GetComponent<RectTransform>().anchoredPosition;
        Vector2 Flat_Vector2 = Text_SupporterFlat.GetComponent<RectTransform>().anchoredPosition;
        Vector2 Value_Vector2 = Panel_Supporter_Value.GetComponent<RectTransform>().anchoredPosition;
        Vector2 Current_Vector2 = Panel_Supporter_Current.GetComponent<RectTransform>().anchoredPosition;


        Sequence midSeg_1 = DOTween.Sequence();
        // SetAutoKill(false) keeps the finished sequence alive instead of letting DOTween destroy
        // it on completion.
        midSeg_1.SetAutoKill(false);
        midSeg_1.Join(fadeObj_1.GetComponent<CanvasGroup>().DOFade(1, ValueFadeTime));
        midSeg_1.Join(fadeObj_1.GetComponent<RectTransform>().DOAnchorPosY(Image_Vector2.y, ValueMoveTime).From(new Vector2(Image_Vector2.x, Image_Vector2.y - 100)));
        
        // Exactly one of the flat text or the value panel is animated, matching the one Init
        // activated for this sign of change.
        if(Supporter_AddValue == 0)
        {
            midSeg_1.Join(Text_SupporterFlat.GetComponent<CanvasGroup>().DOFade(1, ValueFadeTime));
            midSeg_1.Join(Text_SupporterFlat.GetComponent<RectTransform>().DOAnchorPosY(Flat_Vector2.y, ValueMoveTime).From(new Vector2(Flat_Vector2.x, Flat_Vector2.y - 100)));
        }
        else
        {
            midSeg_1.Join(Panel_Supporter_Value.GetComponent<CanvasGroup>().DOFade(1, ValueFadeTime));
            midSeg_1.Join(Panel_Supporter_Value.GetComponent<RectTransform>().DOAnchorPosY(Value_Vector2.y, ValueMoveTime).From(new Vector2(Value_Vector2.x, Value_Vector2.y - 100)));
        }
        
        
        midSeg_1.Join(fadeObj_2.GetComponent<CanvasGroup>().DOFade(1, CurrentFadeTime));
        midSeg_1.Join(fadeObj_2.GetComponent<RectTransform>().DOAnchorPosY(Title_Vector2.y, CurrentMoveTime).From(new Vector2(Title_Vector2.x, Title_Vector2.y - 100)));


        // The first total shown is the value before the change. It overwrites the final total Init
        // wrote, so AnimInit_AddValue can count from old to new; for example, supporterOnGame 1200
        // with Supporter_AddValue 200 shows 1000 here.
        long OriginalValue;

        // 如果是0
        if(Supporter_AddValue != 0)
        {
            OriginalValue = Candidate.supporterOnGame - Supporter_AddValue;
        }
        else
        {
            OriginalValue = Candidate.supporterOnGame;
        }

        TextProcessorHelper.NumberProcessor(OriginalValue, Panel_Supporter_Current, false);


        midSeg_1.Join(Panel_Supporter_Current.GetComponent<CanvasGroup>().DOFade(1, CurrentFadeTime));
        // Join returns the sequence itself, so this OnComplete belongs to the whole sequence and
        // fires once every joined tween has finished.
        midSeg_1.Join(Panel_Supporter_Current.GetComponent<RectTransform>().DOAnchorPosY(Current_Vector2.y, CurrentMoveTime).From(new Vector2(Current_Vector2.x, Current_Vector2.y - 100))).OnComplete
            (() =>
            {
                AnimInit_Funds();
            }
        );

    }

    /// <summary>
    /// Same reveal as the supporter row, using fundsOnGame and Funds_AddValue, and chains to
    /// AnimInit_Voterate.
    /// </summary>
    public void AnimInit_Funds()
    {
        // Icon图标
        GameObject fadeObj_1 = Panel_Funds.transform.Find("Image").gameObject;
        GameObject fadeObj_2 = Panel_Funds.transform.Find("Text_TitleText").gameObject;

        Vector2 Image_Vector2 = fadeObj_1.GetComponent<RectTransform>().anchoredPosition;
        Vector2 Title_Vector2 = fadeObj_2.GetComponent<RectTransform>().anchoredPosition;
        Vector2 Flat_Vector2 = Text_FundsFlat.GetComponent<RectTransform>().anchoredPosition;
        Vector2 Value_Vector2 = Panel_Funds_Value.GetComponent<RectTransform>().anchoredPosition;
        Vector2 Current_Vector2 = Panel_Funds_Current.GetComponent<RectTransform>().anchoredPosition;

        Sequence midSeg_1 = DOTween.Sequence();
        midSeg_1.SetAutoKill(false);
        midSeg_1.Join(fadeObj_1.GetComponent<CanvasGroup>().DOFade(1, ValueFadeTime));
        midSeg_1.Join(fadeObj_1.GetComponent<RectTransform>().DOAnchorPosY(Image_Vector2.y, ValueMoveTime).From(new Vector2(Image_Vector2.x, Image_Vector2.y - 100)));

        
        if (Funds_AddValue == 0)
        {
            midSeg_1.Join(Text_FundsFlat.GetComponent<CanvasGroup>().DOFade(1, ValueFadeTime));
            midSeg_1.Join(Text_FundsFlat.GetComponent<RectTransform>().DOAnchorPosY(Flat_Vector2.y, ValueMoveTime).From(new Vector2(Flat_Vector2.x, Flat_Vector2.y - 100)));
        }
        else
        {
            midSeg_1.Join(Panel_Funds_Value.GetComponent<CanvasGroup>().DOFade(1, ValueFadeTime));
            midSeg_1.Join(Panel_Funds_Value.GetComponent<RectTransform>().DOAnchorPosY(Value_Vector2.y, ValueMoveTime).From(new Vector2(Value_Vector2.x, Value_Vector2.y - 100)));
        }
        
        midSeg_1.Join(fadeObj_2.GetComponent<CanvasGroup>().DOFade(1, CurrentFadeTime));
        midSeg_1.Join(fadeObj_2.GetComponent<RectTransform>().DOAnchorPosY(Title_Vector2.y, CurrentMoveTime).From(new Vector2(Title_Vector2.x, Title_Vector2.y - 100)));

        
        long OriginalValue;

        // 如果是0
        if (Funds_AddValue != 0)
        {
            // A loss counts down: fundsOnGame 5000 with Funds_AddValue -300 starts the display at
            // 5300.
            OriginalValue = Candidate.fundsOnGame - Funds_AddValue;
        }
        else
        {
            OriginalValue = Candidate.fundsOnGame;
        }


        TextProcessorHelper.NumberProcessor(OriginalValue, Panel_Funds_Current, false);
        midSeg_1.Join(Panel_Funds_Current.GetComponent<CanvasGroup>().DOFade(1, CurrentFadeTime));
        midSeg_1.Join(Panel_Funds_Current.GetComponent<RectTransform>().DOAnchorPosY(Current_Vector2.y, CurrentMoveTime).From(new Vector2(Current_Vector2.x, Current_Vector2.y - 100))).OnComplete
            (() =>
            {
                AnimInit_Voterate();
            }
        );

    }

    /// <summary>
    /// Same reveal for the vote-rate row, but the values are float and formatted with
    /// PercentageProcessor; its completion starts AnimInit_AddValue.
    /// </summary>
    public void AnimInit_Voterate()
    {
        // Icon图标
        GameObject fadeObj_1 = Panel_Voterate.transform.Find("Image").gameObject;
        GameObject fadeObj_2 = Panel_Voterate.transform.Find("Text_TitleText").gameObject;

        Vector2 Image_Vector2 = fadeObj_1.GetComponent<RectTransform>().anchoredPosition;
        Vector2 Title_Vector2 = fadeObj_2.GetComponent<RectTransform>().anchoredPosition;
        Vector2 Flat_Vector2 = Text_VoterateFlat.GetComponent<RectTransform>().anchoredPosition;
        Vector2 Value_Vector2 = Panel_Voterate_Value.GetComponent<RectTransform>().anchoredPosition;
        Vector2 Current_Vector2 = Panel_Voterate_Current.GetComponent<RectTransform>().anchoredPosition;

        Sequence midSeg_1 = DOTween.Sequence();
        midSeg_1.SetAutoKill(false);
        midSeg_1.Join(fadeObj_1.GetComponent<CanvasGroup>().DOFade(1, ValueFadeTime));
        midSeg_1.Join(fadeObj_1.GetComponent<RectTransform>().DOAnchorPosY(Image_Vector2.y, ValueMoveTime).From(new Vector2(Image_Vector2.x, Image_Vector2.y - 100)));

        
        if (Voterate_AddValue == 0)
        {
            midSeg_1.Join(Text_VoterateFlat.GetComponent<CanvasGroup>().DOFade(1, ValueFadeTime));
            midSeg_1.Join(Text_VoterateFlat.GetComponent<RectTransform>().DOAnchorPosY(Flat_Vector2.y, ValueMoveTime).From(new Vector2(Flat_Vector2.x, Flat_Vector2.y - 100)));
        }
        else
        {
            midSeg_1.Join(Panel_Voterate_Value.GetComponent<CanvasGroup>().DOFade(1, ValueFadeTime));
            midSeg_1.Join(Panel_Voterate_Value.GetComponent<RectTransform>().DOAnchorPosY(Value_Vector2.y, ValueMoveTime).From(new Vector2(Value_Vector2.x, Value_Vector2.y - 100)));
        }

        midSeg_1.Join(fadeObj_2.GetComponent<CanvasGroup>().DOFade(1, CurrentFadeTime));
        midSeg_1.Join(fadeObj_2.GetComponent<RectTransform>().DOAnchorPosY(Title_Vector2.y, CurrentMoveTime).From(new Vector2(Title_Vector2.x, Title_Vector2.y - 100)));


        float OriginalValue;

        // 如果是0
        if (Voterate_AddValue != 0)
        {
            // Float arithmetic: voterateOnGame 45 with Voterate_AddValue 5 starts the display at
            // 40.
            OriginalValue = Candidate.voterateOnGame - Voterate_AddValue;
        }
        else
        {
            OriginalValue = Candidate.voterateOnGame;
        }


        TextProcessorHelper.PercentageProcessor(OriginalValue, Panel_Voterate_Current, false);
        midSeg_1.Join(Panel_Voterate_Current.GetComponent<CanvasGroup>().DOFade(1, CurrentFadeTime));
        midSeg_1.Join(Panel_Voterate_Current.GetComponent<RectTransform>().DOAnchorPosY(Current_Vector2.y, CurrentMoveTime).From(new Vector2(Current_Vector2.x, Current_Vector2.y - 100))).OnComplete
            (() =>
            {
                AnimInit_AddValue();
            }
        );
        


    }

    /// <summary>
    /// Plays the change of every nonzero row at once in one sequence, as an arrow pass plus a count
    /// from the old total to the new. A separate fade then starts the comment stage.
    /// </summary>
    public void AnimInit_AddValue()
    {
        // 先拿到原始数据

        Vector2 Image_Supporter_UpOrDown_Vector2 = Image_Supporter_UpOrDown.gameObject.GetComponent<RectTransform>().anchoredPosition;
        Vector2 Image_Funds_UpOrDown_Vector2 = Image_Funds_UpOrDown.gameObject.GetComponent<RectTransform>().anchoredPosition;
        Vector2 Image_Voterate_UpOrDown_Vector2 = Image_Voterate_UpOrDown.gameObject.GetComponent<RectTransform>().anchoredPosition;

        // Recomputes the same starting totals the row stages displayed, so each count begins
        // exactly where its text already stands.
        long Original_Supporter_long;
        long Original_Funds_long;
        float Original_Voterate_float;

        if(Supporter_AddValue != 0)
        {
            Original_Supporter_long = Candidate.supporterOnGame - Supporter_AddValue;
        }
        else
        {
            Original_Supporter_long = Candidate.supporterOnGame;
        }
        if (Funds_AddValue != 0)
        {
            Original_Funds_long = Candidate.fundsOnGame - Funds_AddValue;
        }
        else
        {
            Original_Funds_long = Candidate.fundsOnGame;
        }
        if (Voterate_AddValue != 0)
        {
            Original_Voterate_float = Candidate.voterateOnGame - Voterate_AddValue;
        }
        else
        {
            Original_Voterate_float = Candidate.voterateOnGame;
        }

        Sequence last = DOTween.Sequence();
        last.SetAutoKill(false);

        if (Supporter_AddValue != 0)
        {
            // A gain brings the arrow up from 100 below its rest point while fading in over 0.45
            // s, then fades it out while rising 100 above. A loss mirrors this, coming from above
            // and leaving below. With a rest y of 0, a gain moves -100 to 0 to 100.
            if(Supporter_AddValue > 0)
            {
                last.Join(Image_Supporter_UpOrDown.DOFade(1, UpOrDownFadeTime));
                last.Join(Image_Supporter_UpOrDown.gameObject.GetComponent<RectTransform>().DOAnchorPosY(Image_Supporter_UpOrDown_Vector2.y, UpOrDownMoveTime).From(new Vector2(Image_Supporter_UpOrDown_Vector2.x, Image_Supporter_UpOrDown_Vector2.y - 100)).OnComplete(() =>
                {
                    Image_Supporter_UpOrDown.DOFade(0, UpOrDownFadeTime);
                    Image_Supporter_UpOrDown.gameObject.GetComponent<RectTransform>().DOAnchorPosY(Image_Supporter_UpOrDown_Vector2.y + 100, UpOrDownMoveTime).From(new Vector2(Image_Supporter_UpOrDown_Vector2.x, Image_Supporter_UpOrDown_Vector2.y)).OnComplete(() =>
                    {
                        // After the exit, the arrow's transform tweens are rewound and its alpha
                        // is snapped to zero, so the arrow ends invisible.
                        Image_Supporter_UpOrDown.gameObject.transform.DORewind();
                        Image_Supporter_UpOrDown.DOFade(0, 0);
                    });
                }));
            }else if(Supporter_AddValue < 0)
            {
                last.Join(Image_Supporter_UpOrDown.DOFade(1, UpOrDownFadeTime));
                last.Join(Image_Supporter_UpOrDown.gameObject.GetComponent<RectTransform>().DOAnchorPosY(Image_Supporter_UpOrDown_Vector2.y, UpOrDownMoveTime).From(new Vector2(Image_Supporter_UpOrDown_Vector2.x, Image_Supporter_UpOrDown_Vector2.y + 100)).OnComplete(() =>
                {
                    Image_Supporter_UpOrDown.DOFade(0, UpOrDownFadeTime);
                    Image_Supporter_UpOrDown.gameObject.GetComponent<RectTransform>().DOAnchorPosY(Image_Supporter_UpOrDown_Vector2.y - 100, UpOrDownMoveTime).From(new Vector2(Image_Supporter_UpOrDown_Vector2.x, Image_Supporter_UpOrDown_Vector2.y)).OnComplete(() =>
                    {
                        Image_Supporter_UpOrDown.gameObject.transform.DORewind();
                        Image_Supporter_UpOrDown.DOFade(0, 0);
                    });
                }));
            }

            // DOTween.To drives a float from the old total to supporterOnGame over 0.9 s with
            // OutExpo, so most of the change shows early and the last digits settle slowly. Each
            // step is truncated to long before rendering.
            last.Join(DOTween.To(value =>
            {
                TextProcessorHelper.NumberProcessor((long)value, Panel_Supporter_Current, false);
            },Original_Supporter_long, Candidate.supporterOnGame, CountdownTime).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                // A single punch of 0.1 on X and Y over 0.35 s marks the end of the count; its
                // empty OnComplete does nothing.
                Panel_Supporter_Current.transform.DOPunchScale(new Vector3(0.1f, 0.1f), CountdownDoneScaleTime, 1, 1f).OnComplete(() =>
                {
                });
            })
            );
        }
        

        // Funds get the same arrow pass and count as supporters, driven by Funds_AddValue and
        // fundsOnGame.
        if(Funds_AddValue != 0)
        {
            if (Funds_AddValue > 0)
            {
                last.Join(Image_Funds_UpOrDown.DOFade(1, UpOrDownFadeTime));
                last.Join(Image_Funds_UpOrDown.gameObject.GetComponent<RectTransform>().DOAnchorPosY(Image_Funds_UpOrDown_Vector2.y, UpOrDownMoveTime).From(new Vector2(Image_Funds_UpOrDown_Vector2.x, Image_Funds_UpOrDown_Vector2.y - 100)).OnComplete(() =>
                {
                    Image_Funds_UpOrDown.DOFade(0, UpOrDownFadeTime);
                    Image_Funds_UpOrDown.gameObject.GetComponent<RectTransform>().DOAnchorPosY(Image_Funds_UpOrDown_Vector2.y + 100, UpOrDownMoveTime).From(new Vector2(Image_Funds_UpOrDown_Vector2.x, Image_Funds_UpOrDown_Vector2.y)).OnComplete(() =>
                    {
                        Image_Funds_UpOrDown.gameObject.transform.DORewind();
                        Image_Funds_UpOrDown.DOFade(0, 0);
                    });
                }));
            }
            else if (Funds_AddValue < 0)
            {
                last.Join(Image_Funds_UpOrDown.DOFade(1, UpOrDownFadeTime));
                last.Join(Image_Funds_UpOrDown.gameObject.GetComponent<RectTransform>().DOAnchorPosY(Image_Funds_UpOrDown_Vector2.y, UpOrDownMoveTime).From(new Vector2(Image_Funds_UpOrDown_Vector2.x, Image_Funds_UpOrDown_Vector2.y + 100)).OnComplete(() =>
                {
                    Image_Funds_UpOrDown.DOFade(0, UpOrDownFadeTime);
                    Image_Funds_UpOrDown.gameObject.GetComponent<RectTransform>().DOAnchorPosY(Image_Funds_UpOrDown_Vector2.y - 100, UpOrDownMoveTime).From(new Vector2(Image_Funds_UpOrDown_Vector2.x, Image_Funds_UpOrDown_Vector2.y)).OnComplete(() =>
                    {
                        Image_Funds_UpOrDown.gameObject.transform.DORewind();
                        Image_Funds_UpOrDown.DOFade(0, 0);
                    });
                }));
            }

            last.Join(DOTween.To(value =>
            {
                TextProcessorHelper.NumberProcessor((long)value, Panel_Funds_Current, false);
            }, Original_Funds_long, Candidate.fundsOnGame, CountdownTime).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                // The float count rounds totals above 2^24, so the exact one is drawn at the end.
                TextProcessorHelper.NumberProcessor(Candidate.fundsOnGame, Panel_Funds_Current, false);
                Panel_Funds_Current.transform.DOPunchScale(new Vector3(0.1f, 0.1f), CountdownDoneScaleTime, 1, 1f).OnComplete(() =>
                {
                });
            })
            );
        }


        // The vote-rate arrow and count follow the same pattern; the tweened float goes to
        // PercentageProcessor without truncation.
        if (Voterate_AddValue != 0)
        {
            if (Voterate_AddValue > 0)
            {
                last.Join(Image_Voterate_UpOrDown.DOFade(1, UpOrDownFadeTime));
                last.Join(Image_Voterate_UpOrDown.gameObject.GetComponent<RectTransform>().DOAnchorPosY(Image_Voterate_UpOrDown_Vector2.y, UpOrDownMoveTime).From(new Vector2(Image_Voterate_UpOrDown_Vector2.x, Image_Voterate_UpOrDown_Vector2.y - 100)).OnComplete(() =>
                {
                    Image_Voterate_UpOrDown.DOFade(0, UpOrDownFadeTime);
                    Image_Voterate_UpOrDown.gameObject.GetComponent<RectTransform>().DOAnchorPosY(Image_Voterate_UpOrDown_Vector2.y + 100, UpOrDownMoveTime).From(new Vector2(Image_Voterate_UpOrDown_Vector2.x, Image_Voterate_UpOrDown_Vector2.y)).OnComplete(() =>
                    {
                        Image_Voterate_UpOrDown.gameObject.transform.DORewind();
                        Image_Voterate_UpOrDown.DOFade(0, 0);
                    });
                }));
            }
            else if (Voterate_AddValue < 0)
            {
                last.Join(Image_Voterate_UpOrDown.DOFade(1, UpOrDownFadeTime));
                last.Join(Image_Voterate_UpOrDown.gameObject.GetComponent<RectTransform>().DOAnchorPosY(Image_Voterate_UpOrDown_Vector2.y, UpOrDownMoveTime).From(new Vector2(Image_Voterate_UpOrDown_Vector2.x, Image_Voterate_UpOrDown_Vector2.y + 100)).OnComplete(() =>
                {
                    Image_Voterate_UpOrDown.DOFade(0, UpOrDownFadeTime);
                    Image_Voterate_UpOrDown.gameObject.GetComponent<RectTransform>().DOAnchorPosY(Image_Voterate_UpOrDown_Vector2.y - 100, UpOrDownMoveTime).From(new Vector2(Image_Voterate_UpOrDown_Vector2.x, Image_Voterate_UpOrDown_Vector2.y)).OnComplete(() =>
                    {
                        Image_Voterate_UpOrDown.gameObject.transform.DORewind();
                        Image_Voterate_UpOrDown.DOFade(0, 0);
                    });
                }));
            }

            last.Join(DOTween.To(value =>
            {
                TextProcessorHelper.PercentageProcessor(value, Panel_Voterate_Current, false);
            }, Original_Voterate_float, Candidate.voterateOnGame, CountdownTime).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                Panel_Voterate_Current.transform.DOPunchScale(new Vector3(0.1f, 0.1f), CountdownDoneScaleTime, 1, 1f).OnComplete(() =>
                {
                });
            })
            );
        }



        // The comment stage is timed by this separate 0.45 s fade on the vote-rate arrow, not by
        // the sequence above. It therefore starts the next stage whether or not any row changed,
        // and before the 0.9 s counts finish.
        Image_Voterate_UpOrDown.DOFade(1, UpOrDownFadeTime).OnComplete
            (() =>
            {
                AnimInit_Comment();
            }
        );



    }

    /// <summary>
    /// Appends the dotted line, then the good comment, then the bad comment, each fading in while
    /// rising 100 units. AnimInit_End runs once, when the last present step finishes.
    /// </summary>
    public void AnimInit_Comment()
    {
        Sequence last = DOTween.Sequence();
        last.SetAutoKill(false);
        // Append plays steps one after another, so with both comments the sequence lasts 0.1 +
        // 0.15 + 0.15 = 0.4 s.
        last.Append(Image_DottedLine.DOFade(1, DottedLineFadeTime));

        if (Ans.goodfeedback != "")
        {
            GameObject fadeObj_1 = Panel_GoodComment.transform.Find("Image").gameObject;
            Vector2 Image_Vector2 = fadeObj_1.GetComponent<RectTransform>().anchoredPosition;

            GameObject fadeObj_2 = Panel_GoodComment.transform.Find("Text_GoodComment").gameObject;
            Vector2 Text_Vector2 = fadeObj_2.GetComponent<RectTransform>().anchoredPosition;

            // Append starts the comment image after the previous step, and the following Joins
            // make the image and text rise alongside it.
            last.Append(fadeObj_1.GetComponent<Image>().DOFade(1, CommentFadeTime));
            last.Join(fadeObj_1.GetComponent<RectTransform>().DOAnchorPosY(Image_Vector2.y, CommentMoveTime).From(new Vector2(Image_Vector2.x, Image_Vector2.y - 100)));

            last.Join(fadeObj_2.GetComponent<CanvasGroup>().DOFade(1, CommentFadeTime));
            // A sequence holds one OnComplete callback, so when a bad comment exists the block
            // below replaces this one. This callback survives, and ends the stage, only when there
            // is no bad comment.
            last.Join(fadeObj_2.GetComponent<RectTransform>().DOAnchorPosY(Text_Vector2.y, CommentMoveTime).From(new Vector2(Text_Vector2.x, Text_Vector2.y - 100))).OnComplete
                (() =>
                {
                    if(Ans.badfeedback == "")
                    {
                        // 如果没有负向评语 那就直接出现就行了
                        AnimInit_End();
                    }
                   
                }
            );
        }

        // With both feedback strings empty, neither block adds a step and AnimInit_End follows
        // the dotted line.
        if(Ans.badfeedback != "")
        {
            GameObject fadeObj_1 = Panel_BadComment.transform.Find("Image").gameObject;
            Vector2 Image_Vector2 = fadeObj_1.GetComponent<RectTransform>().anchoredPosition;

            GameObject fadeObj_2 = Panel_BadComment.transform.Find("Text_BadComment").gameObject;
            Vector2 Text_Vector2 = fadeObj_2.GetComponent<RectTransform>().anchoredPosition;


            last.Append(fadeObj_1.GetComponent<Image>().DOFade(1, CommentFadeTime));
            last.Join(fadeObj_1.GetComponent<RectTransform>().DOAnchorPosY(Image_Vector2.y, CommentMoveTime).From(new Vector2(Image_Vector2.x, Image_Vector2.y - 100)));

            last.Join(fadeObj_2.GetComponent<CanvasGroup>().DOFade(1, CommentFadeTime));
            // This is the final callback whenever a bad comment exists, whether or not a good one
            // came before it.
            last.Join(fadeObj_2.GetComponent<RectTransform>().DOAnchorPosY(Text_Vector2.y, CommentMoveTime).From(new Vector2(Text_Vector2.x, Text_Vector2.y - 100))).OnComplete
                (() =>
                {
                    if (Ans.badfeedback != "")
                    {
                        // 如果有负向评语
                        AnimInit_End();
                    }
                }
            );
        }
        else if (Ans.goodfeedback == "")
        {
            // This branch alone gives the no-comment case a completion callback; without it, no
            // button would ever appear.
            last.OnComplete(() =>
            {
                AnimInit_End();
            });
        }
        
    }

    /// <summary>
    /// Finishes the screen. With a status sprite, the image lands first and the close button
    /// follows; without one, a button appears at once, chosen by the days remaining.
    /// </summary>
    public void AnimInit_End()
    {
        if(Sprite_Status != null)
        {
            Sequence last = DOTween.Sequence();
            last.SetAutoKill(false);

            last.Append(Image_Status.DOFade(1, StatusImageFadeTime));
            // The status image shrinks from 1.5x to full size with InExpo, speeding up into place
            // over 0.45 s as it fades in. Its completion activates Btn_ResultDone and pops it in.
            last.Join(Image_Status.transform.DOScale(new Vector3(1, 1, 1), StatusImageScaleTime).From(new Vector3(1.5f, 1.5f, 1.5f)).SetEase(Ease.InExpo)).OnComplete(() =>
            {
                // 出现完毕，下面的关闭按钮也渐变出现
                Btn_ResultDone.SetActive(true);
                // The button is activated before its tweens run, then fades to opaque and scales
                // from zero to one with OutBounce over 0.35 s.
                Btn_ResultDone.GetComponent<Image>().DOFade(1, 0.35f);
                Btn_ResultDone.transform.DOScale(new Vector3(1, 1, 1), 0.35f).From(new Vector3(0, 0)).SetEase(Ease.OutBounce);

            });


        }
        else
        {
            // Zero or negative days remaining picks the voting-date button. This check runs only
            // without a status sprite, so with a sprite Btn_ResultDone appears whatever the days.
            if(Candidate.remainingNumberofDays <= 0)
            {
                // 没开局，开本轮结算
                Btn_ResultDone_Votingdate.SetActive(true);
                Btn_ResultDone_Votingdate.GetComponent<Image>().DOFade(1, 0.35f);
                Btn_ResultDone_Votingdate.transform.DOScale(new Vector3(1, 1, 1), 0.35f).From(new Vector3(0, 0)).SetEase(Ease.OutBounce);
            }
            else
            {
                // 直接出下面的
                Btn_ResultDone.SetActive(true);
                Btn_ResultDone.GetComponent<Image>().DOFade(1, 0.35f);
                Btn_ResultDone.transform.DOScale(new Vector3(1, 1, 1), 0.35f).From(new Vector3(0, 0)).SetEase(Ease.OutBounce);
            }
            
        }
       
    }


    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {

        // 初始小伙伴每日变化

        if(Supporter_AddValue == 0)
        {
            // Fills every element with its final content and visibility, then calls AnimInit,
            // which hides them again for the staged reveal. A zero change shows the flat text and
            // hides both the value panel and the arrow.
            Text_SupporterFlat.SetActive(true);
            Panel_Supporter_Value.SetActive(false);

            Image_Supporter_UpOrDown.gameObject.SetActive(false);
        }
        else
        {
            Text_SupporterFlat.SetActive(false);
            Panel_Supporter_Value.SetActive(true);

            Image_Supporter_UpOrDown.gameObject.SetActive(true);
            // The change panel is rendered with the third argument true, and the totals below with
            // false; a change of zero never reaches this call.
            TextProcessorHelper.NumberProcessor(Supporter_AddValue, Panel_Supporter_Value, true);

            if (Supporter_AddValue > 0)
            {
                // Every child of the value panel must carry a Text, or this loop throws. Red with
                // Sprite_Up marks a gain, for example +200.
                for (int i = 0; i < Panel_Supporter_Value.gameObject.transform.childCount; i++)
                {
                    Panel_Supporter_Value.gameObject.transform.GetChild(i).GetComponent<Text>().color = Color_Red;
                }                
                Image_Supporter_UpOrDown.sprite = Sprite_Up;

            }
            else
            {
                // This branch is reached only for negative changes, since zero was handled above;
                // it applies green and Sprite_Down.
                for (int i = 0; i < Panel_Supporter_Value.gameObject.transform.childCount; i++)
                {
                    Panel_Supporter_Value.gameObject.transform.GetChild(i).GetComponent<Text>().color = Color_Green;
                }
                Image_Supporter_UpOrDown.sprite = Sprite_Down;
            }
        }




        // 初始资金每日变化
        if (Funds_AddValue == 0)
        {
            // Funds use the same flat-or-value layout, colour loop and arrow sprite choice as
            // supporters.
            Text_FundsFlat.SetActive(true);
            Panel_Funds_Value.SetActive(false);

            Image_Funds_UpOrDown.gameObject.SetActive(false);
        }
        else
        {
            Text_FundsFlat.SetActive(false);
            Panel_Funds_Value.SetActive(true);


            Image_Funds_UpOrDown.gameObject.SetActive(true);
            TextProcessorHelper.NumberProcessor(Funds_AddValue, Panel_Funds_Value, true);


            if (Funds_AddValue > 0)
            {
                for (int i = 0; i < Panel_Funds_Value.gameObject.transform.childCount; i++)
                {
                    Panel_Funds_Value.gameObject.transform.GetChild(i).GetComponent<Text>().color = Color_Red;
                }
                Image_Funds_UpOrDown.sprite = Sprite_Up;

            }
            else
            {

                for (int i = 0; i < Panel_Funds_Value.gameObject.transform.childCount; i++)
                {
                    Panel_Funds_Value.gameObject.transform.GetChild(i).GetComponent<Text>().color = Color_Green;
                }
                Image_Funds_UpOrDown.sprite = Sprite_Down;
            }

        }


        // 初始选民每日变化
        if (Voterate_AddValue == 0)
        {
            // The vote rate follows the same pattern, but formats its change with
            // PercentageProcessor.
            Text_VoterateFlat.SetActive(true);
            Panel_Voterate_Value.SetActive(false);

            Image_Voterate_UpOrDown.gameObject.SetActive(false);
        }
        else
        {
            Text_VoterateFlat.SetActive(false);
            Panel_Voterate_Value.SetActive(true);


            Image_Voterate_UpOrDown.gameObject.SetActive(true);
            TextProcessorHelper.PercentageProcessor(Voterate_AddValue, Panel_Voterate_Value, true);


            if (Voterate_AddValue > 0)
            {
                for (int i = 0; i < Panel_Voterate_Value.gameObject.transform.childCount; i++)
                {
                    Panel_Voterate_Value.gameObject.transform.GetChild(i).GetComponent<Text>().color = Color_Red;
                }
                Image_Voterate_UpOrDown.sprite = Sprite_Up;
            }
            else
            {

                for (int i = 0; i < Panel_Voterate_Value.gameObject.transform.childCount; i++)
                {
                    Panel_Voterate_Value.gameObject.transform.GetChild(i).GetComponent<Text>().color = Color_Green;
                }
                Image_Voterate_UpOrDown.sprite = Sprite_Down;
            }

        }



        // 初始小伙伴现有数量
        TextProcessorHelper.NumberProcessor(Candidate.supporterOnGame, Panel_Supporter_Current, false);

        // 初始资金现有数量
        TextProcessorHelper.NumberProcessor(Candidate.fundsOnGame, Panel_Funds_Current, false);

        // 初始选民现有数量
        TextProcessorHelper.PercentageProcessor(Candidate.voterateOnGame, Panel_Voterate_Current, false);



        // 初始评价正面文字
        if(Ans.goodfeedback != "")
        {
            // Comment panels are active only for non-empty text; AnimInit and AnimInit_Comment use
            // the same checks to reset and animate them. The totals written just above are the
            // final values, which the row stages replace with pre-change totals before counting.
            Panel_GoodComment.SetActive(true);
            // Find must locate Text_GoodComment with a Text component; the text is filled in
            // before AnimInit hides it.
            Panel_GoodComment.gameObject.transform.Find("Text_GoodComment").GetComponent<Text>().text = Ans.goodfeedback;
        }
        else
        {
            Panel_GoodComment.SetActive(false);
        }

        // 初始评价副面文字
        if (Ans.badfeedback != "")
        {
            Panel_BadComment.SetActive(true);
            Panel_BadComment.gameObject.transform.Find("Text_BadComment").GetComponent<Text>().text = Ans.badfeedback;
        }
        else
        {
            Panel_BadComment.SetActive(false);
        }


        // 初始状态图片
        if (Sprite_Status != null)
        {
            // The sprite is assigned here, and the image stays active only when a status exists,
            // matching the checks in AnimInit and AnimInit_End.
            Image_Status.gameObject.SetActive(true);
            Image_Status.sprite = Sprite_Status;
        }
        else
        {
            Image_Status.gameObject.SetActive(false);
        }

        // Runs last so every panel already holds its text, sprite and colour before being faded
        // out and staged back in.
        AnimInit();
    }

  

}
