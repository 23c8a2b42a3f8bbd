/*
 * Stretches a UI line image between two draggable points every frame and exposes their positions
 * as a MiniGame29_3.Line.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGame29_line : MonoBehaviour
{
    /// <summary>
    /// AB点
    /// </summary>
    [SerializeField] 
    public MiniGame29_point point1;
    [SerializeField] 
    public MiniGame29_point point2;
    
    /// <summary>
    /// UI中的线条
    /// </summary>
    [SerializeField] private Image line;

    // Update is called once per frame
    void Update()
    {
        DrawLine();
    }

    public MiniGame29_3.Line GetLine()
    {
        return new MiniGame29_3.Line()
        {
            A = point1.rect.anchoredPosition,
            B = point2.rect.anchoredPosition
        };
    }
    
    private void DrawLine()
    {
        if (point1 == null || point2 == null) 
        {
            return;
        }
        
        // The image's height carries the distance between the points and its width is fixed at 10,
        // with its centre placed at their midpoint.
        float ab = Vector3.Distance(point1.rect.anchoredPosition, point2.rect.anchoredPosition);
        line.rectTransform.sizeDelta = new Vector2(10, ab);
        line.rectTransform.anchoredPosition = (point1.rect.anchoredPosition + point2.rect.anchoredPosition) / 2f;
        
        Vector2 dir = point1.rect.anchoredPosition - point2.rect.anchoredPosition;
        // Atan2 gives the angle of the point2-to-point1 direction from the x axis; adding 90 turns
        // the image's vertical length onto that direction, e.g. dir (10, 0) gives 0 + 90 = 90
        // degrees.
        float z = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(z + 90, Vector3.forward);
    }
}
