using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The prefabs of the economy and of the units' special tasks: the harvester, the engineer, the spy
/// that places bombs and its bomb, and the buildings (refinery, silo, house, power plant, computer,
/// radar).
/// A building is laid out as a unit is, without movement: the root, the logic object (identity,
/// ownership, health and its tasks) and the sprite object.
/// </summary>
public static partial class Unit_Prefabs
{
    public static GameObject m_Harvester, m_Engineer, m_Spy, m_Bomb;
    public static GameObject m_Refinery, m_Silo, m_House, m_Power_Plant, m_Computer, m_Radar;

    /// <summary>Building types an engineer captures and repairs, vehicles it repairs.</summary>
    static readonly List<Identity.EntityType> m_Buildings = new List<Identity.EntityType>
    {
        Identity.EntityType.Refinery, Identity.EntityType.Silo, Identity.EntityType.House, Identity.EntityType.PowerPlant,
    };

    /// <summary>
    /// The bomb is built before the spy because the spy's Bomb_Placer keeps a reference to m_Bomb.
    /// If the bomb were built later, the placer would get whatever m_Bomb held before.
    /// </summary>
    static void Create_Economy()
    {
        m_Harvester = Unit("Harvester", Identity.EntityType.Harvester, null, typeof(Sprite_Harvester), 1.5f, 0f, 0.2f,
                           typeof(Harvester_Logic), typeof(Harvester_AI));
        // These fields are named by strings, so the compiler does not catch a rename in
        // Harvester_Logic.
        Inspector.Set(Logic(m_Harvester).GetComponent<Harvester_Logic>(), "m_Max_Amount_Resource", 30);
        Inspector.Set(Logic(m_Harvester).GetComponent<Harvester_Logic>(), "m_Max_Amount_Harvest", 10);
        var harvester_sprite = m_Harvester.transform.Find("Sprite").GetComponent<Sprite_Harvester>();
        Harvester_Animations(harvester_sprite, "m_AnimationControllers_WWA", "WWA");
        Harvester_Animations(harvester_sprite, "m_AnimationControllers_EAO", "EAO");

        m_Engineer = Unit("Engineer", Identity.EntityType.Engineer, null, typeof(Sprite_Engineer), 1.5f, 0f, 0.1f,
                          typeof(Conversion), typeof(Repair), typeof(Hacker), typeof(SubstanceD_Harm_Receiver));
        // Each component gets its own copy of m_Buildings, so changing one list leaves the others
        // as they are. Radar and Computer22 are not in it, so they are never among these targets.
        Inspector.Set(Logic(m_Engineer).GetComponent<Conversion>(), "m_Conversion_Target_Types", new List<Identity.EntityType>(m_Buildings));
        // The repair targets are the four building types plus Humvee and Harvester, six in all.
        Inspector.Set(Logic(m_Engineer).GetComponent<Repair>(), "m_Repair_Target_Types",
                      new List<Identity.EntityType>(m_Buildings) { Identity.EntityType.Humvee, Identity.EntityType.Harvester });

        m_Bomb = Prefab_Builder.Root("Bomb", typeof(SpriteRenderer), typeof(Bomb));
        var explosion = new EntitySpawn.Spawn_Prefab();
        explosion.m_Prefabs.Add(m_Explosion);
        Inspector.Set(m_Bomb.GetComponent<Bomb>(), "m_Explosion_Prefabs", new List<EntitySpawn.Spawn_Prefab> { explosion });
        m_Spy = Unit("Spy", Identity.EntityType.Spy, null, typeof(Sprite_Logic), 1.5f, 0f, 0.1f, typeof(Bomb_Placer), typeof(SubstanceD_Harm_Receiver));
        Inspector.Set(Logic(m_Spy).GetComponent<Bomb_Placer>(), "m_Bomb_Prefab", m_Bomb);
        Inspector.Set(Logic(m_Spy).GetComponent<Bomb_Placer>(), "m_Bomb_Target_Types", new List<Identity.EntityType>(m_Buildings));

        m_Refinery = Building("Refinery", Identity.EntityType.Refinery, typeof(Sprite_Logic), typeof(Resource_Storage_Logic), typeof(Refinery_Logic));
        // A refinery holds up to 1000 and a silo up to 2000, so one of each gives 3000.
        Inspector.Set(Logic(m_Refinery).GetComponent<Resource_Storage_Logic>(), "m_Amount_Max", 1000);
        m_Silo = Building("Silo", Identity.EntityType.Silo, typeof(Sprite_Silo), typeof(Resource_Storage_Logic));
        Inspector.Set(Logic(m_Silo).GetComponent<Resource_Storage_Logic>(), "m_Amount_Max", 2000);
        m_House = Building("House", Identity.EntityType.House, typeof(Sprite_Logic));
        m_Power_Plant = Building("Power_Plant", Identity.EntityType.PowerPlant, typeof(Sprite_Logic));
        m_Radar = Building("Radar", Identity.EntityType.Radar, typeof(Sprite_Logic), typeof(Radar));

        m_Computer = Building("Computer", Identity.EntityType.Computer22, typeof(Sprite_Logic), typeof(Trigger_Event_Computer_Hacked));
        var computer_sprite = m_Computer.transform.Find("Sprite");
        // This replaces the shared unit controller that Building set, so it has to come after the
        // Building call.
        computer_sprite.GetComponent<Animator>().runtimeAnimatorController = Assets.m_Computer_Animations;
        computer_sprite.gameObject.AddComponent<AudioSource>().clip = Assets.m_Hack_Clip;
        // Turned off so that the hack clip does not play as soon as the object wakes.
        computer_sprite.GetComponent<AudioSource>().playOnAwake = false;
    }

    static GameObject Building(string name, Identity.EntityType type, Type sprite_logic, params Type[] parts)
    {
        var root = Prefab_Builder.Root(name);
        var logic = Prefab_Builder.Child(root, "Logic", typeof(Identity), typeof(Ownership), typeof(Health),
                                         typeof(Fog_Of_War_Detected), typeof(Fog_Of_War_Discoverer_Circle));
        // Parts go onto the logic object after the five common components, in the order given.
        foreach (var part in parts) logic.AddComponent(part);
        Inspector.Set(logic.GetComponent<Identity>(), "m_Type_Unit", type);
        Add_Minimap_Icon(logic);

        var sprite = Prefab_Builder.Child(root, "Sprite", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), sprite_logic);
        sprite.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        sprite.GetComponent<Animator>().runtimeAnimatorController = Assets.m_Unit_Animations;
        return root;
    }

    /// <summary>The sprite's animations of a side, one for each load: empty, a quarter, half and full.</summary>
    static void Harvester_Animations(Sprite_Harvester sprite, string field_name, string side)
    {
        // The field must be a non-public instance field of Sprite_Harvester. Otherwise GetField
        // gives null and reading FieldType throws. Passing true lets CreateInstance use a
        // non-public parameterless constructor.
        var type = typeof(Sprite_Harvester).GetField(field_name, BindingFlags.Instance | BindingFlags.NonPublic).FieldType;
        var controllers = Activator.CreateInstance(type, true);
        foreach (var load in new[] { "Empty", "Quarter", "Half", "Full" })
        {
            // For example, side "WWA" with load "Quarter" asks for "Harvester_WWA_Quarter" and
            // sets m_Quarter.
            Inspector.Set(controllers, "m_" + load, Assets.Harvester_Animations("Harvester_" + side + "_" + load));
        }
        Inspector.Set(sprite, field_name, controllers);
    }
}
