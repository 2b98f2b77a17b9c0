/*
 * Records, per level and step, whether a skin and its premium item are owned, as 1 or 0 in
 * PlayerPrefs.
 */
using UnityEngine;

public  class GameScenseOrnamentInfo : IGameScenseOrnamentInfo
{
    string mPremiumsKey = "premiums";
    public string Basekey => "GameScenseOrnamentInfo";

    /// <summary>
    /// 皮肤是否被拥有（拥有后可以控制使用与否）
    /// </summary>
    /// <returns></returns>
    public bool IsGet(int leve, int schdule)
    {
        // Only a stored 1 counts as owned; an unset key reads 0.
        if (PlayerPrefs.GetInt(GetPrefabKey(leve, schdule)) != 1)
        {
            return false;
        }
        return true;
    }

    public string GetPrefabKey(int level, int schdule)
    {
        // Level 2, step 5 gives "GameScenseOrnamentInfo_2_5"; the premium key adds "_premiums" to
        // this.
        return string.Format("{0}_{1}_{2}", Basekey, level, schdule);
    }

    public void UpdateInfo(int level, int schdule, bool isGet)
    {
        PlayerPrefs.SetInt(GetPrefabKey(level, schdule), isGet ? 1 : 0);
    }

    public string GetPrefabKey_premiums(int level, int schdule)
    {
        return string.Format("{0}_{1}_{2}_{3}", Basekey, level, schdule,mPremiumsKey);
    }

    public bool IsGetPremiums(int level, int schdule)
    {
        return PlayerPrefs.GetInt(GetPrefabKey_premiums(level,schdule)) == 1;
    }

    public void UpdateInfo_Premiums(int level, int schdule, bool isGet)
    {
        PlayerPrefs.SetInt(GetPrefabKey_premiums(level, schdule), isGet?1:0);
    }
}
