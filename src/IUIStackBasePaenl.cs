/// <summary>
/// An empty interface that puts no requirements on implementers.
/// </summary>
public interface IUIStackBasePaenl
{
}
