/*
 * Shows an event quiz. Init reads the question and answers from mEventQuiz, fills or hides up to
 * three answer panels, then calls MainAnimation, which grows the quiz panel open. When that tween
 * finishes, a flag lets Update type the question into Text_Quiz_Real one character per frame. The
 * last character starts AnswerAnimation0, and each answer panel's pop, on completing, starts the
 * next.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EventQuizReceiver : MonoBehaviour
{
    [Header("Setting")]
    private Ease EaseType = Ease.OutExpo;
    /// <summary>
    /// Answers longer than this get the big box: a 13-character answer uses AnsBox_Small, a
    /// 14-character one AnsBox_Big.
    /// </summary>
    private int AnswerOnelineWordcount = 13;

    [Header("Object")]
    public Text Text_Quiz_Size;
    public Text Text_Quiz_Real;
    public Text Text_Ans_0;
    public Text Text_Ans_1;
    public Text Text_Ans_2;
    public GameObject Panel_Ans_0;
    public GameObject Panel_Ans_1;
    public GameObject Panel_Ans_2;
    public GameObject Panel_Quiz;

    [Header("Resource")]
    [HideInInspector] public Sprite AnsBox_Big;
    [HideInInspector] public Sprite AnsBox_Small;
    [HideInInspector] public EventQuiz mEventQuiz;

    /// <summary>
    /// The panel-open callback sets this and the last typed character clears it; it gates both
    /// typing and time accumulation in Update.
    /// </summary>
    private bool IsQuestionAnimStart = false;
    private float Counter_Time;
    private int Counter_Question;
    private string Str_Question;
    private Answer[] AnswerArray;

    public void Init ()
    {
        Panel_Quiz.transform.localScale = new Vector3(Panel_Quiz.transform.localScale.x, 0, Panel_Quiz.transform.localScale.z);
        Panel_Ans_0.GetComponent<CanvasGroup>().alpha = 0;
        Panel_Ans_1.GetComponent<CanvasGroup>().alpha = 0;
        Panel_Ans_2.GetComponent<CanvasGroup>().alpha = 0;

        Str_Question = mEventQuiz.question;
        AnswerArray = mEventQuiz.answers;

        // Entries 0 and 1 are read without a length check, so answers must hold at least two
        // elements; a null entry takes the empty-string path.
        if(AnswerArray[0] != null) // 答案為空不開啟
            SetAnswerBox(AnswerArray[0].answer, Text_Ans_0, Panel_Ans_0);
        else
            SetAnswerBox("", Text_Ans_0, Panel_Ans_0);

        if(AnswerArray[1] != null) // 答案為空不開啟
            SetAnswerBox(AnswerArray[1].answer, Text_Ans_1, Panel_Ans_1);
        else
            SetAnswerBox("", Text_Ans_1, Panel_Ans_1);

        // A third answer is optional; with only two entries panel 2 is hidden.
        if(AnswerArray.Length > 2){
            if(AnswerArray[2] != null) // 答案為空不開啟
                SetAnswerBox(AnswerArray[2].answer, Text_Ans_2, Panel_Ans_2);
            else
                SetAnswerBox("", Text_Ans_2, Panel_Ans_2);
        }
        else
            SetAnswerBox("", Text_Ans_2, Panel_Ans_2);

        MainAnimation();
    }

    private void SetAnswerBox(string mStr, Text mText, GameObject mObject)
    {
        // An empty string only deactivates the panel and leaves its text and sprite as they were.
        if(mStr != ""){
            mObject.SetActive(true);
            mText.text = mStr;
            if(mStr.Length > AnswerOnelineWordcount)
                mObject.GetComponent<Image>().sprite = AnsBox_Big;
            else
                mObject.GetComponent<Image>().sprite = AnsBox_Small;
        }
        else{
            mObject.SetActive(false);
        }
    }

    public void MainAnimation()
    {
        // INIT
        Text_Quiz_Size.text = "";
        Text_Quiz_Real.text = "";

        // SETTING BUFFER TEXT
        Text_Quiz_Size.text = Str_Question;

        // OPEN PANEL
        Panel_Quiz.transform.DOScaleY(0, 0);
        // Typing begins only once the panel reaches full height, 0.3 s after this call.
        Panel_Quiz.transform.DOScaleY(1, 0.3f).OnComplete(() =>{
            IsQuestionAnimStart = true;
            Counter_Question = 0;
        });
    }

    private void Update() 
    {
        // The timer is tested before deltaTime is added, so at most one character appears per
        // frame: at 60 fps each frame adds about 0.0167 s, past the 0.01 s threshold, and a
        // 30-character question takes about 30 frames, roughly half a second.
        if(Counter_Time >= 0.01 && IsQuestionAnimStart){
            if(Counter_Question < Str_Question.Length)
            {
                Text_Quiz_Real.text += Str_Question[Counter_Question];
                Counter_Question ++;

                // Dropping the flag here stops the timer from growing, so it stays at zero until
                // typing restarts.
                if(Counter_Question == Str_Question.Length){
                    AnswerAnimation0();
                    IsQuestionAnimStart = false;
                    Counter_Question = 0;
                    Counter_Time = 0f;
                }
            }
            Counter_Time = 0f;
        }

        if(IsQuestionAnimStart)
            Counter_Time += Time.deltaTime;
    }

    public void AnswerAnimation0()
    {
        // All three scales go to zero before any panel turns opaque, so panels 1 and 2 stay
        // invisible until their own tweens grow them.
        Panel_Ans_0.transform.localScale = Vector3.zero;
        Panel_Ans_1.transform.localScale = Vector3.zero;
        Panel_Ans_2.transform.localScale = Vector3.zero;
        Panel_Ans_0.GetComponent<CanvasGroup>().alpha = 1f;
        Panel_Ans_0.transform.DOScale(new Vector3(1f, 1f), 0.3f).SetEase(EaseType).OnComplete(()=>{
            AnswerAnimation1();
        });
    }

    public void AnswerAnimation1()
    {
        Panel_Ans_1.GetComponent<CanvasGroup>().alpha = 1f;
        Panel_Ans_1.transform.DOScale(new Vector3(1f, 1f), 0.3f).SetEase(EaseType).OnComplete(()=>{
            AnswerAnimation2();
        });
    }

    public void AnswerAnimation2()
    {
        Panel_Ans_2.GetComponent<CanvasGroup>().alpha = 1f;
        Panel_Ans_2.transform.DOScale(new Vector3(1f, 1f), 0.3f).SetEase(EaseType);
    }
}
