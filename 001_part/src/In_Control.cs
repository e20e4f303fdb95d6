/// <summary>
/// The message every component of a unit receives when the unit is to stop what it is doing, for
/// example before another order or a change of owner. Components receive it as a message, so they
/// declare On_Stop_Task themselves instead of implementing this interface.
/// </summary>
public interface In_Control
{
    void On_Stop_Task();
}
