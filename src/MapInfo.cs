/// <summary>
/// Holds a map index and a reward time value.
/// </summary>
public class MapInfo
{
    public int mapIndex;
    public float rewardTime;
}
