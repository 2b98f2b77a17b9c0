/// <summary>
/// 友盟统计:计数事件与计算事件
/// </summary>
public class UmengDisMgr
{
    private static UmengDisMgr mInstance;

    public static UmengDisMgr Instance
    {
        get { if (mInstance == null) { mInstance = new UmengDisMgr(); } return mInstance; }
    }

    //计数事件
    public void CountOnNumber(string id, string value = null)
    {
        // A null value sends an id-only event; otherwise id and value go through the two-argument
        // overload.
        if (value == null)
            GameAdControl.Instance.SendEvent(id);
        else
            GameAdControl.Instance.SendEvent(id, value);
    }

    //计算事件(人数)
    public void CountOnPeoples(string id, string value = null)
    {
        // Value is passed through even when it is null.
        GameAdControl.Instance.UMStatistics(id, value);
    }
}
