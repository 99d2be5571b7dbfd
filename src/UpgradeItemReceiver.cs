/*
 * Fills one candidate entry in the upgrade list from Candidate, CandidatetDefaultValue and
 * CandidatetBackgroundImage, which must be assigned before Init. The entry shows level, wins,
 * losses and price, plus a selection mark and a lock mark.
 */
using UnityEngine.UI;
using UnityEngine;

public class UpgradeItemReceiver : MonoBehaviour
{
    //需要從MenuSceneManager來的
    [Header("Resource")]
    public int ID;

    [HideInInspector]
    public Candidate Candidate;
    [HideInInspector]
    public CandidatetDefaultValue CandidatetDefaultValue;
    [HideInInspector]
    public Sprite CandidatetBackgroundImage;

    //要塞進去的各種ob
    [Header("Object")]
    public Text TextLevel;
    public Text TextWin;
    public Text TextLose;
    public Text TextPrice;
    public GameObject ImageSelect;
    public GameObject ImageLock;
    public Image BackgroundColor;
    public Image BackgroundImage;

    public void Init()
    {
        TextLevel.text = Candidate.level.ToString();
        TextWin.text = Candidate.win.ToString();
        TextLose.text = Candidate.lose.ToString();
        // The price comes from the default values, not from the candidate's next-upgrade price.
        TextPrice.text = CandidatetDefaultValue.price.ToString();

        //判斷被選上的
        int SelectedID = PlayerPrefsHelper.LoadSelectedCandidateID();
        // Only the entry whose id equals the saved selected ID shows ImageSelect.
        if (Candidate.id == SelectedID)
        {
            ImageSelect.SetActive(true);
        }
        else
        {
            ImageSelect.SetActive(false);
        }

        //判斷有沒有被鎖
        if (Candidate.isLock == true)
        {
            // The lock overlay follows Candidate.isLock directly.
            ImageLock.SetActive(true);
        }
        else
        {
            ImageLock.SetActive(false);
        }

        //修改背景色
        BackgroundColor.color = CandidatetDefaultValue.color;

        //修改背景圖片
        BackgroundImage.sprite = CandidatetBackgroundImage;
    }

}
