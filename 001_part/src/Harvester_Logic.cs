using System.Linq;
using UnityEngine;

using Pathfinding;
using Pathfinding.RVO;

using SuperTiled2Unity;

/// <summary>
/// State machine: idle, to resource, harvesting, to refinery, delivering, then back. Each resource
/// is claimed by at most one harvester through its m_Harvester reference.
/// </summary>
public class Harvester_Logic : JsonSerializedMonoBehaviour {
    public enum HarvesterState { IDLE, Moving_To_Resource, Harvesting, Moving_To_Refinery, Delivering }
    [SerializeField] protected HarvesterState m_Current_State = HarvesterState.IDLE;

    /// <summary>
    /// The last position where the Harvester has collected a resource.
    /// The Harvester will try to pick up the closest resource next to this location.
    /// </summary>
    [Tooltip("The last position where the Harvester has collected a resource.\n        The Harvester will try to pick up the closest resource next to this location.")]
    [SerializeField][ReadOnly] protected Vector2 m_Last_Resource_Position;
    /// <summary>
    /// If the Harvester doesn't find a resource in this distance to the m_Last_Resource_Position,
    /// it will pick a random resource of the group.
    /// This improves the performance since it doesn't compare the distance of all resources
    /// </summary>
    [Tooltip("If the Harvester doesnt find a resource in this distance to the m_Last_Resource_Position,\n        it will pick a random resource of the group.\n        This improves the performance since it doesn't compare the distance of all resources.")]
    [SerializeField] protected float m_Radius_Detector = 0.8f;
    [Tooltip("This is the group of resources assigned to the harvester.\n        The harvester will pick up all resources in this group and then go idle.")]
    [SerializeField][ReadOnly] protected Serialized_SuperGroupLayer_Reference m_Resource_Group;

    /// <summary>
    /// This is the Resource that the harvester is currently moving to, or null.
    /// </summary>
    [Tooltip("This is the Resource that the harvester is currently moving to, or null.")]
    [SerializeField][ReadOnly] protected Serialized_Resource_Logic_Reference m_Resource_Target;
    /// <summary>
    /// End distance between the Harvester and the Resource.
    /// </summary>
    [Tooltip("End distance between the Harvester and the Resource.")]
    [SerializeField] protected float m_End_Reached_Distance_Resource = 0.1f;

    /// <summary>
    /// That is the wanted priority for Harvesters that are moving to the Resource(not returning to a Refinery).
    /// </summary>
    [Tooltip("Priority for units moving to the Resource(leaving the Refinery).")]
    [SerializeField] protected float m_RVO_Priority_Resource = 0.35f;

    /// <summary>
    /// This is the Refinery that the harvester is currently moving to, or null.
    /// </summary>
    [Tooltip("This is the Refinery that the harvester is currently moving to, or null.")]
    [SerializeField][ReadOnly] protected Serialized_Refinery_Logic_Reference m_Refinery_Target;
    /// <summary>
    /// End distance between the Harvester and the Refinery. The more harvesters there are, the larger this number should become.
    /// </summary>
    [Tooltip("End distance between the Harvester and the Refinery. The more harvesters there are, the larger this number should become.")]
    [SerializeField] protected float m_End_Reached_Distance_Refinery = 0.1f;
    
    /// <summary>
    /// That is the wanted priority for Harvesters that are moving to the Refinery.
    /// IMPORTANT: Please give a lower priority to units moving to the Refinery, otherwise
    /// harvesters leaving the Refinery may be blocked, worsening any existing crowding.
    /// </summary>
    [Tooltip("Priority for units moving to the Refinery.\n        IMPORTANT: Please give a lower priority to units moving to the Refinery, otherwise\n        harvesters leaving the Refinery may be blocked, worsening any existing crowding.")]
    [SerializeField] protected float m_RVO_Priority_Refinery = 0.25f;

    /// <summary>
    /// How many resources the harvester can carry at most.
    /// </summary>
    [Tooltip("How many resources the harvester can carry at most.")]
    [SerializeField] protected int m_Max_Amount_Resource;
    /// <summary>
    /// How many resources the harvester can pick up per harvesting animation.
    /// </summary>
    [Tooltip("How many resources the harvester can pick up per harvesting animation.")]
    [SerializeField] protected int m_Max_Amount_Harvest;

