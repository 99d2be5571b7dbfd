/*
 * Adds up the preferred widths of GO's first two children with its layout spacing and left
 * padding, and logs the total width one item takes.
 */
using UnityEngine;

public class BorderLabs : MonoBehaviour {
    public float rightBorder;
    public float topBorder;
    public float downBorder;
    public float leftBorder;
    public GameObject GO;
    void Start () {
 
    }
    public void Test()
    {
        float value = 0;
        // Child 0 must carry an Image and child 1 a Text, or this lookup fails.
        value += GO.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().preferredWidth;
        value += GO.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().preferredWidth;
        value += GO.GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().spacing;
        value += GO.GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().padding.left;
        Debug.Log(value);
    }
}
