using UnityEngine;

/// <summary>
/// This lets event questions be created as assets from the Create menu under Quiz/Event.
/// </summary>
[CreateAssetMenu(fileName = "EventQuiz", menuName = "Quiz/Event", order = 2)]
public class EventQuiz : ScriptableObject
{
    public int id;
    public string question;
    public Answer[] answers;
}
