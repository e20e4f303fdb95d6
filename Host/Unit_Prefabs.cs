using System;
using System.Collections.Generic;
using Pathfinding;
using Pathfinding.RVO;
using UnityEngine;

/// <summary>
/// The unit prefabs of the levels and what they spawn. A unit is laid out as the code finds it: the
/// root, the logic object (identity, health, movement, attack, tasks), under it the detector (its
/// vision) and the fire zone (its attack range), and the sprite object beside the logic object.
/// Foot units take harm from Substance D.
/// </summary>
public static partial class Unit_Prefabs
{
    public static GameObject m_Soldier, m_Grenadier, m_Dog, m_Humvee, m_Noyi;
    public static GameObject m_Destination, m_Bullet, m_Grenade, m_Humvee_Wreck, m_Explosion, m_Formation;

    public const string m_Graph_Infantry = "Ground Small";
    public const string m_Graph_Vehicle = "Ground Big";

    public static void Create()
    {
        Engine.Make_Asset(() =>
        {
            m_Destination = Prefab_Builder.Root("Destination");
            m_Bullet = Projectile("Bullet");
            m_Grenade = Projectile("Grenade");
            m_Humvee_Wreck = Prefab_Builder.Root("Humvee_Wreck", typeof(SpriteRenderer), typeof(Auto_Destroy));
            // A blast (the humvee's end, the spy's bomb): its sound plays a moment later, lowered.
            m_Explosion = Prefab_Builder.Root("Explosion", typeof(SpriteRenderer), typeof(Auto_Destroy), typeof(AudioSource), typeof(Delayed_Audio));
            m_Explosion.GetComponent<AudioSource>().playOnAwake = false;
            m_Explosion.GetComponent<AudioSource>().clip = Assets.Sound_Clip("Explosion");
            m_Formation = Prefab_Builder.Root("Formation", typeof(Seeker), typeof(AIPath), typeof(AIDestinationQueueSetter));
            Inspector.Set(m_Formation.GetComponent<AIDestinationQueueSetter>(), "m_Destination_Prefab", m_Destination);
            m_Formation.GetComponent<AIPath>().endReachedDistance = 0.05f;

            m_Soldier = Unit("Soldier", Identity.EntityType.Soldier, typeof(Attack_Range), typeof(Sprite_Logic), 1.5f, 1f, 0.1f, typeof(SubstanceD_Harm_Receiver));
            Inspector.Set(Logic(m_Soldier).GetComponent<Attack_Range>(), "m_Bullet_Prefab", m_Bullet);
            Muzzle(m_Soldier, 0.06f);

            m_Grenadier = Unit("Grenadier", Identity.EntityType.Grenadier, typeof(Attack_Grenadier), typeof(Sprite_Logic), 1.5f, 0.7f, 0.1f, typeof(SubstanceD_Harm_Receiver));
            Inspector.Set(Logic(m_Grenadier).GetComponent<Attack_Grenadier>(), "m_Bullet_Prefab", m_Grenade);

            m_Dog = Unit("Dog", Identity.EntityType.Dog, typeof(Attack_Melee), typeof(Sprite_Logic), 1.5f, 0.15f, 0.1f, typeof(SubstanceD_Harm_Receiver));

            m_Noyi = Unit("Noyi", Identity.EntityType.Noyi, typeof(Attack_Mind_Control), typeof(Sprite_Logic), 1.5f, 0.8f, 0.1f, typeof(SubstanceD_Harm_Receiver));
            Inspector.Set(Logic(m_Noyi).GetComponent<Attack_Mind_Control>(), "m_Can_Attack_Position", false);

            m_Humvee = Unit("Humvee", Identity.EntityType.Humvee, typeof(Attack_Range), typeof(Sprite_Humvee), 1.8f, 1f, 0.2f);
            Inspector.Set(Logic(m_Humvee).GetComponent<Attack_Range>(), "m_Bullet_Prefab", m_Bullet);
            Inspector.Set(Logic(m_Humvee).GetComponent<SeekerGraph>(), "m_Graph_Name", m_Graph_Vehicle);
            var bumper = Prefab_Builder.Child(Logic(m_Humvee), "Bumper", typeof(Humvee_Bumper));
            Trigger_Zone(bumper, 0.15f);
            var wreck = new EntitySpawn.Spawn_Prefab();
            wreck.m_Prefabs.Add(m_Humvee_Wreck);
            var explosion = new EntitySpawn.Spawn_Prefab();
            explosion.m_Prefabs.Add(m_Explosion);
            Inspector.Set(Logic(m_Humvee).GetComponent<Health>(), "m_Death_Prefabs", new List<EntitySpawn.Spawn_Prefab> { wreck, explosion });
            // The turret on the chassis turns to the target and fires; the humvee's shots start at its gun's muzzle.
            var turret = Prefab_Builder.Child(m_Humvee.transform.Find("Sprite").gameObject, "Turret", typeof(SpriteRenderer), typeof(Animator), typeof(Sprite_Humvee_Turret));
            Inspector.Set(turret.GetComponent<Sprite_Humvee_Turret>(), "m_AnimatorController_WWA", Assets.Turret_Animations("Humvee_Turret_WWA"));
            Inspector.Set(turret.GetComponent<Sprite_Humvee_Turret>(), "m_AnimatorController_EAO", Assets.Turret_Animations("Humvee_Turret_EAO"));
            Muzzle(m_Humvee, 0.15f);
            Create_Economy();
            Create_Transport();
            Create_Life();
            Create_Portals_And_Doors();
            return 0;
        });
    }

