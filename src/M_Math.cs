/*
 * Solves the line through (x1,y1) and (x2,y2): GetY gives y at x3, and GetX gives x at y3.
 */
using System.Runtime.CompilerServices;

public static class M_Math
{
    private static int mNumber1 = 1234567;
    private static int mNumber2 = 2000000;

    public static float GetY(float x1, float y1, float x2, float y2, float x3)
    {
        // Example: (0,1) and (2,5) give slope 2 and intercept 1, so GetY with x3=3 returns 7.
        float b = ((y1 - y2) / (x1 - x2));
        float m = (y1 - (b * x1));
        return ((b * x3) + m);
    }

    public static float GetX(float x1, float y1, float x2, float y2, float y3)
    {
        float b = ((y1 - y2) / (x1 - x2));
        float a = (y1 - (b * x1));
        return ((y3 - a) / b);
    }
}
