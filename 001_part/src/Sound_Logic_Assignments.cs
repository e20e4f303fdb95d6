/*
 * Returns the first sound set whose faction matches the owner or is NONE, so array order decides
 * priority; null when none match.
 */
using UnityEngine;

public class Sound_Logic_Assignments : MonoBehaviour
{
    [SerializeField] protected Sound_Assignments[] m_Sound_Assignments = null;

    public Sound_Assignments Get_Sound_Assignments(Ownership.Faction owner)
    {
        foreach (var item in m_Sound_Assignments)
        {
            if (item.m_Faction == owner ||
                item.m_Faction == Ownership.Faction.NONE)
            {
                return item;
            }
        }

        return null;
    }
}
