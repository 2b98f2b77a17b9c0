/// <summary>
/// 面板类型,顺序同UIPanelManager的路径表
/// </summary>
public enum PanelType
{
    /// <summary>
    /// Values are numbered by position, so inserting or reordering shifts the number of every later
    /// panel.
    /// </summary>
    MainPanel,
    SignPanel,
    BuildToolPanel,
    MapPanel,
    LoadScensePanel,
    ScensePreviewPanel,
    OrnamentPanel,
    LottryPanel,
    SurprisePanel,
    ExitGamePanel,
    WithdrawPanel,
    SettingPanel,
    RedPanel,
    PublickDirPanel,
    AwardPanel,
    WinPanel,
    LevelUpPanel,
    EnterDayRewardPanel,
    GuidePanel,
    GameQA,
    TemporaryPanel,
    GameShareRed,
    BuildPreviewPanel,
    WithdrawSuccessPanel,
    WithdrawSignPanel,
    OnLineGetRmbPanel,
    CunqianguanPanel,
    GameWithdrawLogPanel,
}
