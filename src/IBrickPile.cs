/// <summary>
/// Has no members, so it demands nothing of implementing types.
/// </summary>
public interface IBrickPile
{
}
