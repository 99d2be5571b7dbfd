/*
 * Drives a letter screen. On start, the title fades in while an envelope flies and spins into
 * place, and the envelope then wobbles on a self-repeating loop until it is opened. Scrolling the
 * letter to its bottom reveals buttons once: close and buy, or read if the newbie purchase is
 * saved. Tapping the envelope opens it once, saving the read state and stopping the wobble before
 * the opening sequence runs. The public handlers log analytics events, load scenes, start a
 * purchase or open social apps.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class LetterManager : MonoBehaviour
{
    //-----------------Resource-----------------
    [Header("Resource")]
    public Sprite EnvelopeCoverFront;
    public Sprite EnvelopeCoverBack;

    //----------------Object-------------------
    [Header("Object")]
    public ScrollRect scrollRect;
    public GameObject Envelope, EnvelopeCover, EnvelopeFront, Paper, Btn_Close, Btn_Buy, Btn_Read;
    public Text Text_Title;
    public GameObject Panel_Thanks;

    /// <summary>
    /// IsEnvelopeOpened both gates the open click and ends the wobble loop; IsButtonOpened keeps
    /// the buttons from being revealed twice.
    /// </summary>
    private bool IsEnvelopeOpened, IsButtonOpened;

    private void Start()
    {
        PlayerPrefsHelper.SaveIsLetterEnable(false);
        EnvelopeInAnim();
        GameAnalytics.NewDesignEvent("Letter:Enable");
    }

    private void OnEnable()
    {
        scrollRect.onValueChanged.AddListener(scrollRectCallBack);
    }

    private void OnDisable()
    {
        scrollRect.onValueChanged.RemoveListener(scrollRectCallBack);
    }

    private void scrollRectCallBack(Vector2 value)
    {
        // ScrollRect reports y as 1 at the top and 0 at the bottom, so 0.05 means within the last
        // 5% of the scroll range; 0.03 triggers, 0.2 does not.
        if (value.y <= 0.05 & !IsButtonOpened)
        {
            BtnEnable();
        }
    }

    private void EnvelopeInAnim()
    {
        Vector2 mEnvelopePos = Envelope.GetComponent<RectTransform>().anchoredPosition;
        Vector3 mEnvelopeRol = Envelope.GetComponent<RectTransform>().eulerAngles;
        Sequence mSequence = DOTween.Sequence();

        var DoTween_0 = Text_Title.DOFade(1, 1.75f).From(0);
        // From makes the envelope start 1000 units left of and 2500 below its layout position and
        // travel back to where it was placed.
        var DoTween_1 = Envelope.GetComponent<RectTransform>().DOAnchorPos(mEnvelopePos, 1.35f).From(new Vector2(mEnvelopePos.x - 1000, mEnvelopePos.y - 2500));
        var DoTween_2 = Envelope.transform.DORotate(new Vector3(mEnvelopeRol.x, mEnvelopeRol.y, mEnvelopeRol.z), 1.35f).From(new Vector3(mEnvelopeRol.x, mEnvelopeRol.y, mEnvelopeRol.z - 180));
        // The 1.75 s title fade is joined with the 1.35 s envelope tweens, so the sequence ends
        // after 1.75 s and only then starts the wobble.
        mSequence.Append(DoTween_0).Join(DoTween_1).Join(DoTween_2).OnComplete(() => { EnvelopeShake(); });
    }

    private void EnvelopeShake()
    {
        if (IsEnvelopeOpened) return;
        // Punches 3 degrees around z over 3.5 s after a random 1 to 2 s pause, then calls itself
        // again, giving one wobble roughly every 4.5 to 5.5 s.
        Envelope.GetComponent<RectTransform>().DOPunchRotation(new Vector3(0, 0, 3), 3.5f, 3, 1).SetDelay(Random.Range(1f, 2f)).OnComplete(() => { EnvelopeShake(); });
    }

    private void BtnEnable()
    {
        IsButtonOpened = true;
        Sequence mSequence = DOTween.Sequence();

        if (!PlayerPrefsHelper.LoadIsBuyIsPurchasedNewbie())
        {
            Btn_Close.SetActive(true);
            Btn_Buy.SetActive(true);
            Btn_Close.GetComponent<RectTransform>().SetAsLastSibling();
            Btn_Buy.GetComponent<RectTransform>().SetAsLastSibling();

            Btn_Close.GetComponent<Image>().DOFade(0, 0);
            Btn_Buy.GetComponent<Image>().DOFade(0, 0);

            var DoTween_0 = Btn_Close.GetComponent<Image>().DOFade(1, 0.25f);
            var DoTween_1 = Btn_Close.transform.DOScale(new Vector3(1, 1, 1), 0.25f).From(new Vector3(0, 0)).SetEase(Ease.OutBounce);
            var DoTween_2 = Btn_Buy.GetComponent<Image>().DOFade(1, 0.25f);
            var DoTween_3 = Btn_Buy.transform.DOScale(new Vector3(1, 1, 1), 0.25f).From(new Vector3(0, 0)).SetEase(Ease.OutBounce);
            // Close fades and scales in over the first 0.25 s, then buy over the next 0.25 s; the
            // SetAsLastSibling calls above leave buy drawn over close.
            mSequence.Append(DoTween_0);
            mSequence.Join(DoTween_1);
            mSequence.Append(DoTween_2);
            mSequence.Join(DoTween_3);
        }
        else
        {
            Btn_Read.SetActive(true);
            Btn_Read.GetComponent<RectTransform>().SetAsLastSibling();

            Btn_Read.GetComponent<Image>().DOFade(0, 0);
            var DoTween_0 = Btn_Read.GetComponent<Image>().DOFade(1, 0.25f);
            var DoTween_1 = Btn_Read.transform.DOScale(new Vector3(1, 1, 1), 0.25f).From(new Vector3(0, 0)).SetEase(Ease.OutBounce);
            mSequence.Append(DoTween_0);
            mSequence.Join(DoTween_1);
        }
    }

    private void EnvelopeOpenAnim()
    {
        // Rewinding and killing the envelope's tweens returns it to its rest rotation and drops
        // any pending wobble, so that wobble's OnComplete cannot restart the loop.
        Envelope.GetComponent<RectTransform>().DORewind();
        Envelope.GetComponent<RectTransform>().DOKill();
        Sequence mSequence = DOTween.Sequence();

        // The cover turns for 0.8 s to 90 degrees, where it is edge-on, and only then swaps to its
        // back sprite and moves the paper and front above it, so neither change is seen.
        mSequence.Append(EnvelopeCover.GetComponent<RectTransform>().DOLocalRotate(new Vector3(90, 0, 0), 0.8f).SetEase(Ease.InQuad).OnComplete(() =>
        {
            EnvelopeCover.GetComponent<Image>().sprite = EnvelopeCoverBack;

            Paper.GetComponent<RectTransform>().SetAsLastSibling();
            EnvelopeFront.GetComponent<RectTransform>().SetAsLastSibling();
        }));
        // Second 0.8 s phase: the cover finishes flipping while the envelope drops to y -850, and
        // the paper rises to y 865 and grows to 2360 high, keeping the width read when the
        // sequence is built.
        mSequence.Append(EnvelopeCover.GetComponent<RectTransform>().DOLocalRotate(new Vector3(180, 0, 0), 0.8f).SetEase(Ease.OutQuad));
        mSequence.Join(Envelope.GetComponent<RectTransform>().DOAnchorPosY(-850, 0.8f));
        mSequence.Join(Paper.GetComponent<RectTransform>().DOAnchorPosY(865, 0.8f));
        mSequence.Join(Paper.GetComponent<RectTransform>().DOSizeDelta(new Vector2(Paper.GetComponent<RectTransform>().sizeDelta.x, 2360), 0.8f));
    }

    public void EnvelopeOpenClick()
    {
        if (!IsEnvelopeOpened)
        {
            PlayerPrefsHelper.SaveIsReadLetter(true);
            IsEnvelopeOpened = true;
            EnvelopeOpenAnim();
        }
    }

    public void EnableThanksMsg()
    {
        Panel_Thanks.SetActive(true);
        // Needs a direct child named Thanks that holds both a RectTransform and a CanvasGroup.
        GameObject mThanks = Panel_Thanks.transform.Find("Thanks").gameObject;
        Vector2 mPos = mThanks.GetComponent<RectTransform>().anchoredPosition;
        mThanks.GetComponent<CanvasGroup>().alpha = 0;

        mThanks.GetComponent<CanvasGroup>().DOFade(1, 0.35f);
        mThanks.GetComponent<RectTransform>().DOAnchorPosY(mPos.y, 0.5f).From(new Vector2(mPos.x, mPos.y - 100));
    }

    public void BackClick()
    {
        GameAnalytics.NewDesignEvent("Letter:Action:Close");
        SceneManager.LoadScene("Menu");
    }

    public void ReadClick()
    {
        GameAnalytics.NewDesignEvent("Letter:Action:Read");
        SceneManager.LoadScene("Menu");
    }

    public void UpgradeClick()
    {
        SceneManager.LoadScene("Upgrade");
    }

    public void MenuClick()
    {
        SceneManager.LoadScene("Menu");
    }

    public void BuyProduct_NovicePackage()
    {
        if (PlayerPrefsHelper.LoadIsBuyIsPurchasedNewbie()) return;
        GameAnalytics.NewDesignEvent("Letter:Action:Purchase:Click");
        IAPManager.instance.BuyProductID("novicepackage");
    }

    public void NavigationToFB()
    {
        Application.OpenURL("fb://profile/100000000000001");
    }

    public void NavigationToIG()
    {
        Application.OpenURL("instagram://user?username=example.user");
    }
}
