/*
 * Keeps the workers' current speed as a reactive value, from the saved speed level and the active
 * boost type. Both update methods recompute the level ratio. UpdateSpeedType also switches the
 * boost and sets WorkerIsSpeedUping for any boost other than Defalut.
 */
using UnityEngine;
using UniRx;
public class WorkerSpeedControl
{
    public float SpeedRotio { get; private set; } = 1;

    public enum SpeedUpType {
        Defalut,           // 默认
        ClickScreen,       // 点击获得
        VideoBuff,         // 视频获得
        GoHome,            // 回家获得
    }

    public SpeedUpType MSpeedUpType { get; private set; } = SpeedUpType.Defalut;

    public ReactiveProperty<float> WorkerNowSpeed = new ReactiveProperty<float>();
    private float mWorkerDefalutSpeed = 5;
    public ReactiveProperty<bool> WorkerIsSpeedUping = new ReactiveProperty<bool>(false);

    public WorkerSpeedControl()
    {
        mWorkerDefalutSpeed = MainGame.Instance.WorkerSpeedDefaultValue;
        UpdateWorkerDefalutSpeed();
    }

    public void UpdateWorkerDefalutSpeed()
    {
        int mSpeedLevel = GameDataMgr.Simple.Data.SpeedLevel;
        // 计算加速后的速度
        SpeedRotio = 1 + 0.01f * (mSpeedLevel - 1);
        float Speed = mWorkerDefalutSpeed * SpeedRotio;
        // While a boost is active only the ratio changes; the boosted speed stays until the next
        // type change.
        if (MSpeedUpType == SpeedUpType.Defalut)
        {
            WorkerNowSpeed.Value = Speed;
        }

    }


    public void UpdateSpeedType(SpeedUpType mType)
    {
        int mSpeedLevel = GameDataMgr.Simple.Data.SpeedLevel;
        // 计算加速后的速度
        SpeedRotio = 1 + 0.01f * (mSpeedLevel - 1);
        float Speed = mWorkerDefalutSpeed * SpeedRotio;

        // Repeating the current type returns before any speed is pushed, even if the level
        // changed.
        if (MSpeedUpType == mType) return;

        if (mType == SpeedUpType.GoHome)
        {
            MSpeedUpType = mType;
        }
        else if (mType == SpeedUpType.Defalut)
        {
            MSpeedUpType = mType;
        }
        else
        {
            // ClickScreen never replaces an active VideoBuff, while VideoBuff, GoHome and Defalut
            // replace any other type.
            if (mType == SpeedUpType.ClickScreen && MSpeedUpType == SpeedUpType.VideoBuff) return;
            MSpeedUpType = mType;
        }

        // Multipliers over the level speed are ClickScreen 5 up to making level 3 and 3 after it,
        // VideoBuff 5 and GoHome 10; with a level speed of 5.5, GoHome gives 55.
        switch (MSpeedUpType)
        {
            case SpeedUpType.Defalut:
                WorkerNowSpeed.Value = Speed;
                break;
            case SpeedUpType.ClickScreen:
                if (GameDataMgr.Simple.MakingLevel <= 3)
                {
                    WorkerNowSpeed.Value = Speed * 5;
                }
                else {
                    WorkerNowSpeed.Value = Speed * 3;
                }
                break;
            case SpeedUpType.VideoBuff:
                WorkerNowSpeed.Value = Speed * 5;
                break;
            case SpeedUpType.GoHome:
                WorkerNowSpeed.Value = Speed * 10;
                break;
            default:
                break;
        }

        if (MSpeedUpType != SpeedUpType.Defalut)
        {
            WorkerIsSpeedUping.Value = true;
        }
        else
        {
            WorkerIsSpeedUping.Value = false;
        }
    }


}
