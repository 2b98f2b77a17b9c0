/// <summary>
/// 分红数据管理
/// </summary>
public class GameShareRedDataMgr
{
    /// <summary>
    /// 玩家达到该等级显示分红入口
    /// </summary>
    const int OpenGameLevel = 2;
    /// <summary>
    /// Creating the manager loads the saved data straight away through the GameShareRedData
    /// constructor.
    /// </summary>
    public GameShareRedData ShareRedData = new GameShareRedData();

    /// <summary>
    /// 有可领取的分红或奖杯
    /// </summary>
    public bool IsShowTip
    {
        get
        {
            // A level at Achieve has been reached but not claimed, which is enough to show the
            // tip.
            foreach (var item in ShareRedData.mShareRedData.Dic_GetState)
            {
                if (item.Value == GameShareRedData.GetState.Achieve)
                {
                    return true;
                }
            }
            return ShareRedData.mShareRedData.TrophyRemains > 0;
        }
    }

    public bool IsActiveGameShareEnterBtn(int gameLevel)
    {
        // For example, gameLevel 2 or above shows the entry button, and 1 hides it.
        return gameLevel >= OpenGameLevel;
    }
}
