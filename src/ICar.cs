/// <summary>
/// Declares no members; any type can implement it without adding methods.
/// </summary>
public interface ICar
{
}
