/// <summary>
/// An empty interface: implementers take on no required members.
/// </summary>
public interface IBrickMgr
{
}
