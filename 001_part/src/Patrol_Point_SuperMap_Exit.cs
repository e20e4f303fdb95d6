/*
 * Links portals across SuperMaps of a scene: two portals sharing an exit id find each other. A
 * unit processed here is placed in the remote portal's SuperMap around its exit move point, that
 * map's camera may be moved to it, and the unit's trigger manager is notified. The link is
 * resolved on reference deserialization and in Start_Serialized, which also makes the remote exit
 * move point this portal's successor. The point finishes once the unit reports the destination
 * SuperMap.
 */
using System;
using UnityEngine;
using SuperTiled2Unity;

[System.Serializable]
public class Serialized_Patrol_Point_SuperMap_Exit_Reference : SerializedComponentReference<Patrol_Point_SuperMap_Exit> { }


public class Patrol_Point_SuperMap_Exit : Patrol_Point
{
    #region Inspector

    // ______________________
    // ||                   ||
    // ||       Exit        ||
    // ||___________________||

    [SerializeField, ReadOnly]
    protected int m_Exit_Id = -1;


    [Tooltip("If this is false, the portal cannot be used as an entrance nor exit.")]
    [SerializeField, ReadOnly]
    protected bool m_IsActive = true;


    [Tooltip("If this is true, the portal can be used as an entrance.")]
    [SerializeField, ReadOnly]
    protected bool m_IsEntrance = true;


    [Tooltip("If this is true, the portal can be used as an exit.")]
    [SerializeField, ReadOnly]
    protected bool m_IsExit = true;
    #endregion



    #region Variables

    /// <summary>
    /// A child Patrol_Point_Move with exactly this name becomes the entrance; any other child
    /// becomes the exit.
    /// </summary>
    protected const string m_Child_Name_Entrance = "Patrol_Point_Move_Entrance";
    /// <summary>
    /// Static, so shared by all portals: remembers which portal last moved the camera, for
    /// Focus_On_Unit.
    /// </summary>
    protected static Patrol_Point_SuperMap_Exit m_Last_Patrol_Point_SuperMap_Exit;
    /// <summary>
    /// Distance from the remote exit move point at which teleported units are placed.
    /// </summary>
    [SerializeField, ReadOnly]
    protected float m_Radius;



    protected Patrol_Point_Move m_Patrol_Point_Move_Entrance;
    protected Patrol_Point_Move m_Patrol_Point_Move_Exit;
    protected SuperMap m_SuperMap_Entrance;
    protected SuperMap m_SuperMap_Exit;
    /// <summary>
    /// Found by matching exit id; m_SuperMap_Exit is its parent SuperMap, and a null
    /// m_SuperMap_Exit makes Action do nothing.
    /// </summary>
    protected Patrol_Point_SuperMap_Exit m_Remote_Patrol_Point_Supermap_Exit;
    #endregion



    #region Initialize


    protected virtual void Awake()
    {
        m_SuperMap_Entrance = GetComponentInParent<SuperMap>();
        // With several non-entrance children, the last one found becomes the exit.
        foreach (Patrol_Point_Move patrol_Point_Move in GetComponentsInChildren<Patrol_Point_Move>())
        {
            if (patrol_Point_Move.name == m_Child_Name_Entrance)
            {
                m_Patrol_Point_Move_Entrance = patrol_Point_Move;
            }
            else
            {
                m_Patrol_Point_Move_Exit = patrol_Point_Move;
            }
        }
    }



    protected override void Start_Serialized()
    {
        base.Start_Serialized();
        // Set_Successor reads the remote portal, so it must be resolved first.
        Assign_Remote_Patrol_Point_Exit();
        Set_Successor();
    }



    // This same MonoBehaviour runs on every SuperMap portal and
    // therefore might try accessing other SuperMaps and their GUID_Managers
    // before they finished their initialization process.
    // The Serialized_GameObject is designed to not wait until the entire
    // DeserializationProcess is done; since Serialized_GameObject can call
    // injections into MonoBehaviours at times of deserialization.
    // -> Assign latest once own and remote SuperMap are deserialized.
    public override void DeserializeReferences()
    {
        base.DeserializeReferences();
        Assign_Remote_Patrol_Point_Exit();
    }



    protected virtual void Assign_Remote_Patrol_Point_Exit()
    {
        m_Remote_Patrol_Point_Supermap_Exit = Find_Remote_Patrol_Point_Exit();
        m_SuperMap_Exit = m_Remote_Patrol_Point_Supermap_Exit?.GetComponentInParent<SuperMap>();
    }



    protected virtual void Set_Successor()
    {
        if (m_Remote_Patrol_Point_Supermap_Exit == null)
        {
            return;
        }
        m_Remote_Patrol_Point_Supermap_Exit.Awake();  // Make sure the remote exit's m_Patrol_Point_Move_Exit is assigned.
        if (m_Remote_Patrol_Point_Supermap_Exit.m_Patrol_Point_Move_Exit != null)
        {
            Set_Successor(m_Remote_Patrol_Point_Supermap_Exit.m_Patrol_Point_Move_Exit.gameObject);
        }
    }



