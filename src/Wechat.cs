/*
 * Singleton bridge that calls named Android functions through AndroidControl.Call. For calls that
 * return a result, it first installs success and fail callbacks on WeChat_AndroidHelps. Those
 * callbacks are single shared slots, so starting one request replaces the handlers of any request
 * still waiting. Share_Web sets no callbacks and leaves the previous ones in place. The static
 * using brings in the Callback delegate type.
 */
using static WeChat_AndroidHelps;

/// <summary>
/// 微信安卓接口:调用安卓端微信SDK与账号服务器,结果回调到WeChat_AndroidHelps
/// </summary>
public class Wechat
{
    private static Wechat mInstance;

    public static Wechat Instance
    {
        get { if (mInstance == null) { mInstance = new Wechat(); } return mInstance; }
    }

    private Wechat()
    {
    }

    /// <summary>
    /// Arguments are packed in order into params and handed on as the native function expects them.
    /// </summary>
    private void Call(string funcName, params object[] args)
    {
        AndroidControl.Call(funcName, args);
    }

    /// <summary>
    /// Runs before Call in each method, so a fast reply never reaches the previous request's
    /// handlers.
    /// </summary>
    private void SetCallback(Callback complete, Callback faild)
    {
        WeChat_AndroidHelps.Instance.CompleteCallback = complete;
        WeChat_AndroidHelps.Instance.FaildCallback = faild;
    }

    public void CallAndroidFunc(string funcName)
    {
        Call(funcName);
    }

    public void CallAndroidFunc(string funcName, string key)
    {
        Call(funcName, key);
    }

    public void CallAndroidFunc(string funcName, string type, int value, string gameData)
    {
        Call(funcName, type, value, gameData);
    }

    public void CallAndroidFunc2(string funcName, string key, float value)
    {
        Call(funcName, key, value);
    }

    public void Withdraw(int coin, Callback success, Callback fail)
    {
        SetCallback(success, fail);
        // The coin amount is passed as an int argument.
        Call("WeixinWithdraw", coin);
    }

    public void WithdrawHistory(Callback complete, Callback onfaild)
    {
        SetCallback(complete, onfaild);
        Call("WeixinTixianHistory");
    }

    public void Share_Text(string dir, Callback complete, Callback onfaild)
    {
        SetCallback(complete, onfaild);
        Call("WeixinShareText", dir);
    }

    public void Share_Web(string url, string tittle, string dir, int shareType)
    {
        Call("WeixinShareWeb", url, tittle, dir, shareType);
    }

    public void CleanServerCoinData(Callback succ, Callback onfaild)
    {
        SetCallback(succ, onfaild);
        Call("CleanServerCoinData");
    }
}
