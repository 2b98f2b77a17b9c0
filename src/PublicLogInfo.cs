/// <summary>
/// 本地日志:友盟事件同时记录在本地(GameLoginfoMgr)
/// </summary>
public static class PublicLogInfo
{
    public static void Init()
    {
        GameLoginfoMgr.AutoInit();
    }

    public static void SaveUmeng(string id, string table)
    {
        // A null table logs the id alone; otherwise "id:table".
        GameLoginfoMgr.Instance.AddUmengInfo(table == null ? id : id + ":" + table);
    }
}
