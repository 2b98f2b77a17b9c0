/// <summary>
/// Declares nothing, so implementers need to provide no methods.
/// </summary>
public interface IGameBuildingMgr
{
}
