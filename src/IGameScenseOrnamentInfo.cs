/// <summary>
/// No members are declared, so it requires nothing of implementers.
/// </summary>
public interface IGameScenseOrnamentInfo
{
}
