/// <summary>
/// Lazily creates one shared WeXin.Weixin150 on the first read of Weixin150 and returns that same
/// instance afterwards.
/// </summary>
public class AndroidStudio_weixin
{
    static WeXin.IWeixin_150 mWeixin150;
    public static WeXin.IWeixin_150 Weixin150
    {
        get
        {
            if (mWeixin150 == null)
            {
                mWeixin150 = new WeXin.Weixin150();
            }
            return mWeixin150;
        }
    }
}
