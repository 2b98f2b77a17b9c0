/*
 * Starts the resident run-state, destroy and web-request listeners once; any later call returns at
 * the flag.
 */
namespace Tool.Utils
{
    /// <summary>
    /// 自动初始化常驻的监听对象,多次调用只执行一次
    /// </summary>
    public static class UtilsInit
    {
        static bool mIsInited;

        public static void AutoRunInit()
        {
            if (mIsInited) return;
            // The flag is set before the calls, so a re-entrant call made during them returns
            // early.
            mIsInited = true;
            ListenGameRunState.AutoInit();
            ListenGameBeDestroy.AutoInit();
            MUniRxWWWRequest.AutoInit();
        }
    }
}
