/*
 * Makes a UI object draggable. Pointer down records the offset between the object and the cursor.
 * Each drag event tweens the object to the cursor plus that offset over 0.05 seconds, and release
 * eases it there over 2.2 seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class DragDropScene : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{

    private float xValue;
    private float yValue;
    public void OnDrag(PointerEventData eventData)
    {
        GetComponent<RectTransform>().pivot.Set(0, 0);
        Vector3 mouseFollowPos = new Vector3(Input.mousePosition.x + xValue, Input.mousePosition.y + yValue);

        Debug.Log(mouseFollowPos);

        // Stopping the running move first keeps tweens from stacking up as drag events arrive.
        transform.DOPause();
        transform.DOKill();
        transform.DOMove(mouseFollowPos, 0.05f).SetEase(Ease.Linear);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Vector3 objectPosition = this.transform.position;
        Vector3 mousePosition = Input.mousePosition;
        xValue = objectPosition.x - mousePosition.x;
        yValue = objectPosition.y - mousePosition.y;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Vector3 mouseFollowPos = new Vector3(Input.mousePosition.x + xValue, Input.mousePosition.y + yValue);
        
        transform.DOMove(mouseFollowPos, 2.2f).SetEase(Ease.OutExpo);
    }
}
