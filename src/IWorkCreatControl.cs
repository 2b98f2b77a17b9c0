/// <summary>
/// Declares no members, so implementing it needs no methods.
/// </summary>
public interface IWorkCreatControl
{
}
