/*
 * Persists an integer coin count in PlayerPrefs, where a missing key reads as 0; Add and Sub
 * rewrite it and push the reread total to GameRedCoinsSender, which starts from the stored count.
 */
using UnityEngine;
using UniRx;

public class GameRedCoin
{
    const string key = "GameRedCoins_key";

    static int CoinsValue
    {
        get
        {
            return PlayerPrefs.GetInt(key);
        }
        set
        {
            PlayerPrefs.SetInt(key,value);
            GameRedCoinsSender.Value = CoinsValue;
        }
    }

    public static ReactiveProperty<int> GameRedCoinsSender = new ReactiveProperty<int>(CoinsValue);

    public static void Add(int value) {
        CoinsValue += value;
    }

    public static void Sub(int value)
    {
        CoinsValue -= value;
    }
}
