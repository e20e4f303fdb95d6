/*
 * Brings a transporter and its passengers into play, by cloning them or by enabling existing ones.
 * The Patrol_Point_Board on this object is linked to the transporter first; each passenger's
 * Patrol_Point_Processor is then aimed at that board. With cloning, every Action creates a new
 * transporter and new passengers, and the board is relinked to the newest clone. Without cloning,
 * the original objects are enabled, and further Actions do nothing while the transporter stays
 * active.
 */
using UnityEngine;

/// <summary>
/// Spawns or enables a transporter together with the units boarding it.
/// The Patrol_Point_Board on this trigger point is linked to the transporter
/// and the boarded units are sent to it.
/// </summary>
public class Trigger_Action_Spawn_Transporter : Trigger_Action
{
    /// <summary>
    /// Passengers that are sent to the board once they have been spawned or enabled.
    /// </summary>
    [Tooltip("These entities will be cloned or enabled when the trigger action is performed.")]
    [SerializeField, ReadOnly]
    protected Serialized_GameObject_List m_Boarded_Unit = null;

    [Tooltip("If true, the given entities will be cloned when the trigger point is performed.\n" +
             "        If false, the units will only be enabled.")]
    [SerializeField, ReadOnly]
    protected bool m_Clone = false;

    /// <summary>
    /// In the code shown, used only for the wire spheres drawn around passengers in OnDrawGizmos.
    /// </summary>
    [Tooltip("The transporter will be spawned within this distance to this trigger point.")]
    [SerializeField, ReadOnly]
    protected float m_Max_Distance = 0;

    /// <summary>
    /// Also serves as the transporter itself when cloning is off.
    /// </summary>
    [Tooltip("This is the transporter that will be cloned, if cloning is used.\n" +
             "        The Patrol_Point_Board will link to the clone then.")]
    [SerializeField, ReadOnly]
    protected Serialized_Transporter_Reference m_Original_Transporter = null;

    protected Patrol_Point_Board m_Patrol_Point_Board = null;

    //--------------------------------------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();

        // Cached from this same object, since Action relinks it to each new transporter.
        m_Patrol_Point_Board = GetComponent<Patrol_Point_Board>();
    }

    /// <summary>
    /// Always returns the original reference, never a clone.
    /// </summary>
    protected Transporter Get_Transporter()
    {
        return m_Original_Transporter.Get();
    }

    //--------------------------------------------------------------------------------------------

    public override void Action(GameObject caller)
    {
        //Prevent spawning when it is active already, the old one must die
        if (Get_Transporter() == null || (!m_Clone && Get_Transporter().gameObject.activeInHierarchy))
        {
            // Example: with m_Clone false and the transporter already active, the call returns.
            // Once the transporter is inactive again, the next call re-enables it.
            return;
        }

        // Spawns the transporter's parent, which holds the SerializedGameObject, rather than the
        // Transporter component's own object.
        SerializedGameObject transporter_clone = Spawn_Unit(Get_Transporter().transform.parent.
                                                            GetComponent<SerializedGameObject>());

        // The search includes inactive objects, because the clone may not be active yet. The board
        // is linked before any passenger is pointed at it.
        m_Patrol_Point_Board.Set_Transporter(transporter_clone.GetComponentInChildren<Transporter>(true));
        transporter_clone.gameObject.SetActive(true);

        //Each unit has to be spawned and added to the board and not to the processor,
        //because the transporter cannot find the director
        foreach (SerializedGameObject boarded_unit in m_Boarded_Unit)
        {
            if (boarded_unit != null)
            {
                Component boarded_unit_clone = Spawn_Unit(boarded_unit);

                // Inactive children are searched because the passenger is activated only
                // afterwards.
                Patrol_Point_Processor patrol_point_processor = boarded_unit_clone.GetComponentInChildren<Patrol_Point_Processor>(true);
                if (patrol_point_processor != null)
                {
                    patrol_point_processor.Set_Patrol_Point(m_Patrol_Point_Board);
                }

                boarded_unit_clone.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Without cloning, the entity itself is returned unchanged. Otherwise a serialized copy is
    /// made with the same position, rotation and parent.
    /// </summary>
    protected virtual SerializedGameObject Spawn_Unit(SerializedGameObject entity)
    {
        if (!m_Clone)
        {
            return entity;
        }

        return GUID_Manager.Instantiate_Serialized(entity.gameObject, entity.transform.position,
                                                                    entity.transform.rotation, entity.transform.parent);
    }

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();

        if (Get_Transporter() != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, Get_Transporter().transform.position);
        }
        foreach (SerializedGameObject boarded_unit in m_Boarded_Unit)
        {
            if (boarded_unit != null)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawLine(transform.position, boarded_unit.transform.position);
                Gizmos.DrawWireSphere(boarded_unit.transform.position, m_Max_Distance);
            }
        }
    }
}
