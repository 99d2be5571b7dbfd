/*
 * Shows one news entry: another script fills Title and Content, and Start copies them into the two
 * Text labels once, so later changes to the strings are not shown.
 */
using UnityEngine;
using UnityEngine.UI;
public class BreakingNewsItemReceiver : MonoBehaviour
{
    #region Variable
    /* Object */
    [Header("Object")]
    public Text Text_Title;
    public Text Text_Content;

    /* Resource */
    [Header("Resource")]
    [HideInInspector]
    public string Title;//新聞欄位
    [HideInInspector]
    public string Content;//新聞欄位
    #endregion

    private void Start()
    {
        Text_Title.text = Title;
        Text_Content.text = Content;
    }

    private void Update()
    {

    }
}
