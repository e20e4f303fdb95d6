/*
 * Routes the unit into a SuperMap exit portal by delegating to that portal's entrance
 * Patrol_Point_Move. The entrance point both issues the move and decides when this point is
 * finished; with no portal set, the point finishes at once.
 */
using System;
using UnityEngine;

public class Patrol_Point_Move_To_SuperMap_Exit : Patrol_Point
{
    [SerializeField, ReadOnly]
    protected Serialized_Patrol_Point_SuperMap_Exit_Reference m_Patrol_Point_SuperMap_Exit;



    protected virtual Patrol_Point_Move Get_Patrol_Point_Move_Entrance() => m_Patrol_Point_SuperMap_Exit.Get().Get_Patrol_Point_Move_Entrance();



    #region Action

    public override void Action(Identity identity)
    {
        if (!m_Patrol_Point_SuperMap_Exit.Has())
        {
            return;
        }

        // Copies the entrance move point's successor onto this point's own successor, then lets
        // the entrance point's Action move the unit toward it.
        if (Get_Patrol_Point_Move_Entrance().Try_Get_Successor(out Patrol_Point patrol_point))
        {
            m_Successor.Set(patrol_point.transform);
            Get_Patrol_Point_Move_Entrance().Action(identity);
        }
        else
        {
            Debug.LogError("Expected Patrol_Point_Move");
        }
    }


    public override bool Is_Finished(Identity identity) => !m_Patrol_Point_SuperMap_Exit.Has() || Get_Patrol_Point_Move_Entrance().Is_Finished(identity);
    #endregion
}
