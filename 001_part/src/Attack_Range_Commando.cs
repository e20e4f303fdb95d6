/// <summary>
/// Commando ranged attack that auto-attacks only while controlled by an opponent, rechecked on
/// ownership change and on each mind-control start and stop.
/// </summary>
public class Attack_Range_Commando : Attack_Range
{
    protected override void On_Ownership_Change()
    {
        Recompute_Auto_Attack();
        base.On_Ownership_Change();
    }

    protected override void On_Start_Mind_Controlled()
    {
        Recompute_Auto_Attack();
        base.On_Start_Mind_Controlled();
    }

    protected override void On_Stop_Mind_Controlled()
    {
        Recompute_Auto_Attack();
        base.On_Stop_Mind_Controlled();
    }

    protected virtual void Recompute_Auto_Attack()
    {
        m_Auto_Attack = m_Ownership.Is_Controlled_By_Opponent();
    }
}
