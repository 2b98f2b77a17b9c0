/*
 * Scene test that resamples the curve from the Inspector's control points every frame and draws it
 * with gizmos, with red lines joining the control points and white lines joining the samples.
 */
using System.Collections.Generic;
using UnityEngine;

public class Test_Bezier : MonoBehaviour
{
    #region  递归解法
    //绘制的点的数目
    public int BezierPointsN = 10;
    public List<Vector2> BezierPoints;
    //多个控制点数组
    public List<Vector2> Points;
    void Update()
    {
        BezierPoints.Clear();
        BezierPoints = Bezier.AllPoint(BezierPointsN, Points);
    }
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        for (int i = 0; i < Points.Count - 1; i++)
        {
            Gizmos.DrawLine(Points[i], Points[i + 1]);
        }

        Gizmos.color = Color.white;
        // Since sampling stops before t = 1, the white line ends short of the last control point.
        for (int i = 0; i < BezierPoints.Count - 1; i++)
        {
            Gizmos.DrawLine(BezierPoints[i], BezierPoints[i + 1]);
        }


    }
    #endregion
}
