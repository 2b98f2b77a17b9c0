/// <summary>
/// Subclass of WithdrawBtn that adds no members of its own.
/// </summary>
public class WithdrawBtn_20 : WithdrawBtn
{
}
