using Pathfinding;
using System.Linq;
using UnityEngine;

/// <summary>
/// A chinook has different modes:
/// 1. The chinook is flying around and has not much to do.
/// 2. The chinook is commanded to transport units and flares over and land on specific terrain.
/// </summary>
public class Chinook_Logic : JsonSerializedMonoBehaviour
{
  /// <summary>
  /// This class makes sure the landing position is not close to blocked areas,
  /// so the tiles will not be set to "walkable" after having taken off again.
  /// </summary>
  protected class Landing_Point_Constraint : NNConstraint
  {
    /// <summary>
    /// Only this graph's nodes are tested, so a landing spot is judged against the same ground
    /// graph the chinook blocks when it lands.
    /// </summary>
    protected GridGraph m_Graph;
    protected NNConstraint m_BoundsConstraint = NNConstraint.Default;
    protected Vector3 m_Size = new Vector3(1f, 1f, 0f);

    public Landing_Point_Constraint(GridGraph graph)
    {
      m_Graph = graph;

      // Constrain queries to this graph.
      graphMask = LayerMask.GetMask(graph.name);

      // Constraint for min and max positions.
      m_BoundsConstraint.graphMask = LayerMask.GetMask(m_Graph.name);
    }

    public override bool Suitable(GraphNode node)
    {
      Vector3 position = (Vector3)node.position;

      // Corners of the footprint, e.g. a node at (3, 2) with the default size of 1 by 1 gives min
      // (2.5, 1.5) and max (3.5, 2.5).
      Vector3 min = position - m_Size / 2f;
      Vector3 max = position + m_Size / 2f;

      GraphNode node_min = m_Graph.GetNearestForce(min, m_BoundsConstraint).node;
      GraphNode node_max = m_Graph.GetNearestForce(max, m_BoundsConstraint).node;

      // A corner more than one node size away from its nearest node lies past the graph's edge, so
      // the footprint would hang off the map.
      float max_distance_sq = m_Graph.nodeSize * m_Graph.nodeSize;

      if (node_min == null || ((Vector3)node_min.position - min).sqrMagnitude > max_distance_sq ||
          node_max == null || ((Vector3)node_max.position - max).sqrMagnitude > max_distance_sq)
      {
        return false;
      }

      // Every node under the footprint must pass the base constraint, so one blocked tile rejects
      // the whole spot.
      foreach (GraphNode node_obstruction in m_Graph.GetNodesInRegion(new Bounds(position, m_Size)))
      {
        if (!base.Suitable(node_obstruction))
        {
          return false;
        }
      }

      return true;
    }
  }

  public enum States_Chinook
  {
    Landed,
    TakingOff,
    Flying,
    Landing
  }

