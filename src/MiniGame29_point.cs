/*
 * Lets the player drag one point inside a circle of radius maxArea around center, and reports the
 * end of each drag through the callback given to Init.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class MiniGame29_point : MonoBehaviour, IDragHandler, IEndDragHandler
{
    [SerializeField]
    private RectTransform center;
    [SerializeField]
    private MiniGame29_3 _miniGame293;

    private Action DragCallBack;

    public RectTransform rect;
    private Vector3 posDeviation;

    public void Init(Action dragCallBack, Vector3 posDeviation)
    {
        DragCallBack = dragCallBack;
        this.posDeviation = posDeviation;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The mouse position minus the offset from Init is compared directly with anchored
        // positions.
        Vector3 pos = Input.mousePosition - posDeviation;
        // Outside the circle the point is pulled onto its edge in the same direction: centre
        // (0,0), maxArea 100 and pos (300,400) give (60,80).
        if (Vector3.Distance(pos, center.anchoredPosition) > _miniGame293.maxArea)
        {
            Vector3 v3 = V2ToV3(center.anchoredPosition);
            rect.anchoredPosition = (pos - v3).normalized * _miniGame293.maxArea + v3;
        }
        else
        {
            rect.anchoredPosition = pos;
        }
    }

    private Vector3 V2ToV3(Vector2 pos)
    {
        return new Vector3(pos.x, pos.y);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        DragCallBack?.Invoke();
    }
    
    public Vector2 ancPos
    {
        get
        {
            return rect.anchoredPosition;
        }
    }
}
