using System.Linq;
using SuperTiled2Unity;
using UnityEngine;

/// <summary>
/// Tests of units in the first level's scene: the level is loaded, its armies are taken away, its end
/// does not leave the scene, and each test spawns the units it needs from the level's prefabs, as the
/// game spawns units.
/// </summary>
public abstract class Level_Test : Game_Test
{
    protected const Ownership.Faction WWA = Ownership.Faction.West_World_Alliance;
    protected const Ownership.Faction EAO = Ownership.Faction.Empire_Ascending_Order;

    protected Level_Test()
    {
        Game_Host.Load(Assets.m_First_Level_Scene);
        foreach (var identity in Object.FindObjectsOfType<Identity>())
        {
            GUID_Manager.Destroy_Serialized(identity.transform.parent);
        }
        Object.FindObjectOfType<Victory_Manager>().Disable_Scene_Switching();
        Frames(2);
    }

    protected static SuperMap_Controller Map_Controller { get { return SuperMap_Controller.Get(Object.FindObjectOfType<SuperMap>()); } }

    protected static Identity Spawn(GameObject prefab, Ownership.Faction owner, float x, float y)
    {
        var unit = GUID_Manager.Instantiate_Serialized(prefab, new Vector3(x, y, 0f), Quaternion.identity, Map_Controller.Get_EntitySpawn().transform);
        var identity = unit.GetComponentInChildren<Identity>();
        Inspector.Set(identity.GetComponent<Ownership>(), "m_Owner", owner);
        return identity;
    }

    protected static Health Health_Of(Identity identity) { return identity.GetComponent<Health>(); }

    protected static Identity Target_Of(Identity identity)
    {
        return ((Serialized_Identity_Reference)Inspector.Get(identity.GetComponent<Attack>(), "m_Attack_Target")).Get();
    }

    protected static int Bullets_In_Flight() { return Object.FindObjectsOfType<Bullet_Logic>().Length; }
}
