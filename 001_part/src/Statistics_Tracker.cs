/*
 * Keeps per-game statistics in one serialized Statistics_Tracker_Data: game time advanced in fixed
 * steps, units lost and killed from death notifications, and resource totals reported by callers.
 * The static Get returns whichever instance ran Awake last.
 */
using UnityEngine;
public class Statistics_Tracker : JsonSerializedMonoBehaviour, Health.IDeathSubscriber
{
    [SerializeField][ReadOnly] protected Statistics_Tracker_Data m_Statistics_Tracker_Data;
    protected static Statistics_Tracker m_Instance;

    protected virtual void Awake()
    {
        m_Instance = this;
    }

    protected virtual void FixedUpdate()
    {
        // Time is not counted while deserialization is running.
        if(m_IsDeserializing) return;
        m_Statistics_Tracker_Data.m_GameTime += Time.fixedDeltaTime;
    }

    public static Statistics_Tracker Get()
    {
        return m_Instance;
    }

    public virtual Statistics_Tracker_Data Get_Data()
    {
        return m_Statistics_Tracker_Data;
    }

    public void On_Death_Remote(Identity identity_killed, Identity identity_attacker, bool silent)
    {
        // Deaths of units without Ownership count for nothing, and every player-owned death counts
        // as a loss whoever the attacker was.
        if(!identity_killed.TryGetComponent(out Ownership ownership)) return;
        if(ownership.Is_Player()) {
            m_Statistics_Tracker_Data.m_Units_Lost++;
            return;
        }
        if(identity_attacker == null || !identity_attacker.TryGetComponent(out Ownership ownership_attacker) || !ownership_attacker.Is_Controlled_By_Player()) return;
        // A kill counts only when a player-controlled attacker downs an opponent, or a neutral
        // whose Attack would auto-attack the attacker's unit type.
        if(ownership.Is_Opponent() || (ownership.Is_Neutral() && identity_killed.TryGetComponent(out Attack attack) && attack.Auto_Attack(identity_attacker.Get_Unit_Type()))) m_Statistics_Tracker_Data.m_Units_Killed++;
    }

    public virtual void Set_Starting_Resources(int resources)
    {
        m_Statistics_Tracker_Data.m_Resources_Started_With = resources;
    }

    public virtual void Harvest_Resources(int resources)
    {
        m_Statistics_Tracker_Data.m_Resources_Harvested += resources;
    }

    public virtual void Spend_Resources(int resources)
    {
        m_Statistics_Tracker_Data.m_Resources_Spent += resources;
    }
}
