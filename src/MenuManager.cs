/*
 * Builds the main menu. Start fills the three candidate cards and icons from the CandidateManager,
 * then AnimInit plays an intro sequence; when that sequence completes it calls EnableRate, which
 * may show the rate panel. The selected candidate read in Start is shared by the click handlers.
 * PlayClick uses that candidate's progress to load the Game scene, restart, or show the continue
 * panel. Newbie unlocks, rating flags and candidate progress are stored through PlayerPrefsHelper,
 * and scenes are loaded by name, so those strings must match scenes in the build.
 */
using DG.Tweening;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    [Header("Resource")]
    public Sprite[] Menubackgrounds;
    public Sprite[] Menucandidatetsicon;

    [Header("Manager")]
    public CandidateManager CandidateManager;

    [Header("Object")]
    public GameObject GO_UnselectedCandidate_Left;
    public GameObject GO_UnselectedCandidate_Right;
    public GameObject GO_SelectedCandidate;
    public Image Image_CandidatetsIcon;
    public Image Image_CandidatetsIcon_Rate;
    public GameObject Panel_Continue;
    public GameObject Image_Title;
    public GameObject CandidateMainCard;
    public GameObject CandidateRightCard;
    public GameObject CandidateLeftCard;
    public GameObject Btn_Play;
    public GameObject Btn_Upgrade;
    public GameObject Panel_Rate;
    public Text Text_Version;

    /// <summary>
    /// Read once in Start. PlayClick and RestartClick act on this same object, so Start must run
    /// before any button handler.
    /// </summary>
    private Candidate SelectedCandidate;

    private void Start()
    {
        //!!! Init
        SelectedCandidate = CandidateManager.GetSelectedCandidate();
        // Asks for two other candidates. Indices 0 and 1 are read below, so the returned array
        // needs at least two entries.
        Candidate[] unselectedCandidate = CandidateManager.GetUnselectedCandidateArray(2);

        // Menubackgrounds and Menucandidatetsicon are indexed by candidate id, so every id used
        // here must be below the array length. Each card's level label is reached by the child
        // path Panel_Level/Text_Level.
        GO_SelectedCandidate.GetComponent<Image>().sprite = Menubackgrounds[SelectedCandidate.id];
        GO_SelectedCandidate.gameObject.transform.Find("Panel_Level").Find("Text_Level").GetComponent<Text>().text = SelectedCandidate.level.ToString();

        GO_UnselectedCandidate_Left.GetComponent<Image>().sprite = Menubackgrounds[unselectedCandidate[0].id];
        GO_UnselectedCandidate_Left.gameObject.transform.Find("Panel_Level").Find("Text_Level").GetComponent<Text>().text = unselectedCandidate[0].level.ToString();

        GO_UnselectedCandidate_Right.GetComponent<Image>().sprite = Menubackgrounds[unselectedCandidate[1].id];
        GO_UnselectedCandidate_Right.gameObject.transform.Find("Panel_Level").Find("Text_Level").GetComponent<Text>().text = unselectedCandidate[1].level.ToString();

        Image_CandidatetsIcon.sprite = Menucandidatetsicon[SelectedCandidate.id];
        Image_CandidatetsIcon_Rate.sprite = Menucandidatetsicon[SelectedCandidate.id];

        AnimInit();

        Text_Version.text = Application.version;

        // Runs once. After the unlocks the newbie flag is saved true, so later menu loads skip
        // this block even though the purchase flag stays true.
        if (PlayerPrefsHelper.LoadIsBuyIsPurchasedNewbie() && !PlayerPrefsHelper.LoadIsSetNewbie())
        {
            CandidateManager.UnlockCandidate(0);
            CandidateManager.UnlockCandidate(6);
            PlayerPrefsHelper.SaveIsSetNewbie(true);
        }
    }

    /// <summary>
    /// Zero-duration fades hide the buttons and title at once, so they stay invisible until their
    /// fade-in steps. The resting position and angle of each card are read before any tween is
    /// built.
    /// </summary>
    private void AnimInit()
    {
        //!!! Preset
        Btn_Play.GetComponent<Image>().DOFade(0, 0);
        Btn_Upgrade.GetComponent<Image>().DOFade(0, 0);
        Image_Title.GetComponent<Image>().DOFade(0, 0);

        //!!! Init
        Vector2 mainOriginalpoisiton = CandidateMainCard.gameObject.GetComponent<RectTransform>().anchoredPosition;
        Vector3 mainOriginalpoisitonEuler = CandidateMainCard.gameObject.GetComponent<RectTransform>().eulerAngles;

        Vector2 leftOriginalpoisiton = CandidateLeftCard.gameObject.GetComponent<RectTransform>().anchoredPosition;
        Vector3 leftOriginalpoisitonEuler = CandidateLeftCard.gameObject.GetComponent<RectTransform>().eulerAngles;


        Vector2 rightOriginalpoisiton = CandidateRightCard.gameObject.GetComponent<RectTransform>().anchoredPosition;
        Vector3 rightOriginalpoisitonEuler = CandidateRightCard.gameObject.GetComponent<RectTransform>().eulerAngles;

        //!!! Sequence
        Tweener t1 = CandidateMainCard.GetComponent<RectTransform>().DOAnchorPos(mainOriginalpoisiton, 0.75f).From(new Vector2(mainOriginalpoisiton.x - 1000.0f, mainOriginalpoisiton.y - 2500.0f));
        Tweener t2 = CandidateMainCard.gameObject.transform.DORotate(new Vector3(mainOriginalpoisitonEuler.x, mainOriginalpoisitonEuler.y, mainOriginalpoisitonEuler.z), 0.75f).From(new Vector3(mainOriginalpoisitonEuler.x, mainOriginalpoisitonEuler.y, mainOriginalpoisitonEuler.z - 180));

        Tween t3 = CandidateLeftCard.GetComponent<RectTransform>().DOAnchorPos(leftOriginalpoisiton, 0.25f).From(new Vector2(leftOriginalpoisiton.x - 500.0f, leftOriginalpoisiton.y - 2500.0f));
        Tween t4 = CandidateLeftCard.gameObject.transform.DORotate(new Vector3(leftOriginalpoisitonEuler.x, leftOriginalpoisitonEuler.y, leftOriginalpoisitonEuler.z), 0.25f).From(new Vector3(leftOriginalpoisitonEuler.x, leftOriginalpoisitonEuler.y, leftOriginalpoisitonEuler.z - 180));

        Tween t5 = CandidateRightCard.GetComponent<RectTransform>().DOAnchorPos(rightOriginalpoisiton, 0.45f).From(new Vector2(rightOriginalpoisiton.x - 1500.0f, rightOriginalpoisiton.y - 2500.0f));
        Tween t6 = CandidateRightCard.gameObject.transform.DORotate(new Vector3(rightOriginalpoisitonEuler.x, rightOriginalpoisitonEuler.y, rightOriginalpoisitonEuler.z), 0.45f).From(new Vector3(rightOriginalpoisitonEuler.x, rightOriginalpoisitonEuler.y, rightOriginalpoisitonEuler.z - 180));


        // The buttons and title fade to full alpha while growing from zero scale. OutBounce
        // bounces at the end of the growth and OutBack overshoots slightly before settling.
        Tween t7 = Btn_Play.GetComponent<Image>().DOFade(1, 0.25f);
        Tween t8 = Btn_Play.transform.DOScale(new Vector3(1, 1, 1), 0.25f).From(new Vector3(0, 0)).SetEase(Ease.OutBounce);
        Tween t9 = Btn_Upgrade.GetComponent<Image>().DOFade(1, 0.25f);
        Tween t10 = Btn_Upgrade.transform.DOScale(new Vector3(1, 1, 1), 0.25f).From(new Vector3(0, 0)).SetEase(Ease.OutBounce);
        Tween t11 = Image_Title.GetComponent<Image>().DOFade(1, 0.25f);
        Tween t12 = Image_Title.transform.DOScale(new Vector3(1, 1, 1), 0.75f).From(new Vector3(0, 0)).SetEase(Ease.OutBack);

        // Join runs a tween alongside the last Append. The timeline has three steps. First the
        // cards, title fade and title scale play together for 0.75 s, the longest of them. Then
        // Play animates for 0.25 s, then Upgrade for 0.25 s, ending at 1.25 s. Autokill is off, so
        // the finished sequence stays alive.
        Sequence TopCardSequecne = DOTween.Sequence();
        TopCardSequecne.SetAutoKill(false);
        TopCardSequecne.Append(t5);
        TopCardSequecne.Join(t6);
        TopCardSequecne.Join(t11);
        TopCardSequecne.Join(t12);
        TopCardSequecne.Join(t1);
        TopCardSequecne.Join(t2);
        TopCardSequecne.Join(t3);
        TopCardSequecne.Join(t4);
        TopCardSequecne.Append(t7);
        TopCardSequecne.Join(t8);
        TopCardSequecne.Append(t9);
        TopCardSequecne.Join(t10);

        // The title pulses between scale 1 and 0.95, taking 2.5 s each way and looping forever.
        // The 1.5 s delay lets it start after the 1.25 s intro has already grown the title to full
        // size.
        Sequence LoopSequence = DOTween.Sequence();
        LoopSequence.SetAutoKill(false);
        LoopSequence.Append(Image_Title.transform.DOScale(new Vector3(0.95f, 0.95f), 2.5f).From(new Vector3(1, 1), true).SetEase(Ease.Linear));
        LoopSequence.Append(Image_Title.transform.DOScale(new Vector3(1, 1), 2.5f).From(new Vector3(0.95f, 0.95f), true).SetEase(Ease.Linear));
        LoopSequence.SetLoops(-1);
        LoopSequence.SetDelay(1.5f);

        // The rate prompt is only checked once the whole intro sequence has played.
        TopCardSequecne.OnComplete(delegate { EnableRate(); });
    }

    public void UpgradeClick()
    {
        SceneManager.LoadScene("Upgrade");
    }

    /// <summary>
    /// A candidate whose run has not started goes straight to Game. A started run either restarts
    /// or offers the continue panel.
    /// </summary>
    public void PlayClick()
    {
        if (SelectedCandidate.isGameStart)
        {
            // A started run with zero days left, or whose candidate is out or bankrupt, cannot be
            // continued, so it is restarted instead.
            if (SelectedCandidate.remainingNumberofDays == 0 || SelectedCandidate.IsOut || SelectedCandidate.IsBankrupt)
            {
                RestartClick();
            }
            else
            {
                PanelContinueEnable();
            }
        }
        else
        {
            SceneManager.LoadScene("Game");
        }
    }

    /// <summary>
    /// Slides the Continue child up from 100 units below its layout position over 0.5 s while its
    /// CanvasGroup fades from 0 to 1 over 0.35 s. The position is read before the From tween moves
    /// it.
    /// </summary>
    private void PanelContinueEnable()
    {
        Panel_Continue.SetActive(true);
        GameObject goPanelContinueTarget = Panel_Continue.transform.Find("Continue").gameObject;

        Vector2 posMain = goPanelContinueTarget.GetComponent<RectTransform>().anchoredPosition;

        goPanelContinueTarget.GetComponent<CanvasGroup>().alpha = 0;
        goPanelContinueTarget.GetComponent<CanvasGroup>().DOFade(1, 0.35f);
        goPanelContinueTarget.GetComponent<RectTransform>().DOAnchorPosY(posMain.y, 0.5f).From(new Vector2(posMain.x, posMain.y - 100));
    }

    public void ContinueClick()
    {
        SceneManager.LoadScene("Game");
    }

    public void RestartClick()
    {
        // Clears the started flag and saves the candidate under its own id before loading, so the
        // stored copy is no longer marked as started when Game loads.
        SelectedCandidate.isGameStart = false;
        PlayerPrefsHelper.SaveCandidate(SelectedCandidate.id, SelectedCandidate);
        SceneManager.LoadScene("Game");
    }

    public void EnableRate()
    {
        // Once SubmitRate has saved the rated flag, the panel is never shown again.
        if (PlayerPrefsHelper.LoadRate())
            return;

        // The enable flag is cleared right after showing the panel, so the panel appears at most
        // once for each time that flag is true. It uses the same slide-and-fade entrance as the
        // continue panel.
        if (PlayerPrefsHelper.LoadIsRateEnable())
        {
            Panel_Rate.SetActive(true);
            GameObject goTarget = Panel_Rate.transform.Find("Rate").gameObject;

            Vector2 posMain = goTarget.GetComponent<RectTransform>().anchoredPosition;

            goTarget.GetComponent<CanvasGroup>().alpha = 0;
            goTarget.GetComponent<CanvasGroup>().DOFade(1, 0.35f);
            goTarget.GetComponent<RectTransform>().DOAnchorPosY(posMain.y, 0.5f).From(new Vector2(posMain.x, posMain.y - 100));

            PlayerPrefsHelper.SaveIsRateEnable(false);
        }
    }

    public void SubmitRate()
    {
        // Logs the event, opens the store page for this app's identifier, and saves the rated flag
        // so that EnableRate returns early from now on.
        GameAnalytics.NewDesignEvent("Rate:Open");
        Application.OpenURL("market://details?id=" + Application.identifier);
        PlayerPrefsHelper.SaveRate(true);
        Panel_Rate.SetActive(false);
    }

    /// <summary>
    /// Closing without rating saves nothing. If IsRateEnable becomes true again, the panel shows
    /// again.
    /// </summary>
    public void DisableRate()
    {
        Panel_Rate.SetActive(false);
        GameAnalytics.NewDesignEvent("Rate:Close");
    }

}
