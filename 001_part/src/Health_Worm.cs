/// <summary>
/// Adds one condition to vulnerability: a worm that its Worm_Roaming reports as dug in cannot be
/// hit.
/// </summary>
public class Health_Worm : Health
{
    protected Worm_Roaming m_Worm_Logic;

    protected override void Awake()
    {
        base.Awake();
        m_Worm_Logic = GetComponent<Worm_Roaming>();
    }

    public override bool Is_Vulnerable()
    {
        return base.Is_Vulnerable() && !m_Worm_Logic.Is_Dug_In();
    }
}
