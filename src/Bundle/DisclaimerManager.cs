/*
 * Fades the main panel's CanvasGroup in, holds it, then fades it out as soon as the scene starts.
 * When the sequence ends it loads the first-choice scene if no candidate ID has been saved, and
 * the menu otherwise.
 */
namespace Bundle
{
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class DisclaimerManager : MonoBehaviour
    {
        public GameObject Panel_Main;

        void Start()
        {
            AnimInit();
        }

        void AnimInit()
        {
            var mTween1 = Panel_Main.GetComponent<CanvasGroup>().DOFade(1f, 1.25f).From(0f);
            // With no From value, this tween starts at the alpha mTween1 leaves behind (1), so it
            // acts as a 2.5 second hold; the whole sequence lasts 1.25 + 2.5 + 0.85 = 4.6 seconds.
            var mTween2 = Panel_Main.GetComponent<CanvasGroup>().DOFade(1f, 2.5f);
            var mTween3 = Panel_Main.GetComponent<CanvasGroup>().DOFade(0f, .85f).From(1f);

            var tSequence = DOTween.Sequence();
            tSequence.SetAutoKill(false);

            tSequence.Append(mTween1);
            tSequence.Append(mTween2);
            tSequence.Append(mTween3);

            tSequence.OnComplete(() =>
            {
                // A saved ID of -1 is taken to mean that no candidate has been chosen yet.
                if (PlayerPrefsHelper.LoadSelectedCandidateID() == -1)
                    SceneManager.LoadScene("FirstChoice");
                else
                    SceneManager.LoadScene("Menu");

            });
        }
    }
}
