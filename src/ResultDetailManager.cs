/*
 * Prepares the result-detail screen. Start loads the selected candidate id from saved prefs, hands
 * that candidate and the needed sprites to the ResultDetailReceiver, and then calls its Init.
 * Afterwards the run is marked as not started and saved. ClickResultDetailDone sends the player to
 * the win or lose scene according to the candidate's isWin flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResultDetailManager : MonoBehaviour
{
    [Header("Manager")]
    public CandidateManager CandidateManager;

    [Header("Receiver")]
    public ResultDetailReceiver ResultDetailReceiver;

    [Header("Resource")]
    public Sprite[] CandidatetImageArray;
    public Sprite Sprite_Out;
    public Sprite Sprite_Bankrupt;
    public Sprite Sprite_WinIcon;
    public Sprite Sprite_LoseIcon;


    private void Start()
    {
        int selectedcandidateID = PlayerPrefsHelper.LoadSelectedCandidateID();
        ResultDetailReceiver.Candidate = CandidateManager.GetCandidate(selectedcandidateID);
        ResultDetailReceiver.Sprite_MeIcon = CandidatetImageArray[selectedcandidateID];
        // Competitor icons come from the first two entries of CompetitorArray, so it must hold at
        // least two.
        ResultDetailReceiver.Sprite_Competitor0Icon = CandidatetImageArray[ResultDetailReceiver.Candidate.CompetitorArray[0].id];
        ResultDetailReceiver.Sprite_Competitor1Icon = CandidatetImageArray[ResultDetailReceiver.Candidate.CompetitorArray[1].id];
        ResultDetailReceiver.Sprite_Bankrupt = Sprite_Bankrupt;
        ResultDetailReceiver.Sprite_Out = Sprite_Out;
        ResultDetailReceiver.Sprite_WinIcon = Sprite_WinIcon;
        ResultDetailReceiver.Sprite_LoseIcon = Sprite_LoseIcon;

        // Init runs only after every receiver field above has been set.
        ResultDetailReceiver.Init();

        // The saved candidate carries isGameStart false, so the menu's PlayClick, if it reads this
        // state, loads Game directly rather than offering to continue.
        ResultDetailReceiver.Candidate.isGameStart = false;
        PlayerPrefsHelper.SaveCandidate(ResultDetailReceiver.Candidate.id, ResultDetailReceiver.Candidate);
    }

    public void ClickResultDetailDone()
    {
        if (ResultDetailReceiver.Candidate.isWin)
            SceneManager.LoadScene("ResultWin");
        else
            SceneManager.LoadScene("ResultLose");
    }

}