  [SerializeField]
  [ReadOnly]
  protected States_Chinook m_State = States_Chinook.Flying;
  [SerializeField]
  [Tooltip(@"If this is assigned, then the chinook will move to this transform after having taken off.")]
  protected Serialized_Transform_Reference m_Target;
  [Tooltip(@"If true, the unit will land at the nearest reachable point to the target position.
        Otherwise the unit will remain hovering in the air at the target position.")]
  [SerializeField]
  protected bool m_Land;
  [Tooltip(@"Offset between landing position and flying position.
        This is where the craft starts to fly parallel to the ground.")]
  [SerializeField]
  protected Vector3 m_Flying_Offset = new Vector3(0f, 1f, 0f);
  [Tooltip(@"How quickly the unit moves vertically when landing.")]
  [SerializeField]
  protected float m_Speed_TakeOff = 1f;
  [Tooltip(@"How quickly the unit moves vertically when taking off.")]
  [SerializeField]
  protected float m_Speed_Landing = 1f;
  [Tooltip(@"The vehicle rotates this direction, or the opposite when landing.")]
  [SerializeField]
  protected float m_Landing_Angle = 90f;
  [Tooltip(@"The flare is placed whereever the chinook will land.")]
  [SerializeField]
  protected GameObject m_Flare_Prefab;
  [Tooltip(@"How far away from the chinook the flare should be positioned.")]
  [SerializeField]
  protected float m_Flare_Distance = 0.5f;
  [Tooltip(@"Don't follow patrol points too closely, to avoid changing directions when approaching.")]
  [SerializeField]
  protected float m_EndReachedDistance_Flying = 0.2f;
  [Tooltip(@"Don't skip too much distance when landing, otherwise the shadow will jump when landed.")]
  [SerializeField]
  protected float m_EndReachedDistance_Landing = 0.01f;

  protected AIPath m_AIPath;
  protected Movement m_Movement;
  protected GridGraph m_Graph;
  protected Identity m_Identity;
  protected Collider2D m_Collider;
  protected Rigidbody2D m_Rigidbody2D;
  protected Transporter m_Transporter;
  protected AIDestinationQueueSetter m_AIDestinationQueueSetter;

  protected virtual void Awake()
  {
    m_AIPath = GetComponent<AIPath>();
    m_AIDestinationQueueSetter = GetComponent<AIDestinationQueueSetter>();
    m_Identity = GetComponent<Identity>();
    m_Movement = GetComponent<Movement>();

    // Single throws unless exactly one collider in the parent's hierarchy is on the Obstacles
    // layer; that collider is the shape used to block the graph on landing.
    m_Collider = transform.parent.GetComponentsInChildren<Collider2D>().Single(collider => collider.gameObject.layer == LayerMask.NameToLayer("Obstacles"));
    m_Rigidbody2D = m_Collider.GetComponent<Rigidbody2D>();
    m_Transporter = GetComponent<Transporter>();
  }

  protected override void Start()
  {
    base.Start();

    m_Graph = (GridGraph)AstarPath.active.data.FindGraph(g => g.name == Astar_Graph_Names.Ground_Big(GetComponent<Identity>().Get_SuperMap()));

    // With any other mode the path follower could keep drifting after arrival, moving away from
    // the tiles already marked as blocked.
    if (m_AIPath.whenCloseToDestination != CloseToDestinationMode.Stop)
    {
      Debug.LogError("The Chinook may not move after having enabled the obstruction!");
    }
  }

  protected override void Start_Serialized()
  {
    base.Start_Serialized();

    // Broadcasting the stored state on load lets sibling components match a chinook that was saved
    // while landed or landing.
    Change_State(m_State);
  }

  /// <summary>
  /// Handle specific state transition actions.
  /// </summary>
  protected virtual void OnReachedDestination()
  {
    switch (m_State)
    {
      case States_Chinook.Flying:
        {
          if (m_Target.Has() && m_Land)
          {
            Start_Landing();
          }
        }
        break;

      case States_Chinook.Landing:
        {
          Finish_Landing();
        }
        break;

      case States_Chinook.TakingOff:
        {
          Finish_TakingOff();
        }
        break;
    }
  }

  /// <summary>
  /// Returns the offset between the landed position and the flying position.
  /// </summary>
  public virtual Vector3 Get_Flying_Offset()
  {
    return m_Flying_Offset;
  }

  public virtual Vector3 Get_Current_Flying_Offset()
  {
    switch (m_State)
    {
      case States_Chinook.Flying:
        return m_Flying_Offset;

      case States_Chinook.Landing:
        // While landing, the destination is the ground point, so this offset shrinks toward zero
        // as the craft descends.
        return transform.position - m_AIDestinationQueueSetter.target.position;

      case States_Chinook.TakingOff:
        // While taking off, the destination is the flying point, so the offset grows from zero
        // back to m_Flying_Offset.
        return transform.position - m_AIDestinationQueueSetter.target.position + m_Flying_Offset;

      default:
        return Vector3.zero;
    }
  }

  public virtual States_Chinook Get_State()
  {
    return m_State;
  }

  /// <summary>
  /// Start landing at the chinook's current position.
  /// </summary>
  protected virtual void Start_Landing()
  {
    Change_State(States_Chinook.Landing);

    // The target is cleared before moving, so Finish_Landing does not take off again unless a new
    // target arrives during the descent.
    m_Target.Clear();

    Vector3 landing_position = transform.position - m_Flying_Offset;

    // The landing tiles are blocked before the descent starts, so ground units cannot path into
    // the spot while the craft comes down.
    Set_Obstruction_Active(true, landing_position);

    // Continue flying at the landing position and land there.
    m_Movement.Move_To(landing_position, false);

    m_Movement.Set_Speed(m_Speed_Landing);

    // Accuracy contributes to shapes being inaccurate surrounded by terrain.
    m_AIPath.endReachedDistance = m_EndReachedDistance_Landing;
    m_AIPath.enableRotation = false;
    // The craft snaps to whichever of the landing angle or its opposite is within 90 degrees of
    // its current heading, so it turns at most a quarter circle.
    transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.z, m_Landing_Angle)) < 90.0f ? m_Landing_Angle : m_Landing_Angle + 180.0f);
  }

  /// <summary>
  /// Finish taking off.
  /// </summary>
  protected virtual void Finish_TakingOff()
  {
    Change_State(States_Chinook.Flying);

    // The footprint is placed under the craft again before the tiles are freed; the collider may
    // have moved since landing.
    Set_Obstruction_Active(false, transform.position - m_Flying_Offset);

    m_AIPath.enableRotation = true;
    m_AIPath.endReachedDistance = m_EndReachedDistance_Flying;

    Fly_To_Target();
  }

  /// <summary>
  /// Fly to the target which has been set recently.
  /// </summary>
  protected virtual void Fly_To_Target()
  {
    if (!m_Target.Has())
    {
      return;
    }

    switch (m_State)
    {
      case States_Chinook.Landed:
        {
          // Take off before flying to another spot.
          Start_Takeoff();
        }
        break;

      case States_Chinook.Flying:
        {
          // When landing, the craft flies to the flying height above the chosen spot, so reaching
          // it triggers a vertical descent onto a fitting node.
          m_Movement.Move_To(m_Land ?
            Get_Nearest_Landing_Position(m_Target.Get().position) + m_Flying_Offset :
            m_Target.Get().position, false);
        }
        break;
    }
  }

  /// <summary>
  /// Finish landing.
  /// </summary>
  protected virtual void Finish_Landing()
  {
    Change_State(States_Chinook.Landed);

    if (m_Target.Has())
    {
      Start_Takeoff();
    }
  }

  /// <summary>
  /// Start taking off from the chinook's current position.
  /// </summary>
  protected virtual void Start_Takeoff()
  {
    Change_State(States_Chinook.TakingOff);

    m_AIPath.enableRotation = false;

    // Accuracy contributes to shapes being inaccurate surrounded by terrain.
    m_AIPath.endReachedDistance = m_EndReachedDistance_Landing;

    m_Movement.Move_To(transform.position + m_Flying_Offset, false);

    m_Movement.Set_Speed(m_Speed_TakeOff);
  }

  public virtual void Fly_To(Transform target, bool land, bool flare)
  {
    m_Target.Set(target);
    m_Land = land;

    if (flare)
    {
      // The flare uses the same nearest fitting node that the flight will head for, so it marks
      // the actual touchdown point.
      Place_Flare(Get_Nearest_Landing_Position(m_Target.Get().position));
    }

    // Actually fly to the target.
    Fly_To_Target();
  }

  public virtual Transform Get_Target()
  {
    return m_Target.Get();
  }

  protected virtual void Place_Flare(Vector3 position)
  {
    // The flare lands on the ground level, at m_Flare_Distance from the spot in a random direction
    // within 90 degrees of +x; the spot is a ground position already, so no flying offset is taken off.
    GUID_Manager.Instantiate_Serialized(m_Flare_Prefab, position +
      Quaternion.AngleAxis(RandomRange.GetRandom(-90f, 90f), Vector3.forward) * Vector3.right * m_Flare_Distance,
      Quaternion.identity,
      m_Identity.Get_SuperMap_Controller().Get_EntitySpawn().transform);
  }

  /// <summary>
  /// Searches for the nearest node that fits the unit size.
  /// The landing point must support the specified amount of nodes at least.
  /// </summary>
  protected virtual Vector3 Get_Nearest_Landing_Position(Vector3 land_position)
  {
    // GetNearestForce searches outward until a node passes the footprint check, so a cramped
    // target can move the landing spot far away.
    GraphNode node = m_Graph.GetNearestForce(land_position, new Landing_Point_Constraint(m_Graph)).node;

    // Detect the landing position by searching for the closest landing spot.
    if (node != null)
    {
      return (Vector3)node.position;
    }
    else
    {
      Debug.LogError("Could not find landing position!");
      // With no fitting node, the raw target is used, so the craft may land on tiles the footprint
      // check rejected.
      return land_position;
    }
  }

  /// <summary>
  /// Change the state of the chinook.
  /// </summary>
  protected virtual void Change_State(States_Chinook state)
  {
    m_State = state;

    // Children of the parent receive On_State_Change with the new state, and a missing receiver
    // raises an error because no option is given.
    transform.parent.BroadcastMessage("On_State_Change", m_State);
  }

  /// <summary>
  /// Update tiles for walkable state depending on whether the chinook is flying or not.
  /// </summary>
  protected virtual void Set_Obstruction_Active(bool active, Vector3 landing_position)
  {
    // Make sure the chinook actually changes the graph by moving 
    m_Rigidbody2D.simulated = true;

    // Move the shape to the landing position.
    m_Collider.transform.position = landing_position;

    // Enable/disable obstruction.
    m_Rigidbody2D.simulated = active;

    // The update covers only the collider's bounds, so the collider must already sit at the
    // landing position.
    AstarPath.active.UpdateGraphs(m_Collider.bounds);
  }
}
