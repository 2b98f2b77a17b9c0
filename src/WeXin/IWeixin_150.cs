/*
 * Contract for the WeChat backend: anonymous and WeChat login, a login-state query, pushing a
 * typed game value, withdrawal by key and fetching withdrawal history, each reporting through
 * callbacks.
 */
using System;
namespace WeXin
{
    public interface IWeixin_150
    {
        void AnonymousLogin(WeChat_AndroidHelps.Callback callback, WeChat_AndroidHelps.Callback faild);
        void IsWeixinLogin(Action<bool> callback);
        void Login(WeChat_AndroidHelps.Callback callback, WeChat_AndroidHelps.Callback faild);
        void PushGameInfo(PushGameInfoType PushType, int typeVaue, string gamedata, Action<bool> pushState, Action<string> faildMessage = null);
        void WeixinTixian(string key, Action<bool> State, Action<ErrorCode> errorcode);
        void WeixinTixianHistory(Action<Root_Hisotry> succCallback, Action<string> faildInfo);
    }
}
