/*
 * Singleton holding the SkipType enum, Default and DianWan.
 */
using UnityEngine;

public class SkipMgr : Singlton<SkipMgr>
{
    public enum SkipType
    {
        Default,
        DianWan,
    }
}
