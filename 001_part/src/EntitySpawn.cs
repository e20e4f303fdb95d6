using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Container of a map's spawned entities: units, bullets, bombs and what dying entities leave
/// behind are created under it.
/// </summary>
public class EntitySpawn : MonoBehaviour
{
    /// <summary>
    /// A list of prefabs of which one, picked at random, is spawned.
    /// </summary>
    [Serializable]
    public class Spawn_Prefab
    {
        [Tooltip("One of these prefabs is instantiated at random.")]
        public List<GameObject> m_Prefabs = new List<GameObject>();
    }

    /// <summary>
    /// Spawns one prefab of each given list at the position, under parent or else under this
    /// container. Empty lists spawn nothing.
    /// </summary>
    public virtual void Spawn_Prefabs(List<Spawn_Prefab> spawn_prefabs, Vector3 position, Transform parent = null)
    {
        foreach (Spawn_Prefab spawn_prefab in spawn_prefabs)
        {
            if (spawn_prefab.m_Prefabs.Count == 0)
            {
                continue;
            }

            GameObject prefab = spawn_prefab.m_Prefabs[RandomRange.GetRandomInt(0, spawn_prefab.m_Prefabs.Count)];
            GUID_Manager.Instantiate_Serialized(prefab, position, Quaternion.identity, parent != null ? parent : transform);
        }
    }
}
