/*
 * Runs the detail screen for one candidate. Start reads the saved candidate ID, fills the shared
 * Receiver from CandidateManager, wires the select and upgrade buttons and plays the intro
 * animation. An upgrade spends tickets through PlayerPrefsHelper, raises the candidate's level and
 * stats, fetches the next upgrade's values and price, saves the candidate and refreshes the
 * Receiver. Receiver.Candidate is the state that every method reads and changes, so it must be
 * filled in Start before any button can act.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
/// <summary>
/// 角色進化管理器
/// </summary>
public class UpgradeDetailManager : MonoBehaviour
{
    #region Variable
    /* Manager */
    [Header("Manager")]
    public CandidateManager CandidateManager;

    /* Resource */
    [Header("Resource")]
    public Sprite[] CandidatetImageArray;//角色圖片

    /* Object */
    [Header("Object")]
    public Text Ticket;
    public UpgradeDetailReceiver Receiver;
    //動畫用
    public GameObject Panel_Character;
    public GameObject Btn_Back;
    public GameObject Btn_Shop;

    /* VFX */
    [Header("VFX")]
    public GameObject UpgradeEffects;//升級特效
    #endregion

    private void Start()
    {
        // The label is set once here and rewritten only after a successful upgrade.
        Ticket.text = PlayerPrefsHelper.LoadTicket().ToString();//讀取選票

        //讀取角色資料
        int mID = PlayerPrefsHelper.LoadSelectedCandidateID_UpgradeDetail();
        // The same ID also indexes CandidatetImageArray, so that array needs an element at every
        // ID that can be saved.
        Receiver.Candidate = CandidateManager.GetCandidate(mID);
        Receiver.CandidatetDefaultValue = CandidateManager.GetCandidateDefaultValue(mID);
        Receiver.CandidatetImage = CandidatetImageArray[mID];//設定角色圖片
        // Init runs only after the candidate, its default values and its image are all assigned.
        Receiver.Init();

        //初始化按鈕
        GameObject mButtonSelect = GameObject.Find("Button_Select");
        if (mButtonSelect != null)
        {
            mButtonSelect.GetComponent<Button>().onClick.AddListener(delegate { SelectClick(); });
        }

        GameObject mButtonUpgrade = GameObject.Find("Button_Upgrade");
        if (mButtonUpgrade != null)
        {
            mButtonUpgrade.GetComponent<Button>().onClick.AddListener(delegate { UpgradeClick(); });
        }

        AnimInit();//初始化動畫
    }

    /// <summary>
    /// 選取按鈕
    /// </summary>
    public void SelectClick()
    {
        // The candidate's id is stored as the selected one, and the receiver is re-initialized
        // before its selection animation plays.
        PlayerPrefsHelper.SaveSelectedCandidateID(Receiver.Candidate.id);
        Receiver.Init();
        Receiver.AnimSelected();
    }

    /// <summary>
    /// 播放升級特效
    /// </summary>
    private void VFXEnable()
    {
        // Turning the object off before on makes it go through enabling again even if it is still
        // active, so every upgrade restarts the effect.
        UpgradeEffects.SetActive(false);
        UpgradeEffects.SetActive(true);
    }

    /// <summary>
    /// 升級按鈕
    /// </summary>
    public void UpgradeClick()
    {
        int mTicket = PlayerPrefsHelper.LoadTicket();

        // Equal counts as enough: with 100 tickets and a price of 100, the upgrade goes through
        // and leaves 0.
        if (mTicket >= Receiver.Candidate.price_NextUpgrade)
        {
            //升級成功
            mTicket -= Receiver.Candidate.price_NextUpgrade;
            PlayerPrefsHelper.SaveTicket(mTicket);
            Ticket.text = mTicket.ToString();

            //記住數值變化備用
            long mSupporterPlus = Receiver.Candidate.supporter_NextUpgrade;
            long mFundsPlus = Receiver.Candidate.funds_NextUpgrade;
            float mVoteratePlus = Receiver.Candidate.voterate_NextUpgrade;
            int mPrice= Receiver.Candidate.price_NextUpgrade;

            Upgrade();

            // Saved after Upgrade() so the stored candidate holds the new level, stats and
            // next-upgrade values together.
            PlayerPrefsHelper.SaveCandidate(Receiver.Candidate.id, Receiver.Candidate);
            Receiver.Init();
            Receiver.AnimUpgrade(mSupporterPlus, mFundsPlus, mVoteratePlus, mPrice);//更新動畫            
            VFXEnable();//播放升級特效
        }
        else
        {
            TicketNotEnough();
        }
    }

    /// <summary>
    /// 角色升級
    /// </summary>
    public void Upgrade()
    {
        //升級(等級)
        Receiver.Candidate.level++;

        //升級(屬性)
        Receiver.Candidate.supporter += Receiver.Candidate.supporter_NextUpgrade;
        Receiver.Candidate.funds += Receiver.Candidate.funds_NextUpgrade;
        Receiver.Candidate.voterate += Receiver.Candidate.voterate_NextUpgrade;

        //取得試下查看屬性值與價格
        CandidateValueItem mNextUpgradeValue = CandidateManager.GetNextUpgradeValue(Receiver.Candidate.id);//取得下次升級數值
        // The next price is computed from the stats just raised, passed as a CandidateValueItem
        // built from the candidate.
        CandidateValueItem mCurrentValue = new CandidateValueItem();
        mCurrentValue.Supporter = Receiver.Candidate.supporter;
        mCurrentValue.Funds = Receiver.Candidate.funds;
        mCurrentValue.Voterate = Receiver.Candidate.voterate;
        int mPrice = CandidateManager.GetNextUpgradePrice(Receiver.Candidate.id, mCurrentValue);//取得下次升級所需價格

        Receiver.Candidate.supporter_NextUpgrade = mNextUpgradeValue.Supporter;
        Receiver.Candidate.funds_NextUpgrade = mNextUpgradeValue.Funds;
        Receiver.Candidate.voterate_NextUpgrade = mNextUpgradeValue.Voterate;
        Receiver.Candidate.price_NextUpgrade = mPrice;

        Receiver.Candidate.isGameStart = false;//戰鬥中不能升級開關
    }

    /// <summary>
    /// 點選數量不足
    /// </summary>
    private void TicketNotEnough()
    {
        // Nothing is saved on this path; the receiver plays its warning and the shop button is
        // punched to point the player to it.
        Receiver.AnimTicketNotenough();
        //提示商店按鈕
        Btn_Shop.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f, 3).OnComplete(delegate
        {
            // The scale is reset to 1 when the punch ends so the button is left at its normal
            // size.
            Btn_Shop.transform.localScale = new Vector3(1, 1, 1);
        });

        Debug.Log("Ticket Not Enough");
    }

    #region Btn_Click
    //按下返回鍵
    public void BackClick()
    {
        SceneManager.LoadScene("Upgrade");
    }

    //商店按鈕
    public void ShopClick()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Shop:OpenFrom:UpgradeDetail");
        // The scene name is stored under the previous-scene key before the Shop scene replaces
        // this one.
        PlayerPrefsHelper.SavePreviousScene("UpgradeDetail");
        SceneManager.LoadScene("Shop");
    }
    #endregion

    #region Anim
    /// <summary>
    /// 初始化角色升級畫面動畫
    /// </summary>
    private void AnimInit()
    {
        //隱藏項目
        Btn_Back.SetActive(false);
        Btn_Shop.SetActive(false);

        //角色圖示掉落動畫
        Vector2 mCharacterImagePosition = Panel_Character.GetComponent<RectTransform>().anchoredPosition;
        Vector3 mCharacterImageRotation = Panel_Character.GetComponent<RectTransform>().eulerAngles;
        // From with true places the panel at the start value at once, 1000 units left and 2500
        // down, so it is never drawn at its final spot first; it moves back in 0.55 s.
        Tweener mCharacterPanelMoveTween = Panel_Character.GetComponent<RectTransform>().DOAnchorPos(mCharacterImagePosition, 0.55f, false).From(new Vector2(mCharacterImagePosition.x - 1000, mCharacterImagePosition.y - 2500), true);
        // At the same time it turns from 180 degrees less on z back to its laid-out rotation.
        Tweener mCharacterPanelRotaionTween = Panel_Character.transform.DORotate(new Vector3(mCharacterImageRotation.x, mCharacterImageRotation.y, mCharacterImageRotation.z), 0.55f).From(new Vector3(mCharacterImageRotation.x, mCharacterImageRotation.y, mCharacterImageRotation.z - 180), true);

        Sequence mSequence = DOTween.Sequence();
        // Auto-kill is off, so the sequence is kept after it completes.
        mSequence.SetAutoKill(false);
        mSequence.Append(mCharacterPanelMoveTween);
        mSequence.Join(mCharacterPanelRotaionTween);
        // Back and Shop were hidden above and appear only after the drop finishes, with Shop
        // starting 0.15 s after Back.
        mSequence.OnComplete(delegate
        {
            //Btn_Back
            Btn_Back.SetActive(true);
            Btn_Back.GetComponent<Image>().DOFade(1, 0.35f).From(0, true);
            Btn_Back.transform.DOScale(new Vector3(1, 1, 1), 0.35f).From(new Vector3(0, 0), true).SetEase(Ease.OutBounce);

            //Btn_Shop
            Btn_Shop.SetActive(true);
            Btn_Shop.GetComponent<Image>().DOFade(1, 0.35f).From(0, true).SetDelay(0.15f);
            Btn_Shop.transform.DOScale(new Vector3(1, 1, 1), 0.35f).From(new Vector3(0, 0), true).SetEase(Ease.OutBounce).SetDelay(0.15f);
        });
    }
    #endregion
}
