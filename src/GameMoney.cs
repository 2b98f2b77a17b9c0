/*
 * Keeps one float balance in PlayerPrefs; Add and Sub write the new total and push the reread
 * value through MoneySender, which starts from the stored balance.
 */
using UnityEngine;
using UniRx;

public class GameMoney
{
    const string MoneyKey = "GameMoney_key";

    static float Money
    {
        get
        {
            return PlayerPrefs.GetFloat(MoneyKey);
        }
        set {
            PlayerPrefs.SetFloat(MoneyKey,value) ;
            MoneySender.Value = Money;
        } }
    public static ReactiveProperty<float> MoneySender = new ReactiveProperty<float>(Money);

    public static void Add(float value) {
        Money += value;
    }

    public static void Sub(float value)
    {
        Money -= value;
    }
}
