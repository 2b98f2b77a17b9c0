/*
 * Groups constant string keys, each commented with the screen and the moment it names. Because
 * they are const, their values are compiled into each caller.
 */
using UnityEngine;

public class AdKey_Init
{
    public const string Box_NoAdClose = "box_close_half";//宝箱-未看广告关闭
    public const string Box_ClickAdAfter = "box_hbshow_half";//宝箱-点击广告后显示

    public const string Ornament_NoAdClose = "zs_close_half";//宝石-未看广告关闭
    public const string Ornament_ClickAdAfter = "zs_open_half";//宝石-点击广告后显示

    public const string LvUp_NoAdClose = "grhbclose_half";//人物升级-未看广告关闭
    public const string LvUp_ClickAdAfter = "grhbopen_half";//人物升级-点击广告后显示

    public const string LvGold_NoAdClose = "levelup_gold_half";//用户等级升级黄金奖励

    public const string Cunqianguang_Close = "cqg_close_half";//存钱罐界面--未看广告关闭 1/2概率
}
