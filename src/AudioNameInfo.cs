/*
 * String keys for audio: two name the music and sound on/off controls, and the rest are audio
 * names the game refers to through these constants.
 */
using UnityEngine;

public class AudioNameInfo
{
    /// <summary>
    /// 音乐控制开关
    /// </summary>
    public const string Controllor_Music = "Music";
    /// <summary>
    /// 声音控制开关
    /// </summary>
    public const string Controllor_Sound = "GameSound";
    public const string Bgm1 = "BGM1";
    public const string Bgm2 = "BGM2";
    public const string BoxHitMap = "BoxHitMap";
    public const string BuildReward = "BuildReward";
    public const string Bus = "Bus";
    public const string Click = "Click";
    public const string jinbisan = "jinbisan";
    public const string LevelComplete = "LevelComplete";
    public const string MapBgm = "MapBgm";
    public const string SupmanGoOff = "SupmanGoOff";
}
