using UnityEngine;

/// <summary>
/// 初始化管理器
/// </summary>
public class InitMgr {

    /// <summary>
    /// Creating an instance runs no setup.
    /// </summary>
    public InitMgr()
    {
    }
}
