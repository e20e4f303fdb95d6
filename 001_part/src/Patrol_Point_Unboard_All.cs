/*
 * Makes a transporter unit drop all boarded units, passing this point's forced flag to
 * Unboard_All. It finishes once nothing is boarded, or when the unit is null or not a transporter.
 */
using UnityEngine;

public class Patrol_Point_Unboard_All : Patrol_Point
{
    public override void Action(Identity identity)
    {
        if (identity != null && identity.TryGetComponent<Transporter>(out Transporter transporter) && transporter.Has_Units_Boarded())
        {
            transporter.Unboard_All(m_Forced);
            Trigger_Action_Start();
        }
    }


    /// <summary>
    /// Finished when the transporter has no units boarded.
    /// </summary>
    public override bool Is_Finished(Identity identity) => identity == null || !identity.TryGetComponent<Transporter>(out Transporter transporter) || !transporter.Has_Units_Boarded();
}
