using UnityEngine;

//1. 随机id
public static class Random_ID
{
    /// <summary>
    /// Builds an ID of the given number of random decimal digits and draws again whenever the
    /// result equals haveID.
    /// </summary>
    public static string GetRandomID(int digits,string haveID = null)
    {
        string str = null;
        for (int index = 0; index < digits; index++)
        {
            str += Random.Range(0, 10);
        }
        if (haveID!= null && str == haveID)
        {
            str = GetRandomID(digits,haveID);
        }
        return str;
    }
}
