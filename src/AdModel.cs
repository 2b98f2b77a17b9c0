/// <summary>
/// 后台配置的广告信息
/// </summary>
public class AdModel
{
    //不同红包界面的开启配置
    private bool m_IsRedEnvelope = false;
    /// <summary>
    /// 是否开启渠道特权减免
    /// </summary>
    private bool m_IsChannel = false;
    /// <summary>
    /// Plain flag with no logic of its own; IsLoad only reads and writes it, so callers decide what
    /// being loaded means.
    /// </summary>
    private bool m_IsLoad = false;

    public bool IsLoad
    {
        set { m_IsLoad = value; }
        get { return m_IsLoad; }
    }
    public bool IsRedEnvelope
    {
        set { m_IsRedEnvelope = value; }
        get { return m_IsRedEnvelope; }
    }
    public bool IsChannel
    {
        set { m_IsChannel = value; }
        get { return m_IsChannel; }
    }

    //SDK的配置模式
    string m_SDKInfo = "";
    /// <summary>
    /// Holds the SDK configuration string and starts as an empty string until a caller assigns it.
    /// </summary>
    public string SDKInfo
    {
        set { m_SDKInfo = value; }
        get { return m_SDKInfo; }
    }
}
