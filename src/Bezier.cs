/*
 * Samples a Bezier curve of any degree into a list of points, taking each point's position from
 * DrawBezierAndB.Bezier.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 说明:注意点的数目为n+1
/// </summary>
public static class Bezier
{
    /// <summary>
    /// 绘制的点的数目
    /// </summary>  
    public static List<Vector2> AllPoint(int BezierPointsN, List<Vector2> Points)
    {
        List<Vector2> BezierPoints = new List<Vector2>();
        for (int i = 0; i < BezierPointsN; i++)
        {
            // t is i/N for i from 0 to N-1, so N = 10 gives 0, 0.1 … 0.9 and never reaches 1, and
            // the degree is the control point count minus one. An N of zero or less gives an empty
            // list.
            BezierPoints.Add(DrawBezierAndB.Bezier(i / (float)BezierPointsN, Points.Count - 1, Points));
        }
        return BezierPoints;
    }
}