    // The prefabs of the living level's parts, each made in a file of its own.
    static partial void Create_Transport();
    static partial void Create_Life();
    static partial void Create_Portals_And_Doors();

    public static GameObject Logic(GameObject unit) { return unit.transform.Find("Logic").gameObject; }

    /// <summary>
    /// A unit of the type; vision and range are the radii of its detector and fire zone, size the
    /// side of its sprite's collider. Its avoidance (RVOController) is what a hovercraft turns off
    /// while the unit rides it.
    /// </summary>
    static GameObject Unit(string name, Identity.EntityType type, Type attack, Type sprite_logic, float vision, float range, float size, params Type[] tasks)
    {
        var root = Prefab_Builder.Root(name);
        var logic = Prefab_Builder.Child(root, "Logic", typeof(Identity), typeof(Ownership), typeof(Health), typeof(Seeker), typeof(AIPath),
                                         typeof(AIDestinationQueueSetter), typeof(Movement), typeof(SeekerGraph), typeof(RVOController));
        // A unit without an attack has no fire zone; its tasks (harvesting, conversion...) come after.
        if (attack != null) logic.AddComponent(attack);
        logic.AddComponent<Mind_Control_Receiver>();
        logic.AddComponent<Death_Alert>();
        logic.AddComponent<Fog_Of_War_Detected>();
        Inspector.Set(logic.AddComponent<Fog_Of_War_Discoverer_Circle>(), "m_Radius_Outer", vision);
        Add_Minimap_Icon(logic);
        foreach (var task in tasks) logic.AddComponent(task);
        Inspector.Set(logic.GetComponent<Identity>(), "m_Type_Unit", type);
        Inspector.Set(logic.GetComponent<AIDestinationQueueSetter>(), "m_Destination_Prefab", m_Destination);
        Inspector.Set(logic.GetComponent<SeekerGraph>(), "m_Graph_Name", m_Graph_Infantry);
        var ai_path = logic.GetComponent<AIPath>();
        ai_path.endReachedDistance = 0.05f;

        var detector = Prefab_Builder.Child(logic, "Detector", typeof(Enemy_Detector), typeof(Enemy_Alert));
        Trigger_Zone(detector, vision);
        if (attack != null) Trigger_Zone(Prefab_Builder.Child(logic, "Fire_Zone", typeof(Immediate_Target)), range);

        var sprite = Prefab_Builder.Child(root, "Sprite", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), sprite_logic);
        sprite.GetComponent<BoxCollider2D>().size = new Vector2(size, size);
        sprite.GetComponent<Animator>().runtimeAnimatorController = Assets.m_Unit_Animations;
        Add_Sound(sprite, name, type);
        return root;
    }

    /// <summary>The unit's icon on the minimap, seen only by the minimap's camera.</summary>
    static void Add_Minimap_Icon(GameObject logic)
    {
        var icon = Prefab_Builder.Child(logic, "Minimap_Icon", typeof(SpriteRenderer), typeof(MinimapIcon));
        icon.layer = LayerMask.NameToLayer(Settings.m_Minimap_Layer);
    }

    /// <summary>A circle trigger with a kinematic body, so it gets trigger messages.</summary>
    static void Trigger_Zone(GameObject zone, float radius)
    {
        var circle = zone.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = radius;
        zone.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
    }

    /// <summary>
    /// A gun's muzzle beside the logic object: where the shots start, at the distance from the unit's
    /// centre toward each of its eight facings (north first, counter-clockwise).
    /// </summary>
    static void Muzzle(GameObject unit, float distance)
    {
        var positions = new Vector2[8];
        for (int i = 0; i < positions.Length; i++) positions[i] = Quaternion.Euler(0f, 0f, i * 45f) * Vector2.up * distance;
        Inspector.Set(Prefab_Builder.Child(unit, "Muzzle", typeof(Muzzle_Position)).GetComponent<Muzzle_Position>(), "m_Positions", positions);
    }

    static GameObject Projectile(string name)
    {
        var root = Prefab_Builder.Root(name);
        Prefab_Builder.Child(root, "Logic", typeof(Bullet_Logic));
        Prefab_Builder.Child(root, "Sprite", typeof(SpriteRenderer));
        return root;
    }
}
