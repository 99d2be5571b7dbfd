/*
 * Plays the voting-day count-up. Start picks a random target rate, slides in the title and five
 * character sprites and chooses a random tip image. Update then raises the shown rate each frame,
 * in steps that get smaller and slower as the gap to the target shrinks. Once the rate reaches or
 * passes the target, the text pulses, the Done button appears and IsDone stops further updates;
 * the button loads ResultDetail.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
/// <summary>
/// 投票日管理器
/// </summary>
public class VotingDateManager : MonoBehaviour
{
    #region Variable
    /* Object */
    [Header("Object")]
    public Text Text_VoteRate;
    public GameObject Button_Done;
    public GameObject Sprite_Votingdate;//動畫用
    public GameObject Sprite_Character_0;//危險第一名角色
    public GameObject Sprite_Character_1;//篤定第二名角色
    public GameObject Sprite_Character_2;//不穩第三名角色
    public GameObject Sprite_Character_3;//最後一哥1
    public GameObject Sprite_Character_4;//最後一哥2
    public Image Image_Tips;


    /* Resource */
    [Header("Resource")]
    public Sprite[] Tips;//Tips圖示

    /* Val */
    private float Counter_Time;

    private float TargetVoteRate;//目標得票率
    private float CurrentVoteRate;//當前得票率

    private bool IsDone;
    #endregion

    private void Start()
    {
        CurrentVoteRate = 0;
        // The float overload of Random.Range can return any value from 45 to 70 inclusive.
        TargetVoteRate = Random.Range(45f, 70f);

        //初始化
        Button_Done.GetComponent<Image>().DOFade(0, 0f);
        Button_Done.SetActive(false);

        //初始化動畫畫面
        Vector2 mAnimVotingdatePosition = Sprite_Votingdate.GetComponent<RectTransform>().anchoredPosition;
        Vector2 mAnimCharacter_0Position = Sprite_Character_0.GetComponent<RectTransform>().anchoredPosition;
        Vector2 mAnimCharacter_1Position = Sprite_Character_1.GetComponent<RectTransform>().anchoredPosition;
        Vector2 mAnimCharacter_2Position = Sprite_Character_2.GetComponent<RectTransform>().anchoredPosition;
        Vector2 mAnimCharacter_3Position = Sprite_Character_3.GetComponent<RectTransform>().anchoredPosition;
        Vector2 mAnimCharacter_4Position = Sprite_Character_4.GetComponent<RectTransform>().anchoredPosition;

        // The title drops from 500 units above its place with a bounce.
        Sprite_Votingdate.GetComponent<RectTransform>().DOAnchorPosY(mAnimVotingdatePosition.y, 1f).From(new Vector2(mAnimVotingdatePosition.x, mAnimVotingdatePosition.y + 500), true).SetEase(Ease.OutBounce);
        // The laid-out positions were read above; character 0 is now moved 2000 units left and the
        // others 2000 units right, and the tweens below bring each back.
        Sprite_Character_0.GetComponent<RectTransform>().anchoredPosition = new Vector2(mAnimCharacter_0Position.x + -2000, mAnimCharacter_0Position.y);
        Sprite_Character_1.GetComponent<RectTransform>().anchoredPosition = new Vector2(mAnimCharacter_1Position.x + 2000, mAnimCharacter_1Position.y);
        Sprite_Character_2.GetComponent<RectTransform>().anchoredPosition = new Vector2(mAnimCharacter_2Position.x + 2000, mAnimCharacter_2Position.y);
        Sprite_Character_3.GetComponent<RectTransform>().anchoredPosition = new Vector2(mAnimCharacter_3Position.x + 2000, mAnimCharacter_3Position.y);
        Sprite_Character_4.GetComponent<RectTransform>().anchoredPosition = new Vector2(mAnimCharacter_4Position.x + 2000, mAnimCharacter_4Position.y);
        Tweener mAnimCharacter_0Tween = Sprite_Character_0.GetComponent<RectTransform>().DOAnchorPosX(mAnimCharacter_0Position.x, 0.75f).SetEase(Ease.OutExpo);
        Tweener mAnimCharacter_1Tween = Sprite_Character_1.GetComponent<RectTransform>().DOAnchorPosX(mAnimCharacter_1Position.x, 0.75f).SetEase(Ease.OutExpo).SetDelay(0.35f);
        Tweener mAnimCharacter_2Tween = Sprite_Character_2.GetComponent<RectTransform>().DOAnchorPosX(mAnimCharacter_2Position.x, 0.75f).SetEase(Ease.OutExpo).SetDelay(0.25f);
        Tweener mAnimCharacter_3Tween = Sprite_Character_3.GetComponent<RectTransform>().DOAnchorPosX(mAnimCharacter_3Position.x, 0.95f).SetEase(Ease.OutExpo).SetDelay(0.25f);
        Tweener mAnimCharacter_4Tween = Sprite_Character_4.GetComponent<RectTransform>().DOAnchorPosX(mAnimCharacter_4Position.x, 0.95f).SetEase(Ease.OutExpo).SetDelay(0.25f);

        // Joined tweens all start together, so only the delays stagger them: character 0 at once,
        // 2 to 4 after 0.25 s and 1 after 0.35 s.
        Sequence mSequence = DOTween.Sequence();
        mSequence.SetAutoKill(false);
        mSequence.Append(mAnimCharacter_0Tween);
        mSequence.Join(mAnimCharacter_1Tween);
        mSequence.Join(mAnimCharacter_2Tween);
        mSequence.Join(mAnimCharacter_3Tween);
        mSequence.Join(mAnimCharacter_4Tween);

        // The int overload excludes its maximum, so the index runs from 0 to Tips.Length - 1.
        Image_Tips.sprite = Tips[Random.Range(0, Tips.Length)];
    }

    private void Update()
    {
        if (IsDone == true)
        {
            return;
        }

        // Steps by gap: over 3 adds 0.83 every frame, over 1.5 adds 0.5 each 0.01 s, over 0.15
        // adds 0.25 each 0.05 s, and otherwise 0.01 each 0.1 s. For a target of 50 it goes about
        // 46.48, 47.31, 47.81, 48.31, 48.81, 49.06, 49.31, 49.56, 49.81 and ends at 50.06.
        if (CurrentVoteRate < TargetVoteRate)
        {
            if (TargetVoteRate - CurrentVoteRate <= 0.15)
            {
                if (Counter_Time >= 0.1)
                {
                    CurrentVoteRate += 0.01f;
                    Counter_Time = 0;
                }
            }
            else if (TargetVoteRate - CurrentVoteRate <= 1.5f)
            {
                if (Counter_Time >= 0.05)
                {
                    CurrentVoteRate += 0.25f;
                    Counter_Time = 0;
                }
            }
            else if ((TargetVoteRate - CurrentVoteRate) <= 3f)
            {
                if (Counter_Time >= 0.01)
                {
                    CurrentVoteRate += 0.5f;
                    Counter_Time = 0;
                }
            }
            else
            {
                // This branch has no timer check, so its speed follows the frame rate.
                CurrentVoteRate += 0.83f;
            }
            // The "00.00" format pads to two integer digits, so 7.5 shows as 07.50%.
            Text_VoteRate.text = CurrentVoteRate.ToString("00.00") + "%";
        }
        else
        {
            // This branch runs once, since IsDone is set in the same frame and Update returns
            // early afterward.
            Text_VoteRate.gameObject.transform.DOPunchScale(new Vector3(1.1f, 1.1f), 0.5f, 1).OnComplete(delegate
            {
                //顯示完成按鈕
                Button_Done.SetActive(true);
                Button_Done.GetComponent<Image>().DOFade(1, 0.35f);
                Button_Done.transform.DOScale(new Vector3(1, 1, 1), 0.35f).From(new Vector3(0, 0), true).SetEase(Ease.OutBounce);
            });

            IsDone = true;
        }
        // The timer is reset only when a timed step fires; the largest-gap branch never resets it,
        // so the first timed step after that phase fires at once.
        Counter_Time += Time.deltaTime;
    }

    /// <summary>
    /// 下一頁按鈕
    /// </summary>
    public void DoneBtnClick()
    {
        SceneManager.LoadScene("ResultDetail");
    }
}