    protected virtual Patrol_Point_SuperMap_Exit Find_Remote_Patrol_Point_Exit()
    {
        // An id of -1 marks an unlinked portal and yields null instead of throwing.
        if (m_Exit_Id == -1)
        {
            return null;
        }
        foreach (SuperMap superMap in SuperMaps.Get_SuperMaps(gameObject.scene))
        {
            foreach (Patrol_Point_SuperMap_Exit patrol_Point_SuperMap_Exit in superMap.GetComponentsInChildren<Patrol_Point_SuperMap_Exit>(true))
            {
                // The first other portal with a matching id wins, inactive objects included.
                if (patrol_Point_SuperMap_Exit != this && patrol_Point_SuperMap_Exit.Get_Exit_Id() == m_Exit_Id)
                {
                    return patrol_Point_SuperMap_Exit;
                }
            }
        }
        // A set id without a partner throws, which propagates out of Start_Serialized and
        // DeserializeReferences.
        throw new ArgumentException(string.Format("In scene {0}: Given supermap entrance '{1}' doesn't match any supermap exit!", gameObject.scene.name, m_Exit_Id));
    }
    #endregion



    #region Action
    /// <summary>
    /// Teleport the given unit/Air-Support/Artillery-Support to the position of the SuperMap exit. Sets the player's/enemy's camera,
    /// which has screen space overlay canvas and a CameraConfiner.
    /// </summary>
    public override void Action(Identity identity)
    {
        // A portal without a resolved remote side, or one that is inactive or not an entrance,
        // ignores the unit. m_IsExit is not read here.
        if (m_SuperMap_Exit == null || !m_IsEntrance || !m_IsActive)
        {
            return;
        }
        Teleport_To_SuperMap_Exit(identity);
        Focus_On_Unit(identity);

        // Broadcast event after Camera_Controller is set active to set its m_Main_Camera for the Area_Of_Interest_Camera.
        Broadcast_Trigger_Event_SuperMap_Exit(identity);
    }



    protected virtual void Teleport_To_SuperMap_Exit(Identity identity)
    {
        // The target is the remote exit move point plus this portal's up vector, rotated a random
        // 0 to 360 degrees about this portal's forward axis and scaled by m_Radius. For example, a
        // radius of 2 places the unit on a circle of radius 2 around that point.
        identity.Set_SuperMap(m_SuperMap_Exit, m_Remote_Patrol_Point_Supermap_Exit.Get_Patrol_Point_Move_Exit().transform.position + Quaternion.AngleAxis(RandomRange.GetRandom(0f, 360f), transform.forward) * transform.up * m_Radius);
    }



    protected virtual void Focus_On_Unit(Identity identity)
    {
        // Skips the camera move only when selecting the exit SuperMap returns false and this
        // portal made the last move.
        if (!SuperMap_Selector.Select_SuperMap(m_SuperMap_Exit) && m_Last_Patrol_Point_SuperMap_Exit == this)
        {
            return;
        }
        SuperMap_Controller.Get(m_SuperMap_Exit).Get_Camera_Controller().Move_Camera_To(identity.transform.position);
        m_Last_Patrol_Point_SuperMap_Exit = this;
    }



    protected virtual void Broadcast_Trigger_Event_SuperMap_Exit(Identity identity)
    {
        // Runs after the teleport, so the unit's controller is the destination one. Receivers get
        // the unit and the remote portal as a Tuple; receivers are not required.
        identity.Get_SuperMap_Controller().Get_Trigger_Manager().BroadcastMessage("On_SuperMap_Exit_Remote", new Tuple<Identity, Patrol_Point_SuperMap_Exit>(identity, m_Remote_Patrol_Point_Supermap_Exit), SendMessageOptions.DontRequireReceiver);
    }
    #endregion



    #region Implementation specific

    public override bool Is_Finished(Identity identity)
    {
        // Unlinked portals finish immediately.
        return m_SuperMap_Exit == null || identity.Get_SuperMap() == m_SuperMap_Exit;
    }
    #endregion



    #region Getters

    public virtual Patrol_Point_Move Get_Patrol_Point_Move_Entrance() => m_Patrol_Point_Move_Entrance;


    public virtual Patrol_Point_Move Get_Patrol_Point_Move_Exit() => m_Patrol_Point_Move_Exit;


    protected virtual int Get_Exit_Id() => m_Exit_Id;


    public virtual bool Has_Exit() => m_SuperMap_Exit != null;


    public virtual bool Is_Active() => m_IsActive;


    public virtual bool Is_Entrance() => m_IsEntrance;


    public virtual bool Is_Exit() => m_IsExit;
    #endregion
}
