/*
 * None is the first member, so a default value names no field.
 */
namespace WeXin
{
    /// <summary>
    /// 提交到服务器的数值类型,按名字发送
    /// </summary>
    public enum PushGameInfoType
    {
        None,
        loginDay,
        loginType,
        userLevel,
        videoNum,
        gateLevel,
        hongbaoCoin,
    }
}
