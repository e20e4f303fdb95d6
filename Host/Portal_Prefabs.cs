using UnityEngine;

/// <summary>
/// The prefabs of the portals between maps and of the doors. A portal is laid out as a building
/// (root, logic object with its identity, sprite object with Sprite_SuperMap_Exit) with a child
/// holding the Patrol_Point_SuperMap_Exit, under which its two move points lie: the one named
/// Patrol_Point_Move_Entrance, which walks units onto the portal, and the exit, where units that
/// come through the remote portal appear and from which they walk to the exit's target. A door is
/// its logic object (Door_Logic, the sound), its sprite object (the animator) and its obstacle
/// (a collider with a body on the obstacle layer). Soldiers that can walk through portals carry a
/// Patrol_Point_Processor.
/// </summary>
public static partial class Unit_Prefabs
{
    public static GameObject m_SuperMap_Exit, m_Door, m_Portal_Soldier;
    public static RuntimeAnimatorController m_Door_Animations;

    public const string m_Patrol_Point_SuperMap_Exit = "Patrol_Point_SuperMap_Exit";
    public const string m_Patrol_Point_Move_Exit = "Patrol_Point_Move_Exit";
    public const string m_Exit_Target = "Exit_Target";
    /// <summary>The seconds a door takes to open or close: it lets units pass once it is open.</summary>
    public const float m_Door_Moving_Time = 0.5f;
    /// <summary>The door's obstacle: a gap of this size in a wall.</summary>
    public static readonly Vector2 m_Door_Size = new Vector2(0.1f, 0.6f);

    static partial void Create_Portals_And_Doors()
    {
        m_Portal_Soldier = Unit("Portal_Soldier", Identity.EntityType.Soldier, typeof(Attack_Range), typeof(Sprite_Logic), 1.5f, 1f, 0.1f,
                                typeof(SubstanceD_Harm_Receiver), typeof(Patrol_Point_Processor));
        Inspector.Set(Logic(m_Portal_Soldier).GetComponent<Attack_Range>(), "m_Bullet_Prefab", m_Bullet);
        Muzzle(m_Portal_Soldier, 0.06f);

        m_SuperMap_Exit = Building("SuperMap_Exit", Identity.EntityType.SuperMap_Exit, typeof(Sprite_SuperMap_Exit));
        var sprite = m_SuperMap_Exit.transform.Find("Sprite").GetComponent<Sprite_SuperMap_Exit>();
        foreach (var look in new[] { "Entrance", "Exit", "Entrance_And_Exit", "Inactive" })
        {
            Inspector.Set(sprite, "m_Sprite_" + look, new Sprite { name = "SuperMap_Exit_" + look });
        }
        var portal = Prefab_Builder.Child(m_SuperMap_Exit, m_Patrol_Point_SuperMap_Exit, typeof(Patrol_Point_SuperMap_Exit));
        Inspector.Set(portal.GetComponent<Patrol_Point_SuperMap_Exit>(), "m_Radius", 0.1f);
        var entrance = Prefab_Builder.Child(portal, "Patrol_Point_Move_Entrance", typeof(Patrol_Point_Move));
        var exit = Prefab_Builder.Child(portal, m_Patrol_Point_Move_Exit, typeof(Patrol_Point_Move));
        exit.transform.localPosition = new Vector3(0f, -0.4f, 0f);
        Prefab_Builder.Child(portal, m_Exit_Target).transform.localPosition = new Vector3(0.4f, -0.4f, 0f);
        foreach (var point in new[] { portal, entrance, exit })
        {
            Inspector.Set(point.GetComponent<Patrol_Point>(), "m_Min_Delay", 0.2f);
            Inspector.Set(point.GetComponent<Patrol_Point>(), "m_Max_Delay", 0.2f);
        }

        m_Door_Animations = Door_Animations();
        m_Door = Prefab_Builder.Root("Door");
        var logic = Prefab_Builder.Child(m_Door, "Logic", typeof(Door_Logic), typeof(AudioSource));
        logic.GetComponent<AudioSource>().playOnAwake = false;
        logic.GetComponent<AudioSource>().clip = Assets.Sound_Clip("Door", 1f);
        Prefab_Builder.Child(m_Door, "Sprite", typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController = m_Door_Animations;
        var obstacle = Prefab_Builder.Child(m_Door, "Obstacle", typeof(BoxCollider2D), typeof(Rigidbody2D));
        obstacle.layer = LayerMask.NameToLayer(LayerNames.m_Obstacles);
        obstacle.GetComponent<BoxCollider2D>().size = m_Door_Size;
        obstacle.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
    }

    /// <summary>
    /// A door's animations: closed (the first state), opening, opened and closing; the opened and
    /// closed states tell the door's logic. The forced triggers set a state without its transition.
    /// </summary>
    static RuntimeAnimatorController Door_Animations()
    {
        var controller = new RuntimeAnimatorController { name = "Door" };
        controller.Add_State("Closed", 1f, ScriptableObject.CreateInstance<Door_Closed_Behaviour>());
        controller.Add_State("Opening", m_Door_Moving_Time).m_Next_After_Length = "Opened";
        controller.Add_State("Opened", 1f, ScriptableObject.CreateInstance<Door_Opened_Behaviour>());
        controller.Add_State("Closing", m_Door_Moving_Time).m_Next_After_Length = "Closed";
        controller.m_Transitions.Add((null, "Door_Open", "Opening"));
        controller.m_Transitions.Add((null, "Door_Close", "Closing"));
        controller.m_Transitions.Add((null, "Door_Force_Open", "Opened"));
        controller.m_Transitions.Add((null, "Door_Force_Close", "Closed"));
        return controller;
    }
}
