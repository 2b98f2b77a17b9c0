/*
 * Copies the inspector toggles into static properties in Awake. Test mode also turns logging on
 * and ads off; otherwise logging goes off and ads on. GetLog mirrors IsWSBGT and picks LogFit's
 * sprite.
 */
using UnityEngine;

/// <summary>
/// 游戏开关
/// </summary>
public class GameSwitch : MonoBehaviour
{
    public static bool GetTestModel { get; private set; }
    /// <summary>
    /// 当前使用的LOG
    /// </summary>
    public static bool GetLog { get; private set; }

    /// <summary>
    /// 是否为测试
    /// </summary>

    [Header("是否为测试模式")]
    public bool IsTestModel = true;

    /// <summary>
    /// 当前游戏版本
    /// </summary>

    [Header("游戏版本类型")]
    public bool IsWSBGT = true;

    private void Awake()
    {
        GetTestModel = IsTestModel;
        GetLog = IsWSBGT;
        if (IsTestModel)
        {
            IDebug.IsOpenLog = true;
            GameAdControl.IsCloseAD = true;
        }
        else
        {
            IDebug.IsOpenLog = false;
            GameAdControl.IsCloseAD = false;
        }
    }


}
