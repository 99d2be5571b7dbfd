/*
 * Runs a reward wheel whose outcome is settled in advance. Init shows the panel, fills the payout
 * labels from BaseTicket and picks a seed that fixes an angle band, a multiplier and an icon.
 * ShowRewardedADs shows a rewarded video, and only a finished view reaches Spin. Spin spends one
 * saved remaining count, sets the final angle inside the band and starts SpinAnim. SpinAnim turns
 * the wheel three full turns, shows the won-tickets panel, hides itself and calls
 * ResultManager.LuckyWheelDone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;

public class LuckyWheelManager : MonoBehaviour
{
    [Header("Manager")]
    public ResultManager ResultManager;

    //-----------------Resource-----------------
    [Header("Resource")]
    public Sprite[] CandidatetsIcon;
    public Sprite[] TicketIcon;
    [HideInInspector]public int GotTicket, BaseTicket;

    //------------------Object---------------------
    [Header("Object")]
    public GameObject Image_Body;
    public GameObject Image_RotationBody, Image_Pointer;
    public Image Image_CandidateIcon;
    public Text Text_Small_0, Text_Middle_0, Text_Big_0, Text_Small_1, Text_Big_1, Text_Big_2, Text_Middle_1, Text_Huge, Text_Remainingtimes;
    public GameObject Panel_GotTicket;
    public Text Text_GotTicket;
    public Image Image_GotTicket;
    public GameObject Button_StartADs, Button_Back;
    
    /// <summary>
    /// Payout multipliers; with BaseTicket 100 the labels read 20, 50, 100 and 500.
    /// </summary>
    private float Magnification_Big = 1, Magnification_Small = 0.2f, Magnification_Middle = 0.5f, Magnification_Huge = 5;
    /// <summary>
    /// Seed pool: 4 appears five times and 6 four times, every other seed once, so with these
    /// contents small (seeds 1 and 4) has 6 chances in 15, middle (2 and 6) 5, big (3, 5, 7) 3 and
    /// huge (0) 1.
    /// </summary>
    private int[] SeedArray = new int[15] { 0, 1, 2, 3, 4, 5, 6, 7, 4 ,4 ,4 ,4 ,6, 6, 6};
    private bool IsPlaying;
    private int RangeMin, RangeMax;
    private float Magnification;
   

    public void Init()
    {
        this.gameObject.SetActive(true);

        var mSelectedCandidate = PlayerPrefsHelper.LoadSelectedCandidateID();
        // The saved candidate ID is used directly as an index, so it must be within
        // CandidatetsIcon.
        Image_CandidateIcon.sprite = CandidatetsIcon[mSelectedCandidate];
        SetGotTicket();

        Text_Remainingtimes.text = PlayerPrefsHelper.LoadADsRemainingTimes().ToString();

        AnimInit();
    }

    private void AnimInit()
    {
        gameObject.GetComponent<CanvasGroup>().DOFade(1, 0.5f).From(0);
    }

    private void SetGotTicket()
    {
        // The int cast truncates, so BaseTicket 7 shows 1 for small (1.4) and 3 for middle (3.5).
        Text_Small_0.text = ((int)(BaseTicket * Magnification_Small)).ToString();
        Text_Middle_0.text = ((int)(BaseTicket * Magnification_Middle)).ToString();
        Text_Big_0.text = ((int)(BaseTicket * Magnification_Big)).ToString();

        Text_Small_1.text = ((int)(BaseTicket * Magnification_Small)).ToString();
        Text_Big_1.text = ((int)(BaseTicket * Magnification_Big)).ToString();
        Text_Big_2.text = ((int)(BaseTicket * Magnification_Big)).ToString();
        Text_Middle_1.text = ((int)(BaseTicket * Magnification_Middle)).ToString();
        Text_Huge.text = ((int)(BaseTicket * Magnification_Huge)).ToString();

        SeedArray = ShuffleHelper.Shuffle(SeedArray);
        // The seed is drawn during Init, so the result is fixed before any ad is watched;
        // GotTicket then uses the multiplier SeedToRange chose, e.g. BaseTicket 100 with seed 0
        // gives 500.
        SeedToRange(SeedArray[Random.Range(0, SeedArray.Length)]);
        GotTicket = (int)(BaseTicket * Magnification);
        Text_GotTicket.text = GotTicket.ToString();
    }


    public void SpinAnim()
    {
        // Each full turn is split into two 180-degree tweens because, with DOTween's default
        // rotate mode, a single 0-to-360 tween takes the shortest path and would not turn.
        Tweener Tween_0 = Image_RotationBody.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, 180), 0.85f).SetEase(Ease.Linear).From(new Vector3(0, 0, 0));
        Tweener Tween_1 = Image_RotationBody.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, 360), 0.85f).SetEase(Ease.Linear).From(new Vector3(0, 0, 180));
        Tweener Tween_2 = Image_RotationBody.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, 180), 0.85f).SetEase(Ease.Linear).From(new Vector3(0, 0, 0));
        Tweener Tween_3 = Image_RotationBody.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, 360), 0.85f).SetEase(Ease.Linear).From(new Vector3(0, 0, 180));
        Tweener Tween_4 = Image_RotationBody.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, 180), 0.85f).SetEase(Ease.Linear).From(new Vector3(0, 0, 0));
        Tweener Tween_5 = Image_RotationBody.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, 360), 0.85f).SetEase(Ease.Linear).From(new Vector3(0, 0, 180));

        Image_Pointer.GetComponent<RectTransform>().DOPunchRotation(new Vector3(0, 0, 20), 4.5f, 10, 1);

        var DoTween_0 = DOTween.Sequence().SetAutoKill(false);

        DoTween_0.Append(Tween_0);
        DoTween_0.Append(Tween_1);
        DoTween_0.Append(Tween_2);
        DoTween_0.Append(Tween_3);
        DoTween_0.Append(Tween_4);
        // Append returns the sequence, so OutCubic and OnComplete apply to all six 0.85 s halves
        // together, easing the 5.1 s spin to a stop.
        DoTween_0.Append(Tween_5).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            Panel_GotTicket.SetActive(true);
            Panel_GotTicket.GetComponent<RectTransform>().DOScaleY(1, 0.35f).From(0).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                // The panel is already at scale 1, so this tween only holds the result on screen
                // for 0.85 s before the wheel hides itself and hands control back.
                Panel_GotTicket.GetComponent<RectTransform>().DOScaleY(1, 0.85f).OnComplete(() =>
                {
                    this.gameObject.SetActive(false);
                    ResultManager.LuckyWheelDone();
                });
            });
        });
    }

    private void SeedToRange(int mValue)
    {
        // Bands are 34 to 40 degrees wide, with gaps of 7 or 8 degrees between neighbours; for
        // seed 2, Spin draws from 72 to 109, since the int Random.Range excludes its maximum.
        switch (mValue)
        {
            case 0:
                RangeMin = -20;
                RangeMax = 20;
                Magnification = Magnification_Huge;
                Image_GotTicket.sprite = TicketIcon[3];
                break;

            case 1:
                RangeMin = 28;
                RangeMax = 65;
                Magnification = Magnification_Small;
                Image_GotTicket.sprite = TicketIcon[0];
                break;

            case 2:
                RangeMin = 72;
                RangeMax = 110;
                Magnification = Magnification_Middle;
                Image_GotTicket.sprite = TicketIcon[1];
                break;

            case 3:
                RangeMin = 118;
                RangeMax = 155;
                Magnification = Magnification_Big;
                Image_GotTicket.sprite = TicketIcon[2];
                break;

            case 4:
                RangeMin = 162;
                RangeMax = 200;
                Magnification = Magnification_Small;
                Image_GotTicket.sprite = TicketIcon[0];
                break;

            case 5:
                RangeMin = 208;
                RangeMax = 245;
                Magnification = Magnification_Big;
                Image_GotTicket.sprite = TicketIcon[2];
                break;

            case 6:
                RangeMin = 252;
                RangeMax = 290;
                Magnification = Magnification_Middle;
                Image_GotTicket.sprite = TicketIcon[1];
                break;

            case 7:
                RangeMin = 298;
                RangeMax = 332;
                Magnification = Magnification_Big;
                Image_GotTicket.sprite = TicketIcon[2];
                break;

            // Any seed outside 0 to 7 falls back to the same band and middle payout as seed 6.
            default:
                RangeMin = 252;
                RangeMax = 290;
                Magnification = Magnification_Middle;
                Image_GotTicket.sprite = TicketIcon[1];
                break;
        }
    }

    private void Spin()
    {
        int mValue = PlayerPrefsHelper.LoadADsRemainingTimes();
        // The count is checked before the IsPlaying guard, and it is decremented and saved before
        // the animation starts, so a spin that passes both checks costs one.
        if (mValue <= 0) return; 

        if (IsPlaying) return;
        mValue--;
        PlayerPrefsHelper.SaveADsRemainingTimes(mValue);
        Text_Remainingtimes.text = mValue.ToString();

        var Num = Random.Range(RangeMin, RangeMax);
        // Image_Body carries the outcome angle while Image_RotationBody is reset to 0; the spin
        // ends at 360 degrees, so the combined resting angle is Num.
        Image_Body.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, Num);
        Image_RotationBody.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);

        SpinAnim();
        // Blocks further spins, while the dimmed start button and the hidden back button keep the
        // player on the wheel until it finishes.
        IsPlaying = true;
        Button_StartADs.GetComponent<Image>().DOFade(0.5f, 0);
        Button_Back.SetActive(false);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    public void ShowRewardedADs()
    {
        StartCoroutine(ShowRewardedAdWhenReady());
    }

    /// <summary>
    /// Polls once per frame until an ad is ready, then shows the rewardedVideo placement with
    /// HandleShowResult as its callback.
    /// </summary>
    IEnumerator ShowRewardedAdWhenReady()
    {
        while (!Advertisement.IsReady()) yield return null;
        ShowOptions ShowOptions = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show("rewardedVideo", ShowOptions);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished ad spins; skipped or failed views just log and leave the remaining
            // count untouched.
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                Spin();
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad Skipped");
                break;
            case ShowResult.Failed:
                Debug.Log("Ad failed");
                break;
        }
    }
}
