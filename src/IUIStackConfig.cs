/// <summary>
/// Takes a type parameter T but declares no members that use it.
/// </summary>
public interface IUIStackConfig<T>
{
}
