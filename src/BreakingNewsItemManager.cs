/*
 * Runs a scrolling news ticker. Nine title and content pairs are shuffled once, and items built
 * from a prefab are added to a panel, which slides left by the width of its first item. When a
 * slide ends, that item is destroyed, the panel returns to x 0, a new item is appended and the
 * next slide starts after a short wait. Each cycle removes one item and adds one, so two items
 * stay queued.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BreakingNewsItemManager : MonoBehaviour {

    [Header("Object")]
    public GameObject Panel_BreakingNewsMove;
    public GameObject BreakingNewsItem;

    /// <summary>
    /// These are parallel arrays: index i of the title array pairs with index i of the content
    /// array, so both must keep the same length.
    /// </summary>
    private string[] StrTitleArray = new string[] { "即時", "八卦", "八卦", "即時", "八卦", "八卦", "即時", "八卦", "八卦" };
    private string[] StrContentArray = new string[] { "花航空姐抗議工作超時,全面進行罷工　　", "辣台妹的貓昨晚拉肚子,今天很沒精神　　", "花航罷工的空姐中,有四分之三上過表特版　　", "強烈颱風賀攏來襲,總統候選人小政政果樹五十顆被吹倒,損失慘重　　", "果凍本日在口袋意外發現兩百塊,心情非常好　　", "發財種子推出'財語錄',首刷八千七百本全面銷售一空　　", "火影柯今天在前往會議室途中仆街,成為媒體捕捉焦點　　", "發財種子新口號'拉進來,打出去',反應不錯,支持度明顯攀升　　", "果凍昨晚打給川普,講到手機沒電,庫克聞訊表示將會提升下一代哀鳳續航力　　" };

    /// <summary>
    /// Holds the shuffled order of indices into both string arrays; NewsCounter walks through it.
    /// </summary>
    private int[] NewsIntArray;
    private int NewsCounter;

    void Awake () {
        // Removes any children the panel starts with, so GetChild(0) later refers only to items
        // built here.
        foreach (Transform child in Panel_BreakingNewsMove.transform)
        {
            Destroy(child.gameObject);
        }
    }

    void Start () {
        NewsCounter = 0;
        NewsIntArray = new int[StrTitleArray.Length];
        for (int i = 0; i < StrTitleArray.Length; i++)
        {
            NewsIntArray[i] = i;
        }
        NewsIntArray = ShuffleHelper.Shuffle(NewsIntArray);
        // Two items are created so a second one follows on while the first scrolls off.
        InstantiateNewsItem();
        InstantiateNewsItem();
        StartCoroutine(StartBreakingNewsMove());
    }

    IEnumerator StartBreakingNewsMove()
    {
        // Destroy takes effect at the end of the frame, so this short wait lets the removed item
        // leave the hierarchy before GetChild(0) is measured.
        yield return new WaitForSeconds(0.01f);
        BreakingNewsMove();
    }

    void BreakingNewsMove()
    {
        GameObject SampleItem = Panel_BreakingNewsMove.transform.GetChild(0).gameObject;
        float mSampleSize = 0;
        mSampleSize += SampleItem.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().preferredWidth;
        mSampleSize += SampleItem.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().preferredWidth;
        mSampleSize += SampleItem.GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().spacing;
        mSampleSize += SampleItem.GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().padding.left;
        // The duration grows with the width, which keeps the speed constant: a 400-pixel item
        // takes 400 × 0.0055 = 2.2 seconds.
        float mSpeed = mSampleSize * 0.0055f;
        mSampleSize = -mSampleSize;
        Panel_BreakingNewsMove.GetComponent<RectTransform>().DOAnchorPosX(mSampleSize, mSpeed).SetEase(Ease.Linear).OnComplete(() =>
        {
            Panel_BreakingNewsMove.GetComponent<RectTransform>().DOKill(false);
            Destroy(Panel_BreakingNewsMove.transform.GetChild(0).gameObject);
            // Puts the panel back at x 0 for the next slide while keeping its y.
            Panel_BreakingNewsMove.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Panel_BreakingNewsMove.GetComponent<RectTransform>().anchoredPosition.y);
            InstantiateNewsItem();
            StartCoroutine(StartBreakingNewsMove());
        });
    }

    private void InstantiateNewsItem()
    {
        // Wraps back to the start of the shuffled order, so after all nine items are shown they
        // repeat in the same sequence.
        if(NewsCounter >= NewsIntArray.Length)
        {
            NewsCounter = 0;
        }
        GameObject mBreakingNewsItem = Instantiate(BreakingNewsItem);
        mBreakingNewsItem.GetComponent<BreakingNewsItemReceiver>().Title = StrTitleArray[NewsIntArray[NewsCounter]];
        mBreakingNewsItem.GetComponent<BreakingNewsItemReceiver>().Content = StrContentArray[NewsIntArray[NewsCounter]];
        // Assigning the parent this way keeps the item's world scale, so local scale is reset to 1
        // afterward.
        mBreakingNewsItem.transform.parent = Panel_BreakingNewsMove.transform;
        mBreakingNewsItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        NewsCounter++;
    }
}
