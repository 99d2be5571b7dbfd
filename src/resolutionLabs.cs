/*
 * Logs the height of this object's RectTransform rect once at start.
 */
using UnityEngine;

public class resolutionLabs : MonoBehaviour {
    RectTransform PanelTest;
	void Start () {
    Debug.Log(GetComponent<RectTransform>().rect.height);
    }
	
	void Update () {
		
	}
}
