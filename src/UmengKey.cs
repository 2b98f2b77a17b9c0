/*
 * Constant event ids for counting red-envelope panel shows and clicks.
 */
using UnityEngine;


//友盟统计
public class UmengKey 
{
    #region 弹出红包界面

    public const string Red_66 = "66yuan_show";
    #endregion


    #region 免费拿红包界面

    public const string Red_66_click = "66yuan_tx";
    #endregion
}
