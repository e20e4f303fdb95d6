using SuperTiled2Unity;
using UnityEngine;

public static partial class Scenes
{
    public const string m_Economy_Level = "Level_2";
    public const string m_Economy_Map_Name = "Map_2";
    /// <summary>The level-selection map that the economy level's victory leads on to.</summary>
    public const string m_Second_Level_Selection = "Level_Selection_2";
    public const int m_Field_Amount = 20;
    public const int m_Outpost_Resources = 500;

    /// <summary>
    /// The economy level: on one map, each side harvests the Substance D fields of its half with its
    /// harvester (the computer's on its own) and delivers to its refinery, beside its silo. In the
    /// north the player's engineer finds an enemy house, an enemy outpost silo holding Substance D,
    /// and a computer whose hack shows a hint and wins the level; the player's humvee meets an enemy
    /// raider; the player's spy has an enemy power plant to bomb.
    /// </summary>
    static void Build_Level_2()
    {
        var map = Build_Level(m_Economy_Map_Name);
        var controller = SuperMap_Controller_Of(map);
        var spawn = controller.transform.Find("EntitySpawn").gameObject;
        const Ownership.Faction WWA = Ownership.Faction.West_World_Alliance;
        const Ownership.Faction EAO = Ownership.Faction.Empire_Ascending_Order;

        var resources = Prefab_Builder.Child(map, "Resources", typeof(SuperGroupLayer));
        var west = Prefab_Builder.Child(resources, "Fields_West", typeof(SuperGroupLayer));
        Add_Field(west, new Vector2(2.2f, 1.0f));
        Add_Field(west, new Vector2(2.2f, 1.4f));
        Add_Field(west, new Vector2(2.5f, 1.2f));
        var east = Prefab_Builder.Child(resources, "Fields_East", typeof(SuperGroupLayer));
        Add_Field(east, new Vector2(5.8f, 1.0f));
        Add_Field(east, new Vector2(5.8f, 1.4f));
        Add_Field(east, new Vector2(5.5f, 1.2f));

        Place(spawn, Unit_Prefabs.m_Refinery, WWA, new Vector2(1.0f, 1.0f)).name = "Refinery_WWA";
        Place(spawn, Unit_Prefabs.m_Silo, WWA, new Vector2(1.0f, 2.0f)).name = "Silo_WWA";
        Place(spawn, Unit_Prefabs.m_Harvester, WWA, new Vector2(1.6f, 1.4f)).name = "Harvester_WWA";
        Place(spawn, Unit_Prefabs.m_Refinery, EAO, new Vector2(7.0f, 1.0f)).name = "Refinery_EAO";
        Place(spawn, Unit_Prefabs.m_Silo, EAO, new Vector2(7.0f, 2.0f)).name = "Silo_EAO";
        Place(spawn, Unit_Prefabs.m_Harvester, EAO, new Vector2(6.4f, 1.4f)).name = "Harvester_EAO";

        Place(spawn, Unit_Prefabs.m_Engineer, WWA, new Vector2(2.6f, 3.4f));
        Place(spawn, Unit_Prefabs.m_House, EAO, new Vector2(3.0f, 4.2f));
        var outpost = Place(spawn, Unit_Prefabs.m_Silo, EAO, new Vector2(3.6f, 3.2f));
        outpost.name = "Silo_Outpost";
        Inspector.Set(Unit_Prefabs.Logic(outpost).GetComponent<Resource_Storage_Logic>(), "m_Amount", m_Outpost_Resources);
        Inspector.Set(Unit_Prefabs.Logic(outpost).GetComponent<Resource_Storage_Logic>(), "m_Gain_Resources_On_Conversion", true);

        var computer = Place(spawn, Unit_Prefabs.m_Computer, Ownership.Faction.Neutral_Player, new Vector2(2.6f, 2.8f));
        var trigger_manager = controller.transform.Find("Trigger_Manager").gameObject;
        var hacked = Prefab_Builder.Child(trigger_manager, "Hacked_Actions", typeof(Trigger_Action_Multiple));
        Inspector.Link(hacked.GetComponent<Trigger_Action_Multiple>(), "m_Trigger_Actions", Hint(trigger_manager, "Hint_Hacked", "The enemy's plans are ours."),
                       Add_Victory_And_Defeat(trigger_manager, m_Second_Level_Selection, "The enemy's plans are stolen."));
        Inspector.Link(Unit_Prefabs.Logic(computer).GetComponent<Trigger_Event_Computer_Hacked>(), "m_Trigger_Action", hacked);

        Place(spawn, Unit_Prefabs.m_Humvee, WWA, new Vector2(0.6f, 4.4f));
        Place(spawn, Unit_Prefabs.m_Soldier, EAO, new Vector2(1.3f, 4.4f)).name = "Raider";

        Place(spawn, Unit_Prefabs.m_Spy, WWA, new Vector2(5.4f, 4.3f));
        Place(spawn, Unit_Prefabs.m_Power_Plant, EAO, new Vector2(6.4f, 4.3f));
    }

    /// <summary>A Substance D field on the Resources layer, in a group of fields.</summary>
    static void Add_Field(GameObject group, Vector2 position)
    {
        var field = Prefab_Builder.Child(group, "Field", typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(Resource_Logic));
        field.layer = LayerMask.NameToLayer(LayerNames.m_Resources);
        field.transform.position = position;
        field.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        field.GetComponent<Animator>().runtimeAnimatorController = Assets.m_Unit_Animations;
        field.GetComponent<Resource_Logic>().m_Amount_Resource = m_Field_Amount;
    }
}
