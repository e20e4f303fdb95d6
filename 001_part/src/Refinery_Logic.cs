/*
 * Stores harvested resources for the owner in stages: first the refinery's own storage, then the
 * owner's other free storages, then the owner's resource pool. It returns what is still left after
 * the last stage.
 */
using UnityEngine;

[System.Serializable]
public class Serialized_Refinery_Logic_Reference : SerializedComponentReference<Refinery_Logic> { }

public class Refinery_Logic : JsonSerializedMonoBehaviour
{
    protected Ownership m_Ownership;
    protected Resource_Storage_Logic m_Resource_Storage_Logic;

    protected virtual void Awake()
    {
        m_Ownership = GetComponent<Ownership>();
        m_Resource_Storage_Logic = GetComponent<Resource_Storage_Logic>();
    }

    public virtual int Add_Resources(int resource)
    {
        // Each stage gets only what the one before rejected, so the value returned counts
        // resources that no stage took.
        int failed_resources_add_to_refinery = m_Resource_Storage_Logic.Add_Resources(resource);
        int failed_resources_add_to_storage = Player_Resources.Distribute_Resources_To_Free_Storages(m_Ownership.Get_Owner(), failed_resources_add_to_refinery);
        int failed_resources_add_to_player_resources = Player_Resources.Add_Resources(m_Ownership.Get_Owner(), failed_resources_add_to_storage, false);

        // With 100 offered and 10 rejected at the end, 90 are recorded as harvested. The statistics
        // are the player's, so only the player's refineries count.
        if (m_Ownership.Is_Player())
        {
            Statistics_Tracker.Get().Harvest_Resources(resource - failed_resources_add_to_player_resources);
        }

        return failed_resources_add_to_player_resources;
    }
}
