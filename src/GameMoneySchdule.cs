/*
 * Stores a float total in PlayerPrefs and republishes it on MoneySchdule after each Add or Sub;
 * MoneySchdule starts at 0, not the stored total, until the first change.
 */
using UniRx;
using UnityEngine;

public class GameMoneySchdule
{
    const string key = "GameMoneySchdule_key";
    public static ReactiveProperty<float> MoneySchdule = new ReactiveProperty<float>();

    static float mMoneySchdule
    {
        get
        {
            return PlayerPrefs.GetFloat(key);
        }
        set
        {
            PlayerPrefs.SetFloat(key, value);
            MoneySchdule.Value = mMoneySchdule;
        }
    }

    public static void Add(float value) {
        mMoneySchdule += value;
    }

    public static void Sub(float value)
    {
        mMoneySchdule -= value;
    }
}
