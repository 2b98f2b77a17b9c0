/// <summary>
/// Has no members; implementing types owe no methods.
/// </summary>
public interface IWorker
{
}
