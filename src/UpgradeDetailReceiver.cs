/*
 * Fills one candidate's detail and upgrade screen and plays its tweens. Init reads Candidate,
 * CandidatetDefaultValue and CandidatetImage, which must be assigned first, along with the saved
 * selected ID. It writes the texts and switches between the next-upgrade layout and the max-level
 * layout. AnimTicketNotenough shakes the upgrade button and the ticket total. AnimSelected fades
 * in and shrinks the select icon. AnimUpgrade counts the stats and tickets from their pre-upgrade
 * values to the current ones, so Candidate and the saved ticket count must already hold the
 * upgraded figures.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UpgradeDetailReceiver : MonoBehaviour
{
    //需要從MenuSceneManager來的
    [Header("Resource")]
    [HideInInspector]
    public Candidate Candidate;
    [HideInInspector]
    public CandidatetDefaultValue CandidatetDefaultValue;
    /// <summary>
    /// Copied into ImageCharacter by Init.
    /// </summary>
    [HideInInspector]
    public Sprite CandidatetImage;

    //要塞進去的各種ob
    [Header("Object")]

    //背景
    public Image BackgroundColor;
    //選擇顯示
    public GameObject SelectIcon;
    /// <summary>
    /// After Init, exactly one of SelectBtn and SelectedBtn is active, depending on whether this
    /// candidate is the saved selection.
    /// </summary>
    public GameObject SelectBtn;
    public GameObject SelectedBtn;

    //總覽
    public Text TextName;
    public Text TextLevel;
    public Text TextWin;
    public Text TextLose;
    public GameObject Panel_Supporter;
    public GameObject Panel_Funds;
    public GameObject Panel_Voterate;
    public Image ImageCharacter;

    //升級部分
    public GameObject Image_BackgroundNormal;
    /// <summary>
    /// Init activates exactly one of Image_BackgroundNormal and Image_BackgroundMaxLevel, chosen by
    /// the level cap check.
    /// </summary>
    public GameObject Image_BackgroundMaxLevel;
    public GameObject Panel_Supporter_NextUpgrade;
    public GameObject Panel_Funds_NextUpgrade;
    public GameObject Panel_Voterate_NextUpgrade;
    /// <summary>
    /// The Up and Down price texts always receive the same value, price_NextUpgrade.
    /// </summary>
    public Text Text_UpgradePrice_Up;
    public Text Text_UpgradePrice_Down;
    public Text Text_Upgrade_Level_Up;
    public Text Text_Upgrade_Level_Down;
    public Text Text_Upgrade_Level;
    public GameObject Text_WhenMaxLevel;
    public GameObject Panel_NextUpgradeLevel;
    public GameObject UpgradeButton;
    /// <summary>
    /// Init never writes this text; only AnimUpgrade's ticket counter updates it.
    /// </summary>
    public Text Text_TicketCount;
    public GameObject TotalTicket;

    /// <summary>
    /// Throws NullReferenceException if Candidate or CandidatetDefaultValue was not assigned
    /// beforehand. The next-upgrade values are written even at max level and are then only hidden.
    /// </summary>
    public void Init()
    {
        //修改背景色
        BackgroundColor.color = CandidatetDefaultValue.color;

        //判斷是否有被selected
        int SelectedID = PlayerPrefsHelper.LoadSelectedCandidateID();
        // Only the candidate whose id matches the saved selection gets the select icon and the
        // selected button.
        if (Candidate.id == SelectedID)
        {
            SelectIcon.SetActive(true);
            SelectBtn.SetActive(false);
            SelectedBtn.SetActive(true);
        }
        else
        {
            SelectIcon.SetActive(false);
            SelectBtn.SetActive(true);
            SelectedBtn.SetActive(false);
        }

        TextName.text = CandidatetDefaultValue._name;
        TextLevel.text = Candidate.level.ToString();
        TextWin.text = Candidate.win.ToString();
        TextLose.text = Candidate.lose.ToString();

        TextProcessorHelper.NumberProcessor(Candidate.supporter, Panel_Supporter,false);
        TextProcessorHelper.NumberProcessor(Candidate.funds, Panel_Funds, false);
        TextProcessorHelper.PercentageProcessor(Candidate.voterate, Panel_Voterate, false);

        ImageCharacter.sprite = CandidatetImage;

        TextProcessorHelper.NumberProcessor(Candidate.supporter_NextUpgrade, Panel_Supporter_NextUpgrade, false);
        TextProcessorHelper.NumberProcessor(Candidate.funds_NextUpgrade, Panel_Funds_NextUpgrade, false);
        TextProcessorHelper.PercentageProcessor(Candidate.voterate_NextUpgrade, Panel_Voterate_NextUpgrade, false);

        Text_UpgradePrice_Up.text = Candidate.price_NextUpgrade.ToString();
        Text_UpgradePrice_Down.text = Candidate.price_NextUpgrade.ToString();

        // Shows the level the upgrade would reach; for example, level 4 shows 5.
        Text_Upgrade_Level_Up.text = (Candidate.level + 1).ToString();
        Text_Upgrade_Level_Down.text = (Candidate.level + 1).ToString();
        Text_Upgrade_Level.text = (Candidate.level + 1).ToString();

        //判斷如果等級=20，完全不顯示，只顯示max
        if (Candidate.level >= CandidateManager.Max_Levels)
        {
            // Because the test is >=, a level above Max_Levels also gets the max layout, which
            // hides the upgrade button.
            Panel_Supporter_NextUpgrade.SetActive(false);
            Panel_Funds_NextUpgrade.SetActive(false);
            Panel_Voterate_NextUpgrade.SetActive(false);
            Image_BackgroundNormal.SetActive(false);
            Image_BackgroundMaxLevel.SetActive(true);
            Text_WhenMaxLevel.SetActive(true);
            Panel_NextUpgradeLevel.SetActive(false);
            UpgradeButton.SetActive(false);
        }
        else
        {
            Panel_Supporter_NextUpgrade.SetActive(true);
            Panel_Funds_NextUpgrade.SetActive(true);
            Panel_Voterate_NextUpgrade.SetActive(true);
            Image_BackgroundNormal.SetActive(true);
            Image_BackgroundMaxLevel.SetActive(false);
            Text_WhenMaxLevel.SetActive(false);
            Panel_NextUpgradeLevel.SetActive(true);
            UpgradeButton.SetActive(true);
        }
    }

    /// <summary>
    /// The button and the ticket total shake at the same time, because both sequences start on
    /// creation and neither waits for the other.
    /// </summary>
    public void AnimTicketNotenough()
    {
        //用DOTWEEN來做晃動
        Tweener tweener1 = UpgradeButton.GetComponent<RectTransform>().DOAnchorPosX(-50f, 0.05f).SetEase(Ease.Linear);
        // The button moves through x = -50, 0, 50, 0, which assumes it rests at anchored x 0.
        Tweener tweener2 = UpgradeButton.GetComponent<RectTransform>().DOAnchorPosX(0f, 0.05f).SetEase(Ease.Linear);
        Tweener tweener3 = UpgradeButton.GetComponent<RectTransform>().DOAnchorPosX(50f, 0.05f).SetEase(Ease.Linear);
        Tweener tweener4 = UpgradeButton.GetComponent<RectTransform>().DOAnchorPosX(0f, 0.05f).SetEase(Ease.Linear);
        var tweenerSeq = DOTween.Sequence();
        // With autokill off, the sequence stays alive after it finishes, until something such as
        // DOTween.KillAll in AnimUpgrade removes it.
        tweenerSeq.SetAutoKill(false);
        tweenerSeq.Append(tweener1);
        tweenerSeq.Append(tweener2);
        tweenerSeq.Append(tweener3);
        tweenerSeq.Append(tweener4);
        // Three loops of four 0.05 s steps make 12 steps, so the shake lasts 0.6 s.
        tweenerSeq.SetLoops(3);

        // The ticket total swings 10 units either side of -35 and ends there: -45, -35, -25, -35.
        Tweener tweener5 = TotalTicket.GetComponent<RectTransform>().DOAnchorPosX(-45f, 0.05f).SetEase(Ease.Linear);
        Tweener tweener6 = TotalTicket.GetComponent<RectTransform>().DOAnchorPosX(-35f, 0.05f).SetEase(Ease.Linear);
        Tweener tweener7 = TotalTicket.GetComponent<RectTransform>().DOAnchorPosX(-25f, 0.05f).SetEase(Ease.Linear);
        Tweener tweener8 = TotalTicket.GetComponent<RectTransform>().DOAnchorPosX(-35f, 0.05f).SetEase(Ease.Linear);
        var tweenerSeq2 = DOTween.Sequence();
        tweenerSeq2.SetAutoKill(false);
        tweenerSeq2.Append(tweener5);
        tweenerSeq2.Append(tweener6);
        tweenerSeq2.Append(tweener7);
        tweenerSeq2.Append(tweener8);
        tweenerSeq2.SetLoops(3);
    }

    /// <summary>
    /// Over 0.5 s the icon fades from alpha 0 to 1 while it shrinks from 1.5 to 1.
    /// </summary>
    public void AnimSelected()
    {
        const float duration = 0.5f;
        // From(0) sets alpha 0 at once, so the icon starts invisible even if it was already shown.
        Tweener t1 = SelectIcon.GetComponent<Image>().DOFade(1.0f, duration).From(0);
        // InExpo leaves most of the shrinking to the end of the 0.5 s.
        Tweener t2 = SelectIcon.gameObject.transform.DOScale(Vector3.one, duration).From(new Vector3(1.5f, 1.5f)).SetEase(Ease.InExpo);
        var seq = DOTween.Sequence();
        seq.SetAutoKill(false);
        seq.Append(t1);
        // Join runs the scale alongside the fade instead of after it.
        seq.Join(t2);
    }

    /// <summary>
    /// The arguments are the amounts just applied, so the method can work out the starting values.
    /// For example, 1200 supporters with mSupporter_AddValue 200 counts from 1000 to 1200.
    /// </summary>
    public void AnimUpgrade(long mSupporter_AddValue, long mFunds_AddValue, float mVoterate_AddValue, int mPrice_LessValue)
    {
        // Completes and stops every active DOTween tween, not only this screen's, before the
        // counters start, so an unfinished intro still shows its buttons and punches end at rest.
        DOTween.KillAll(true);
        // Candidate must already hold the post-upgrade values; subtracting each delta gives the
        // start of its counter.
        var _Supporter = Candidate.supporter;
        var _Supporter_Before = _Supporter - mSupporter_AddValue;

        var _Funds = Candidate.funds;
        var _Funds_Before = _Funds - mFunds_AddValue;

        var _Voterate = Candidate.voterate;
        var _Voterate_Before = _Voterate - mVoterate_AddValue;

        // The saved ticket count is read after the price was deducted, so the price is added back.
        // For example, 50 left and a price of 30 counts down from 80 to 50.
        float _Ticket = PlayerPrefsHelper.LoadTicket();
        float _Ticket_Before = _Ticket + mPrice_LessValue;

        //動畫
        var seq = DOTween.Sequence();
        seq.SetAutoKill(false);
        // All four counters are Joined, so they start together at time 0 and each runs 0.85 s with
        // OutExpo.
        seq.Join(DOTween.To(value =>
        {
            // The float value is truncated to long before it is formatted.
            TextProcessorHelper.NumberProcessor((long)value, Panel_Supporter, false);
        }, _Supporter_Before, _Supporter, 0.85f).SetEase(Ease.OutExpo)
        .OnComplete(() =>
        {
            // When a counter finishes, its panel pulses by 0.1 scale over 0.5 s, with vibrato 1
            // and elasticity 1.
            Panel_Supporter.transform.DOPunchScale(new Vector3(0.1f, 0.1f), 0.5f, 1, 1);
        })
        );
        seq.Join(DOTween.To(value =>
        {
            TextProcessorHelper.NumberProcessor((long)value, Panel_Funds, false);
        }, _Funds_Before, _Funds, 0.85f).SetEase(Ease.OutExpo)
        .OnComplete(() =>
        {
            // The float count rounds totals above 2^24, so the exact one is drawn at the end.
            TextProcessorHelper.NumberProcessor(_Funds, Panel_Funds, false);
            Panel_Funds.transform.DOPunchScale(new Vector3(0.1f, 0.1f), 0.5f, 1, 1);
        })
        );

        seq.Join(DOTween.To(value =>
        {
            // Vote rate stays a float, so it is animated without a cast.
            TextProcessorHelper.PercentageProcessor(value, Panel_Voterate, false);
        }, _Voterate_Before, _Voterate, 0.85f).SetEase(Ease.OutExpo)
        .OnComplete(() =>
        {
            Panel_Voterate.transform.DOPunchScale(new Vector3(0.1f, 0.1f), 0.5f, 1, 1);
        })
        );

        seq.Join(DOTween.To(value =>
        {
            // The cast truncates; for example, 79.6 shows 79. The last update reaches the exact
            // target.
            Text_TicketCount.text = ((int)value).ToString();
        }, _Ticket_Before, _Ticket, 0.85f).SetEase(Ease.OutExpo)
        .OnComplete(() =>
        {
            // Pulses the ticket text once it reaches the new count.
            Text_TicketCount.gameObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f), 0.5f, 1, 1);
        })
        );
    }



}
