/*
 * Shows the tutorial text addressed to the selected candidate's name, fades the body in, and
 * reveals the done button after a pause. NavigatetoMenu records the tutorial as finished, which
 * stops ResultManager from routing to the tutorial scene after later games.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class TutorialManager : MonoBehaviour {

    [Header("Manager")]
    public CandidateManager CandidateManager;
    [Header("Object")]
    public UnityEngine.UI.Text Text_CandidateName;

    public CanvasGroup Image_Body;
    public CanvasGroup Button_Done;

    void Start () {
        //set candidate name
        int mSelectID = PlayerPrefsHelper.LoadSelectedCandidateID();
        CandidatetDefaultValue mDefaultValue = CandidateManager.GetCandidateDefaultValue(mSelectID);

        // The comma follows the name, so the text reads as a greeting before the tutorial body.
        Text_CandidateName.text = mDefaultValue._name + ",";

        AnimInit();
    }

    private void AnimInit() {
        // Both parts start invisible so the sequence controls when each one appears.
        Image_Body.alpha = 0;
        Button_Done.alpha = 0;

        Tweener mAnim_fade_1 = Image_Body.DOFade(1, 1f);
        Tweener mAnim_fade_2 = Button_Done.DOFade(1, 0.5f);
        Sequence mSeq = DOTween.Sequence();
        mSeq.SetAutoKill(false);
        mSeq.Append(mAnim_fade_1);

        // The 1 s body fade plus this 1.5 s pause means the done button only starts fading in at
        // 2.5 s and is fully visible at 3 s.
        mSeq.AppendInterval(1.5f);

        mSeq.Append(mAnim_fade_2);
    }

    public void NavigatetoGame () {
        SceneManager.LoadScene("Game");
    }

    public void NavigatetoMenu() {
        // Saving this flag is what lets ResultManager's Upgrade and Replay buttons skip the
        // post-game tutorial from then on.
        PlayerPrefsHelper.SaveFinishTutorial(true);
        SceneManager.LoadScene("Menu");
    }
}
