/*
 * Evaluates an n-degree Bezier curve at t as the Bernstein-weighted sum of the first n+1 points.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// n阶贝塞尔曲线(伯恩斯坦多项式),用Points的前n+1个点
/// </summary>
public static class DrawBezierAndB
{
    public static Vector2 Bezier(float t, int n, List<Vector2> Points)
    {
        Vector2 point = Vector2.zero;
        float c = 1;//组合数C(n,i)
        for (int i = 0; i <= n; i++)
        {
            point += Points[i] * (c * Mathf.Pow(1 - t, n - i) * Mathf.Pow(t, i));
            // Moves c from C(n,i) to C(n,i+1); for n = 3 it runs 1, 3, 3, 1.
            c = c * (n - i) / (i + 1);
        }
        return point;
    }
}
