/*
 * Carries one reward's name and sprite, plus an optional callback that reports which award button
 * was pressed.
 */
using System;
using UnityEngine;

public class AwardData
{
    public string rewardName;
    public Sprite rewardSprite;
    public Action<ClickType> mClickAction;
    public AwardData(string str, Sprite sprite, Action<ClickType> callBack = null)
    {
        rewardName = str;
        rewardSprite = sprite;
        mClickAction = callBack;
    }

    public enum ClickType
    {
        CloseBtn,
        knowBtn,
       
        adGetBtn,
    }
}
