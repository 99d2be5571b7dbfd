/*
 * Runs the candidate list screen. Start may unlock two candidates a single time, shows the ticket
 * count, fills each item's UpgradeItemReceiver from CandidateManager by that item's ID, adds a
 * click handler to its button and then plays the entry animation. Clicking an unlocked candidate
 * stores its ID and loads the UpgradeDetail scene, whose manager reads that ID back in its own
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
/// <summary>
/// 角色進化管理器
/// </summary>
public class UpgradeManager : MonoBehaviour
{
    #region Variable
    /* Manager */
    [Header("Manager")]
    public CandidateManager CandidateManager;

    /* Resource */
    [Header("Resource")]
    public Sprite[] CandidatetBackgroundImageArray;//角色背景圖片

    /* Object */
    [Header("Object")]
    public GameObject[] CandidateItemArray;
    public Text Ticket;
    //動畫用
    public GameObject Panel_Main;
    public GameObject Btn_Back;
    public GameObject Btn_Shop;
    #endregion

    private void Start()
    {
        // After SaveIsSetNewbie(true) this check fails on later visits, so the two unlocks happen
        // once per saved profile.
        if (PlayerPrefsHelper.LoadIsBuyIsPurchasedNewbie() == true && PlayerPrefsHelper.LoadIsSetNewbie() == false)
        {
            CandidateManager.UnlockCandidate(0);//解鎖角色(陳情令)
            CandidateManager.UnlockCandidate(6);//解鎖角色(醉心顏色)
            PlayerPrefsHelper.SaveIsSetNewbie(true);
        }

        Ticket.text = PlayerPrefsHelper.LoadTicket().ToString();//讀取選票

        //初始化角色
        for (int i = 0; i < CandidateItemArray.Length; i++)
        {
            // Every item needs an UpgradeItemReceiver, and its ID also indexes
            // CandidatetBackgroundImageArray.
            UpgradeItemReceiver mReceiver = CandidateItemArray[i].GetComponent<UpgradeItemReceiver>();
            mReceiver.Candidate = CandidateManager.GetCandidate(mReceiver.ID);
            mReceiver.CandidatetDefaultValue = CandidateManager.GetCandidateDefaultValue(mReceiver.ID);
            mReceiver.CandidatetBackgroundImage = CandidatetBackgroundImageArray[mReceiver.ID];
            // The button handler added next captures mReceiver, a new variable on each pass of the
            // loop, so each button passes its own item's ID.
            mReceiver.Init();

            //角色按鈕
            mReceiver.transform.Find("Panel_Anim").Find("Candidate").GetComponent<Button>().onClick.AddListener(delegate { CandidatetBtnClick(mReceiver.ID); });
        }

        AnimInit();//初始化畫面動畫
    }

    #region Btn_Click
    //進入角色畫面
    private void CandidatetBtnClick(int mId)
    {
        // Clicks on a locked candidate do nothing and give no feedback.
        if (CandidateManager.GetCandidate(mId).isLock == false)
        {
            // UpgradeDetailManager reads this value with LoadSelectedCandidateID_UpgradeDetail
            // when the next scene starts.
            PlayerPrefsHelper.SaveSelectedCandidateID_UpgradeDetail(mId);
            //載入角色資料
            SceneManager.LoadScene("UpgradeDetail");
        }
    }

    //按下返回鍵
    public void BackClick()
    {
        SceneManager.LoadScene("Menu");
    }

    //商店按鈕
    public void ShopClick()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Shop:OpenFrom:Upgrade");
        PlayerPrefsHelper.SavePreviousScene("Upgrade");
        SceneManager.LoadScene("Shop");
    }
    #endregion

    #region Anim
    /// <summary>
    /// 初始化畫面動畫
    /// </summary>
    private void AnimInit()
    {
        //隱藏按鈕
        Btn_Back.SetActive(false);
        Btn_Shop.SetActive(false);

        // All panel tweens are joined at time zero and staggered by their delay of i/10 s: child 0
        // starts at once and child 3 after 0.3 s, each sliding in from 2000 units to the left over
        // 0.55 s.
        Sequence mSequence = DOTween.Sequence();
        mSequence.SetAutoKill(false);

        //角色面板掉落動畫
        GameObject mPanel = Panel_Main.transform.Find("Panel").gameObject;
        for (int i = 0; i < mPanel.transform.childCount; i++)
        {
            GameObject mPanel_Anim = mPanel.transform.GetChild(i).Find("Panel_Anim").gameObject;
            Vector2 mPanel_AnimPosition = mPanel_Anim.GetComponent<RectTransform>().anchoredPosition;
            Tweener mCharacterPanelMoveTween = mPanel_Anim.GetComponent<RectTransform>().DOAnchorPosX(mPanel_AnimPosition.x, 0.55f, false).From(new Vector2(mPanel_AnimPosition.x - 2000, mPanel_AnimPosition.y), true).SetDelay(i / 10f).SetEase(Ease.OutExpo);
            mSequence.Join(mCharacterPanelMoveTween);
        }

        //Btn_Back
        Btn_Back.SetActive(true);
        Btn_Back.GetComponent<Image>().DOFade(1, 0.35f).From(0, true);
        Btn_Back.transform.DOScale(new Vector3(1, 1, 1), 0.35f).From(new Vector3(0, 0), true).SetEase(Ease.OutBounce);

        //Btn_Shop
        Btn_Shop.SetActive(true);
        Btn_Shop.GetComponent<Image>().DOFade(1, 0.35f).From(0, true).SetDelay(0.15f);
        Btn_Shop.transform.DOScale(new Vector3(1, 1, 1), 0.35f).From(new Vector3(0, 0), true).SetEase(Ease.OutBounce).SetDelay(0.15f);
    }
    #endregion
}
