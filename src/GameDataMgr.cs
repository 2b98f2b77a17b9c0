/*
 * Creates the four global save-data stores. Each constructor loads its data, so Init must run
 * before any of these fields are read.
 */
using UnityEngine;

public class GameDataMgr
{
    public static Simple Simple;
    public static Complex Complex;

    public static Simple_Day SimpleDay;
    public static Complex_Day CompleDay;
    public static void Init()
    {
        IDebug.Log("GameDataMgr.Init");
        Simple = new Simple();
        Complex = new Complex();
        SimpleDay = new Simple_Day();
        CompleDay = new Complex_Day();
    }
}
