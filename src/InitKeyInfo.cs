/// <summary>
/// Fixed list of interstitial keys that InitKeyMgr requests backend settings for and picks from on
/// a test keypress.
/// </summary>
public class InitKeyInfo
{
    public static string[] mInitkeys = new string[]
    {
        "level_up_half_int",
        "level_up_gr_half_int",
        "box_close_half",
        "box_hbshow_half",
        "zs_close_half",
        "zs_open_half",
        "grhbclose_half",
        "grhbopen_half",
        "levelup_gold_half",
        "cqg_close_half",};
}
