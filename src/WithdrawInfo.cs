/// <summary>
/// 提现档位信息
/// </summary>
public class WithdrawInfo
{
    /// <summary>
    /// 是否已提现
    /// </summary>
    public bool IsWithdrawed;
    /// <summary>
    /// 提现金额
    /// </summary>
    public float value;
}
