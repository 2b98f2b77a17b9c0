/// <summary>
/// 本地数据与服务器数据同步
/// </summary>
public interface IServerDataMgr
{
    /// <summary>
    /// Both copies are passed as object, so an implementation must cast them to its own data types.
    /// </summary>
    void LocalDataSameServerData(object localData, object serverData);

    void PullDataFromServer();

    void PushDataToServer(object data);
}