    /// <summary>
    /// Current amount of resources held by the harvester.
    /// </summary>
    [Tooltip("Current amount of resources held by the harvester.")]
    [SerializeField] protected int m_Resource_Collected;

    /// <summary>
    /// This is the number of seconds that the harvester has to spend on one resource to pick it up before moving to the next.
    /// </summary>
    [Tooltip("This is the number of seconds that the harvester has to spend on one resource to pick it up before moving to the next.")]
    [SerializeField] protected float m_Harvesting_Time = 1.0f;

    /// <summary>
    /// This timer is active for the time the harvester picks up a single resource object.
    /// </summary>
    [Tooltip("This timer is active for the time the harvester picks up a single resource object.")]
    [SerializeField] protected SerializableTimerController.SerializableTimer m_Timer_Harvest;

    protected AIPath m_AIPath;
    protected Ownership m_Ownership;
    protected Movement m_Movement;
    protected Pathfinding.RVO.RVOController m_RVOController;
    protected Sprite_Harvester m_Sprite_Harvester;
    protected SuperMap m_SuperMap;

    protected virtual void Awake() {
        m_AIPath = GetComponent<AIPath>();
        m_Ownership = GetComponent<Ownership>();
        m_Movement = GetComponent<Movement>();
        m_RVOController = GetComponent<RVOController>();
        m_Sprite_Harvester = transform.parent.GetComponentInChildren<Sprite_Harvester>();
    }

    protected override void Init_Timers() {
        base.Init_Timers();
        m_Timer_Harvest.Init_Timer(Harvest_Resourse_Finish);
    }

    protected override void Start_Serialized() {
        base.Start_Serialized();

        // Seeds the search point so the first resource lookup starts at the unit.
        m_Last_Resource_Position = transform.position;
    }

    protected override void Stop_Timers_Lifetime() {
        base.Stop_Timers_Lifetime();
        m_Timer_Harvest.Stop_Timer();
    }

    protected virtual void On_SuperMap_Change() {
        m_SuperMap = GetComponent<Identity>().Get_SuperMap();
    }

    /// <summary>
    /// Arrival events count only in the two moving states; in any other state they are ignored.
    /// </summary>
    protected virtual void OnReachedDestination() {
        switch (m_Current_State) {
            case HarvesterState.Moving_To_Resource:
                Harvest_Resource_Start();
                break;

            case HarvesterState.Moving_To_Refinery:
                Deliver_Resource();
                break;
        }
    }

    /// <summary>
    /// Releases only a claim this harvester owns, so one held by another harvester survives.
    /// </summary>
    protected virtual void On_Stop_Task() {
        m_Timer_Harvest.Stop_Timer();
        if (m_Resource_Target.Has() && m_Resource_Target.Get().m_Harvester.Get() == this) {
            m_Resource_Target.Get().m_Harvester.Clear();
        }
        m_Refinery_Target.Clear();
        m_Resource_Target.Clear();

        // Restores the idle crowd settings that Move_To_Resource and Move_To_Refinery turn off.
        m_AIPath.rvoDensityBehavior.enabled = true;
        m_RVOController.priority = m_RVO_Priority_Refinery;

        Set_State(HarvesterState.IDLE);
    }

    public virtual HarvesterState Get_State() { return m_Current_State; }
    protected virtual void Set_State(HarvesterState state) {
        m_Current_State = state;
        m_Sprite_Harvester.On_State_Change(state);
    }

