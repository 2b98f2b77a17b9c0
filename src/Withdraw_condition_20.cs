/// <summary>
/// Withdraw_Condition_base subclass whose UpdateConditionData override only calls the base version.
/// </summary>
public class Withdraw_condition_20 : Withdraw_Condition_base
{
    public override void UpdateConditionData()
    {
        base.UpdateConditionData();
    }
}
