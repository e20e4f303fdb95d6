/*
 * When run, confines the camera of this trigger's SuperMap to the world-space bounds of an
 * assigned 2D collider. The caller is ignored.
 */
using UnityEngine;


public class Trigger_Action_Camera_Confine : Trigger_Action
{
    [Tooltip("The camera will be confined to the boundary box of this collider.")]
    [SerializeField, ReadOnly]
    protected Serialized_Collider2D_Reference m_Collider2D;


    public override void Action(GameObject caller)
    {
        if (m_Collider2D.Has())
        {
            // Relies on m_SuperMap being set in Trigger.Awake and on a Camera_Confiner below the
            // camera controller.
            SuperMap_Controller.Get(m_SuperMap).Get_Camera_Controller().GetComponentInChildren<Camera_Confiner>().Set_Bounds(m_Collider2D.Get().bounds);
        }
    }



    #region Scene view

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        if (m_Collider2D.Has())
        {
            Gizmos.color = Color.white;
            Gizmos.DrawLine(transform.position, m_Collider2D.Get().transform.position);
        }
    }
    #endregion
}
