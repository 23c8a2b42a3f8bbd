/*
 * Checks a drag-the-points untangling puzzle. Every point gets CheckSuccess as its end-of-drag
 * callback, and CheckSuccess tests pairs of lines for a crossing using the points' current
 * anchored positions. If no tested pair crosses, the stage is won and the game closes. The
 * crossing test works on the two segments' direction vectors and 2D cross products.
 */
using System.Collections.Generic;
using Escape.Core;
using UnityEngine;

public class MiniGame29_3 : MiniGame
{
    /// <summary>
    /// 每个拖拽点
    /// </summary>
    [SerializeField] private List<MiniGame29_point> points;

    /// <summary>
    /// 每两个点连一条线
    /// </summary>
    [SerializeField] private List<MiniGame29_line> lines;

    /// <summary>
    /// 是否开启
    /// </summary>
    private bool running;
    
    /// <summary>
    /// 最大移动范围
    /// </summary>
    [SerializeField] public float maxArea;
    
    public override void Init()
    {
        base.Init();
        foreach (var point in points)
        {
            // The screen centre is the offset each point subtracts from the mouse position while
            // dragging; Screen.width / 2 is integer division.
            point.Init(CheckSuccess, new Vector3(Screen.width / 2, Screen.height / 2));
        }
    }

    public override void Open()
    {
        base.Open();
        running = true;
    }

    public override void Close()
    {
        base.Close();
        running = false;
    }

    private void CheckSuccess()
    {
        // Visits each unordered pair once, e.g. 4 lines give 6 pairs; the first crossing found
        // returns without winning.
        for (int i = 0; i < lines.Count - 1; i++)
        {
            for (int j = i + 1; j < lines.Count; j++)
            {
                MiniGame29_point x1 = lines[i].point1;
                MiniGame29_point x2 = lines[i].point2;
                MiniGame29_point y1 = lines[j].point1;
                MiniGame29_point y2 = lines[j].point2;

                // Lines that share an endpoint touch at that point and would count as crossing, so
                // such pairs are skipped.
                if (x1 == y1 || x1 == y2 || x2 == y1 || x2 == y2)
                {
                    continue;
                }
                if(IsSegmentIntersectionWithSegment(x1.ancPos, x2.ancPos, y1.ancPos, y2.ancPos))
                {
                    return;
                }
            }
        }
        Win();
    }

    private void Win()
    {
        StageBase.Instance.Win();
        Close();
    }
    
    // 判断两条线段是否相交
    public static bool IsSegmentIntersectionWithSegment(Vector2 segment0Start, Vector2 segment0End, Vector2 segment1Start, Vector2 segment1End)
    {
        var p0 = segment0End - segment0Start;
        var p1 = segment1End - segment1Start;
        var v1 = segment1Start - segment0Start;

        var cross = p0.x * p1.y - p0.y * p1.x;
        var cross1 = v1.x * p0.y - v1.y * p0.x;

        // When cross is within minValue of 0 the segments are treated as parallel, and the result
        // is true only when cross1 is also near 0, meaning they are collinear, whether or not they
        // overlap.
        if (IsApproximately(cross, 0))
        {
            return IsApproximately(cross1, 0);
        }

        // out0 and out1 are the positions along segment 0 and segment 1 where the two lines meet;
        // both inside [0, 1], ends included, means the segments touch. Example: (0,0)-(2,2) and
        // (0,2)-(2,0) give cross -8, cross1 -4, out0 0.5 and out1 0.5.
        var out0 = (v1.x * p1.y - v1.y * p1.x) / cross;
        var out1 = cross1 / cross;

        //非平行线段
        return out0 >= 0 && out0 <= 1 && out1 >= 0 && out1 <= 1;
    }

    /// <summary>
    /// Absolute tolerance used by the two-argument IsApproximately.
    /// </summary>
    static double minValue = 1;
    public static bool IsApproximately(double a, double b)
    {
        return IsApproximately(a, b, minValue);
    }

    public static bool IsApproximately(double a, double b, double dvalue)
    {
        double a_b = a - b;
        return a_b >= -dvalue && a_b <= dvalue;
    }

    /// <summary>
    /// 线条结构体
    /// </summary>
    public struct Line
    {
        public Vector2 A;
        public Vector2 B;
    }

    /// <summary>
    /// 中垂线结构体
    /// </summary>
    private struct PerpendicularBisector
    {
        /// <summary>
        /// 当AB在一条水平线上时
        /// </summary>
        public bool ver;
        
        /// <summary>
        /// 当AB在一条垂直线上时
        /// </summary>
        public bool hor;
        
        /// <summary>
        /// 中垂线上的某一点
        /// </summary>
        public float x;
        /// <summary>
        /// 中垂线上的某一点
        /// </summary>
        public float y;
        /// <summary>
        /// 中垂线的k参数
        /// </summary>
        public float k;
        /// <summary>
        /// 中垂线的b参数
        /// </summary>
        public float b;
    }
}
