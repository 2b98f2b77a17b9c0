/// <summary>
/// Returns the CamerGradsInfo for a level, and stores a min and max float pair for a level.
/// </summary>
public interface ICamerGrads
{
    CamerGradsInfo CameraGrads(int level);
    void SetGradsData(int level, float min, float max);
}
