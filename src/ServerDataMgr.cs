/*
 * A ServerDataMgr singleton whose IServerDataMgr methods all have empty bodies, so every call does
 * nothing.
 */
using UnityEngine;

public class ServerDataMgr : Singlton<ServerDataMgr>, IServerDataMgr
{
    public void LocalDataSameServerData(object localData, object serverData)
    {
    }

    public void PullDataFromServer()
    {
    }

    public void PushDataToServer(object data)
    {
    }
}
