/// <summary>
/// Holds one shared EasyExcel.EEDataManager, created with a null argument and loaded on the first
/// read of EffDataMgr; Init always rebuilds and reloads it.
/// </summary>
public static class EasyExcelExtension
{
    static EasyExcel.EEDataManager mEffDataMgr;
    public static EasyExcel.EEDataManager EffDataMgr
    {
        get
        {
            if (mEffDataMgr == null)
            {
                mEffDataMgr = new EasyExcel.EEDataManager(null);
                mEffDataMgr.Load();
            }
            return mEffDataMgr;
        }
    }


    public static void Init()
    {
        mEffDataMgr = new EasyExcel.EEDataManager(null);
            mEffDataMgr.Load();
    }
}
