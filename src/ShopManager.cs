/*
 * Runs the ticket shop screen. Start fills in each pack's ticket amount and price from IAPManager,
 * marks the one-time novice package as sold out once it has been bought, and slides the pack
 * panels in. The buy methods pass fixed product id strings to IAPManager. TicketAnim and
 * NovicePackageAnim count the displayed total up by a given amount and play the sold-out effect;
 * BackClick returns to the stored previous scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class ShopManager : MonoBehaviour {

    [Header("Manager")]
    public CandidateManager CandidateManager;

    [Header("Object")]
    public GameObject Btn_Restore;
    public GameObject Btn_Back;
    public GameObject Panel_Main;
    public UnityEngine.UI.Text Text_NovicePackage_AddTicket;
    public UnityEngine.UI.Text Text_Ticket_1000_AddTicket;
    public UnityEngine.UI.Text Text_Ticket_8000_AddTicket;
    public UnityEngine.UI.Text Text_Ticket_42000_AddTicket;
    public UnityEngine.UI.Text Text_Ticket_250000_AddTicket;

    public UnityEngine.UI.Text Text_NovicePackage_Price;
    public UnityEngine.UI.Text Text_Ticket_1000_Price;
    public UnityEngine.UI.Text Text_Ticket_8000_Price;
    public UnityEngine.UI.Text Text_Ticket_42000_Price;
    public UnityEngine.UI.Text Text_Ticket_250000_Price;

    public UnityEngine.UI.Text Text_TotalTicket;

    public GameObject Btn_NovicePackage;
    public GameObject Image_NovicePackage_Soldout;

    void Start () {
        // The restore button stays hidden for the whole scene.
        Btn_Restore.SetActive(false);
        Text_TotalTicket.text = PlayerPrefsHelper.LoadTicket().ToString();
        Text_NovicePackage_AddTicket.text = IAPManager.instance.NovicePackage_AddTicket.ToString();
        Text_Ticket_1000_AddTicket.text = IAPManager.instance.Ticket_1000_AddTicket.ToString();
        Text_Ticket_8000_AddTicket.text = IAPManager.instance.Ticket_8000_AddTicket.ToString();
        Text_Ticket_42000_AddTicket.text = IAPManager.instance.Ticket_42000_AddTicket.ToString();
        Text_Ticket_250000_AddTicket.text = IAPManager.instance.Ticket_250000_AddTicket.ToString();

        // Strips ".00" and "$" from the store price text: "$3.00" becomes "3" and "$4.99" becomes
        // "4.99".
        Text_NovicePackage_Price.text = IAPManager.instance.NovicePackage_Price.Replace(".00","").Replace("$", "");
        Text_Ticket_1000_Price.text = IAPManager.instance.Ticket_1000_Price.Replace(".00", "").Replace("$", "");
        Text_Ticket_8000_Price.text = IAPManager.instance.Ticket_8000_Price.Replace(".00", "").Replace("$", "");
        Text_Ticket_42000_Price.text = IAPManager.instance.Ticket_42000_Price.Replace(".00", "").Replace("$", "");
        Text_Ticket_250000_Price.text = IAPManager.instance.Ticket_250000_Price.Replace(".00", "").Replace("$", "");

        // The novice package can be bought only once, so after purchase its button is dimmed to
        // 30% and the sold-out image is shown.
        if (PlayerPrefsHelper.LoadIsBuyIsPurchasedNewbie()) {
            Image_NovicePackage_Soldout.SetActive(true);
            Btn_NovicePackage.GetComponent<CanvasGroup>().alpha = 0.3f;
        }

        AnimInit();
    }
    
    public void BuyProduct_NovicePackage() {
        // Blocks a repeat purchase even though the button stays clickable.
        if (PlayerPrefsHelper.LoadIsBuyIsPurchasedNewbie()) {
            return;
        }
        IAPManager.instance.BuyProductID("novicepackage");
    }

    public void BuyProduct_Ticket_1000() {
        IAPManager.instance.BuyProductID("1000_ticket");
    }

    public void BuyProduct_Ticket_8000() {
        IAPManager.instance.BuyProductID("8000_ticket");
    }

    public void BuyProduct_Ticket_42000() {
        IAPManager.instance.BuyProductID("42000_ticket");
    }

    public void BuyProduct_Ticket_250000() {
        IAPManager.instance.BuyProductID("250000_ticket");
    }

    public void RestorePurchases() {

    }

    /// <summary>
    /// Parses the currently displayed total and counts it up by mTicketCount over 1.5 s, then
    /// punches its scale.
    /// </summary>
    public void TicketAnim(int mTicketCount) {
        Debug.Log("ShopManagerTicketAnim");
        int mTotalTicket = int.Parse(Text_TotalTicket.text);
        int mTotalTicket_After = mTotalTicket + mTicketCount;
        DOTween.To(value => Text_TotalTicket.text = ((int)value).ToString(), mTotalTicket, mTotalTicket_After, 1.5f).SetEase(Ease.OutExpo).OnComplete(() => Text_TotalTicket.transform.DOPunchScale(new Vector3(0.35f, 0.35f), 0.5f, 1));
    }

    public void NovicePackageAnim() {
        Debug.Log("ShopManagerSetNovicePackage");
        // Adds the package's tickets to the display, then plays the same dim and sold-out effect
        // that Start applies for an earlier purchase, with a bouncing scale-in.
        TicketAnim(IAPManager.instance.NovicePackage_AddTicket);
        Btn_NovicePackage.GetComponent<CanvasGroup>().DOFade(0.3f, 0.3f);
        Image_NovicePackage_Soldout.SetActive(true);
        Image_NovicePackage_Soldout.GetComponent<RectTransform>().DOScale(1, 0.3f).From(0).SetEase(Ease.OutBounce);
    }


    public void BackClick() {
        // Returns to whichever scene name was saved as the previous one.
        SceneManager.LoadScene(PlayerPrefsHelper.LoadPreviousScene());
    }

    private void AnimInit() {
        // The back button is hidden while the panel tweens are set up and shown again at the end.
        Btn_Back.SetActive(false);

        Sequence mSeq = DOTween.Sequence();
        mSeq.SetAutoKill(false);
        
        // Expects Panel_Main to hold a child named "Panel" whose children each contain a
        // "Panel_Anim" object; Find returns null otherwise, and gameObject then fails.
        GameObject mContent = Panel_Main.transform.Find("Panel").gameObject;
        for (int i = 0; i < mContent.transform.childCount; i++) {
            //init panel pos
            GameObject mPanelAnim = mContent.transform.GetChild(i).Find("Panel_Anim").gameObject;
            Vector2 mMoveAnchorPos_Panel_Start = mPanelAnim.GetComponent<RectTransform>().anchoredPosition;
            // Each panel starts 2000 units to the left and slides back, delayed by i/10 s, so
            // child 3 starts 0.3 s after child 0.
            Tweener mAnim_Panel = (mPanelAnim.GetComponent<RectTransform>().DOAnchorPosX(mMoveAnchorPos_Panel_Start.x, 0.55f)).
                    From(new Vector2(mMoveAnchorPos_Panel_Start.x - 2000, mMoveAnchorPos_Panel_Start.y), true).SetEase(Ease.OutExpo).SetDelay(i/10f);
            // Join makes all panel tweens part of one parallel group, and the delays alone create
            // the stagger.
            mSeq.Join(mAnim_Panel);
        }

        Btn_Back.SetActive(true);
        // Fades the back button in from transparent while it bounces up from zero scale.
        Btn_Back.GetComponent<UnityEngine.UI.Image>().DOFade(1, 0.35f).From(0, true);

        (Btn_Back.transform.DOScale(new Vector3(1, 1, 1), 0.35f)).From(new Vector3(0, 0), true).SetEase(Ease.OutBounce);
    }
}
