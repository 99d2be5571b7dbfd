/*
 * Defines quiz data assets: each NormalQuiz holds an id, a question and an array of Answer
 * entries, each with three effect values and two feedback strings.
 */
using UnityEngine;
using DG.Tweening;
[System.Serializable]
public class Answer
{
    public string answer;
    public ValueType supporter;
    public ValueType voterate;
    public ValueType funds;
    public string goodfeedback;
    public string badfeedback;
}

[CreateAssetMenu(fileName = "NormalQuiz", menuName = "Quiz/Normal", order = 1)]
public class NormalQuiz : ScriptableObject
{
    public int id;
    public string question;
    public Answer[] answers;
}
