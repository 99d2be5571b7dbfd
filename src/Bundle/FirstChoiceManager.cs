/*
 * Runs the candidate-selection screen. Start sends players who already have a saved candidate ID
 * to the menu. Otherwise it sets up every item receiver, wires its button to save that item's ID,
 * and slides the panels in. A click saves the ID, re-initialises all items and reveals the done
 * button. DoneClick then logs the saved choice to GameAnalytics and loads the tutorial scene.
 */
namespace Bundle
{
    using DG.Tweening;
    using GameAnalyticsSDK;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public class FirstChoiceManager : MonoBehaviour
    {
        [Header("Manager")]
        public CandidateManager CandidateManager;
        [Header("Resource")]
        public Sprite[] CandidatetBackgroundImageArray;
        [Header("Object")]
        public GameObject[] CandidateItemArray;
        public GameObject Panel_Main;
        public GameObject Btn_Done;

        void Start()
        {
            Btn_Done.SetActive(false);

            // The return stops the items from being wired and animated while the scene is already
            // being replaced.
            if (PlayerPrefsHelper.LoadSelectedCandidateID() != -1)
            {
                SceneManager.LoadScene("Menu");
                return;
            }

            for (int i = 0; i < CandidateItemArray.Length; i++)
            {
                var Receiver = CandidateItemArray[i].GetComponent<FirstChoiceItemReceiver>();
                // The sprite is chosen by the receiver's ID, not by the loop index, so the array
                // needs an entry for every ID in use.
                Receiver.CandidatetBackgroundImage = CandidatetBackgroundImageArray[Receiver.ID];
                Receiver.Init();

                // Receiver is declared inside the loop, so each lambda captures its own item's ID
                // rather than the last one.
                Receiver.gameObject.transform.Find("Panel_Anim").Find("Candidate").GetComponent<Button>().onClick.AddListener(() =>
                {
                    CandidatetBtnClick(Receiver.ID);
                });
            }
            AnimInit();
        }

        void CandidatetBtnClick(int mId)
        {
            // The ID is saved before the items are re-initialised, so any Init that reads the
            // saved ID sees the new choice.
            PlayerPrefsHelper.SaveSelectedCandidateID(mId);

            for (int i = 0; i < CandidateItemArray.Length; i++)
            {
                CandidateItemArray[i].GetComponent<FirstChoiceItemReceiver>().Init();
            }

            // Only the first click reveals the done button with its fade and bounce. Later clicks
            // only change the saved ID.
            if (!Btn_Done.activeInHierarchy)
            {
                Btn_Done.SetActive(true);
                Btn_Done.GetComponent<Image>().DOFade(1f, .35f).From(0f);
                Btn_Done.transform.DOScale(new Vector3(1f, 1f, 1f), .35f).From(new Vector3(0f, 0f)).SetEase(Ease.OutBounce);
            }
        }

        public void DoneClick()
        {
            int tID = PlayerPrefsHelper.LoadSelectedCandidateID();
            // For a saved ID of 2, this logs the event "FirstChoice:Character_2".
            GameAnalytics.NewDesignEvent("FirstChoice:Character_" + tID);

            SceneManager.LoadScene("TutorialBeforeGame");
        }

        void AnimInit()
        {
            Btn_Done.SetActive(false);

            var tSequence = DOTween.Sequence();
            tSequence.SetAutoKill(false);

            var tPanel = Panel_Main.transform.Find("Panel").gameObject;

            for (int i = 0; i < tPanel.transform.childCount; i++)
            {
                var tObject = tPanel.transform.GetChild(i).Find("Panel_Anim").gameObject;
                Vector2 tOriPos = tObject.GetComponent<RectTransform>().anchoredPosition;

                // Each panel slides in from 2000 units to the left of its starting position. The
                // delay of i/10 staggers them, so child 3 starts at 0.3 seconds.
                Tweener mTween1 = tObject.GetComponent<RectTransform>().
                                DOAnchorPosX(tOriPos.x, .55f).From(new Vector2(tOriPos.x - 2000f, tOriPos.y)).SetEase(Ease.OutExpo).SetDelay(i / 10f);

                // Join makes all the slides part of one parallel group, offset from each other
                // only by their delays.
                tSequence.Join(mTween1);
            }
        }
    }
}
