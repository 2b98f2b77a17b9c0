/// <summary>
/// Generic over T yet declares no members, so T appears in no signature.
/// </summary>
public interface IRedSchdule<T>
{
}
