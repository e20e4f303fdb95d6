using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Makes, reuses and dissolves the formations of a map. A formation is an instance of the
/// formation prefab (an object with pathfinding) with the formation type's component added.
/// </summary>
public class FormationManager : JsonSerializedMonoBehaviour
{
    [Tooltip("Object with the path agent (Seeker, AIPath, AIDestinationQueueSetter) a formation moves with.")]
    [SerializeField] protected GameObject m_Formation_Prefab;

    /// <summary>
    /// The formation all the units are in, or null if they are not all in the same one.
    /// </summary>
    public virtual Formation GetFormation(List<Movement> units)
    {
        Formation formation = units.Count > 0 ? units[0].m_Formation.Get() : null;
        return units.All(unit => unit.m_Formation.Get() == formation) ? formation : null;
    }

    /// <summary>
    /// The type of formation all the units are in, or null if some are in none or in another type.
    /// </summary>
    public virtual Type GetFormationType(List<Movement> units)
    {
        Type type = units.Count > 0 ? units[0].m_Formation.Get()?.GetType() : null;
        return units.All(unit => unit.m_Formation.Get()?.GetType() == type) ? type : null;
    }

    /// <summary>
    /// Puts the units into one formation of the type. A given formation of that type is reused;
    /// otherwise a new one is made at the units' centre. Units leave other formations first.
    /// </summary>
    public virtual Formation CreateFormation(List<Movement> units, Type formation_type, Formation prior_or_existing)
    {
        Formation formation = prior_or_existing != null && prior_or_existing.GetType() == formation_type ? prior_or_existing : null;

        DisbandUnits(units.Where(unit => unit.m_Formation.Get() != formation || formation == null).ToList());

        if (formation == null)
        {
            Vector3 centre = Vector3.zero;
            foreach (Movement unit in units)
            {
                centre += unit.transform.position;
            }

            SerializedPrefabInstance instance = GUID_Manager.Instantiate_Serialized(m_Formation_Prefab, centre / units.Count, Quaternion.identity, transform);
            formation = (Formation)instance.gameObject.AddComponent(formation_type);
        }

        formation.Assign_Units(units);
        return formation;
    }

    /// <summary>
    /// Takes the units out of their formations; a formation left without units is deleted.
    /// </summary>
    public virtual void DisbandUnits(IEnumerable<Movement> units)
    {
        foreach (Movement unit in units.ToList())
        {
            Formation formation = unit.m_Formation.Get();

            if (formation == null)
            {
                continue;
            }

            formation.Unassign_Unit(unit);

            if (!formation.Get_Units().Any())
            {
                formation.DeleteFormation();
            }
        }
    }
}
