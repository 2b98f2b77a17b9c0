/// <summary>
/// Reads a level's brick position, total bricks and completion flag, and writes back its position
/// and flag.
/// </summary>
public interface IGameBuildingSchduleInfo
{
    void LevelSchduleInfo(int level, out int brickIndex, out int brickAllcounts, out bool isComplete);
    void UpdateSchduleInfo(int level, int brickIndex, bool isComplete);
}