    public virtual bool Move_To_Next_Resource() {
        // Clears any current task first, which also resets the state to IDLE.
        transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
        // Searches near the last harvest spot first and falls back to a random resource in the
        // group.
        return Move_To_Resource(Get_Closest_Resource_In_Circle(m_Last_Resource_Position) ?? Get_Random_Resource());
    }
    public virtual bool Move_To_Resource(Resource_Logic resource_logic) {
        if (resource_logic == null) {
            return false;
        }
        // Both later searches use this point, so the fallbacks search around the unit's current
        // position.
        m_Last_Resource_Position = transform.position;
        // The group is remembered even when the move fails, so random picks stay within it.
        m_Resource_Group.Set(resource_logic.GetComponentInParent<SuperGroupLayer>());

        // When the chosen resource is claimed or on another map, tries the nearest free one around
        // it, then around the unit.
        if (!Can_Harvest(resource_logic)) {
            resource_logic = Get_Closest_Resource_In_Circle(resource_logic.transform.position);
        }
        if (!Can_Harvest(resource_logic)) {
            resource_logic = Get_Closest_Resource_In_Circle(m_Last_Resource_Position);
        }
        if (!Can_Harvest(resource_logic)) {
            return false;
        }

        m_Refinery_Target.Clear();
        m_Resource_Target.Set(resource_logic);

        // Claims the resource so other harvesters' Can_Harvest rejects it.
        m_Resource_Target.Get().m_Harvester.Set(this);
        m_Movement.Move_To_Target(m_Resource_Target.Get().transform);
        m_AIPath.endReachedDistance = m_End_Reached_Distance_Resource;
        m_AIPath.whenCloseToDestination = CloseToDestinationMode.Stop;
        m_AIPath.rvoDensityBehavior.enabled = false;

        m_RVOController.priority = m_RVO_Priority_Resource;

        Set_State(HarvesterState.Moving_To_Resource);

        return true;
    }
    protected virtual void Harvest_Resource_Start() {
        // The claim holds while harvesting; On_Stop_Task or leaving for a refinery drops it.
        m_Last_Resource_Position = transform.position;

        // Someone else may have claimed it while this one travelled.
        if (!Can_Harvest(m_Resource_Target.Get())) {
            Move_To_Next_Resource();
            return ;
        }
        
        Set_State(HarvesterState.Harvesting);

        // Keeps a repeated arrival from restarting the harvest time.
        if (!m_Timer_Harvest.Is_Active()) { // Just for robustness.
            m_Timer_Harvest.Start_Timer(m_Harvesting_Time);
        }
    }
    public virtual bool Is_Full() {
        return m_Resource_Collected >= m_Max_Amount_Resource;
    }
    protected virtual void Harvest_Resourse_Finish() {
        if (!m_Resource_Target.Has()) {
            Move_To_Next_Resource();
            return ;
        }
        Resource_Logic resource_logic = m_Resource_Target.Get();

        // Takes the smallest of the per-harvest limit, what the resource holds and the remaining
        // capacity. With limits 10, 4 and 30-25=5 it takes 4.
        int amount_harvested = Mathf.Min(new int[] {m_Max_Amount_Harvest, resource_logic.m_Amount_Resource, Mathf.Max(0, m_Max_Amount_Resource - m_Resource_Collected)} );
        Change_Amount(m_Resource_Collected + amount_harvested, m_Max_Amount_Resource);
        resource_logic.Set_Amount(resource_logic.m_Amount_Resource - amount_harvested);
        
        if (m_Resource_Collected >= m_Max_Amount_Resource) {
            Move_To_Next_Refinery();
        } else {
            // A failed search with a partial load goes to deliver instead of idling.
            if (!Move_To_Next_Resource()) {
                Move_To_Next_Refinery();
            }
        }
    }

    public virtual bool Can_Deliver(Refinery_Logic refinery) {
        // The refinery must belong to this unit's controller and share its map, and there must be
        // cargo; empty harvesters never deliver.
        return refinery != null && m_Ownership.Get_Controller() == refinery.GetComponent<Ownership>().Get_Owner() && refinery.GetComponent<Identity>().Get_SuperMap() == m_SuperMap && m_Resource_Collected > 0;
    }

    public virtual void Move_To_Next_Refinery() {
        Refinery_Logic refinery_logic = null;
        float target_squared_distance = Mathf.Infinity; 
        // Finds the nearest valid refinery by squared distance. None found leads to
        // Move_To_Refinery(null), which stops the task.
        foreach (Refinery_Logic _refinery_logic in m_SuperMap.GetComponentsInChildren<Refinery_Logic>()) {
            if (Can_Deliver(_refinery_logic)) {
                float squared_distance = (_refinery_logic.transform.position - transform.position).sqrMagnitude;
                if (squared_distance < target_squared_distance) {
                    refinery_logic = _refinery_logic;
                    target_squared_distance = squared_distance;
                }
            }
        }
        Move_To_Refinery(refinery_logic);
    }

