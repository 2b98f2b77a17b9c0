/*
 * Subscribes to building progress and passes every nonzero multiple of ten percent, tagged with
 * the current making level, to CountOnPeoples.
 */
using UniRx;

public class GameUmengData
{

    /// <summary>
    /// 修建进度info
    /// </summary>
    public static void UmengData_BrickSchdule()
    {
        Singlton<GameBuildingMgr>.Instance.BuildingSchdule.Subscribe(value =>
        {
            if (value > 0 && value % 10 == 0)
            {
                UmengDisMgr.Instance.CountOnPeoples("level_pgs", string.Format("{0}_{1}", GameDataMgr.Simple.MakingLevel, value));
            }
        });
    }
}