    public virtual void Move_To_Refinery(Refinery_Logic refinery) {
        if (refinery == null) {
            transform.parent.BroadcastMessage("On_Stop_Task", SendMessageOptions.DontRequireReceiver);
            return ;
        }

        if (m_Resource_Target.Has() && m_Resource_Target.Get().m_Harvester.Get() == this) {
            m_Resource_Target.Get().m_Harvester.Clear();
        }
        m_Resource_Target.Clear();
        m_Refinery_Target.Set(refinery);

        // The nearest reachable point is used because the refinery building blocks its own center.
        m_Movement.Move_To(m_Movement.Get_Nearest_Reachable_Position(m_Refinery_Target.Get().transform.position), false);
        m_AIPath.endReachedDistance = m_End_Reached_Distance_Refinery;
        // Keeps going to the exact spot instead of stopping early near it.
        m_AIPath.whenCloseToDestination = CloseToDestinationMode.ContinueToExactDestination;
        m_AIPath.rvoDensityBehavior.enabled = false;

        m_RVOController.priority = m_RVO_Priority_Refinery;

        Set_State(HarvesterState.Moving_To_Refinery);
    }
    protected virtual void Deliver_Resource() {
        if (Can_Deliver(m_Refinery_Target.Get())) {
            // Holds the unit in place until On_Delivery_Animation_Finish ends the delivery.
            m_AIPath.maxSpeed = 0f;

            Set_State(HarvesterState.Delivering);

        } else {
            Move_To_Next_Refinery();
        }
    }
    public virtual void On_Delivery_Animation_Finish() {
        // Ownership or map may change during the animation; then nothing is credited and the
        // harvester looks for another refinery, as Deliver_Resource does.
        if (!Can_Deliver(m_Refinery_Target.Get())) {
            Move_To_Next_Refinery();
            return ;
        }
        m_Refinery_Target.Get().Add_Resources(m_Resource_Collected);
        m_Refinery_Target.Clear();
        
        // Max 1 only avoids dividing by zero; the load fraction is 0 either way.
        Change_Amount(0, 1);

        Move_To_Next_Resource();
    }

    protected virtual void Change_Amount(int new_amount, int max_amount) {
        m_Resource_Collected = new_amount;
        // Float division gives the sprite a fill level between 0 and 1.
        m_Sprite_Harvester.On_Load_Change((float)new_amount / max_amount);
    }

    public virtual bool Can_Harvest(Resource_Logic resource_logic) {
        return resource_logic != null && (!resource_logic.m_Harvester.Has() || resource_logic.m_Harvester.Get() == this) && resource_logic.Get_SuperMap() == m_SuperMap;
    }

    protected virtual Resource_Logic Get_Random_Resource() {
        if (!m_Resource_Group.Has()) { // Prevents errors when SuperMap GameObjects are not loaded when trying to switch the SuperMap via the Map_Switcher.
            return null;
        }
        Resource_Logic[] potential_resources = m_Resource_Group.Get().GetComponentsInChildren<Resource_Logic>();
        for (int i = 0; i < potential_resources.Length; ++i) {
            // Random draws with repeats, so a free resource can be missed and null returned even
            // when one exists.
            Resource_Logic resource_logic = potential_resources[RandomRange.GetRandomInt(0, potential_resources.Length)];
            if (Can_Harvest(resource_logic)) {
                return resource_logic;
            }
        }
        return null;
    }
    protected virtual Resource_Logic Get_Closest_Resource_In_Circle(Vector2 position) {
        Resource_Logic resource_logic = null;

        float target_squared_distance = Mathf.Infinity; 
        // Only colliders on the Resources layer count; the distance is measured from the unit, not
        // from the given center.
        Collider2D[] collider2Ds_hit = Physics2D.OverlapCircleAll(position, m_Radius_Detector, LayerMask.GetMask("Resources"));
        foreach (Collider2D collider2D_hit in collider2Ds_hit) {
            if (collider2D_hit.TryGetComponent<Resource_Logic>(out Resource_Logic _resource_logic)) {
                if (Can_Harvest(_resource_logic)) {
                    float squared_distance = (_resource_logic.transform.position - transform.position).sqrMagnitude;
                    if (squared_distance < target_squared_distance) {
                        resource_logic = _resource_logic;
                        target_squared_distance = squared_distance;
                    }
                }
            }
        }

        return resource_logic;
    }

    protected virtual void OnDrawGizmos() {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(m_Last_Resource_Position, m_Radius_Detector);
    }
}
