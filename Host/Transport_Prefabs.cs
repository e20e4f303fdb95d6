using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs of the living level's transport: the hovercraft (a water unit whose passengers sit on
/// its seats), the chinook (it lands and takes off; boarded units are hidden inside) and the flare it
/// drops where it lands, the airplane (it drops its units by parachute), and the infantry that rides
/// them: marines (soldiers a level designer can give patrol points) and paratroopers. Each unit is
/// laid out as the code finds it: the transporter's seats and exits under its logic object, the
/// chinook's ground obstruction beside it, the shadows under the sprites.
/// </summary>
public static partial class Unit_Prefabs
{
    public static GameObject m_Marine, m_Paratrooper, m_Hovercraft, m_Chinook, m_Flare, m_Airplane;

    public const string m_Graph_Water = "Water";
    public const string m_Graph_Flight = "Flight";
    /// <summary>How long the hovercraft's door takes to open, and a paratrooper's landing animation.</summary>
    public const float m_Door_Opening_Time = 0.5f;
    public const float m_Landing_Animation_Time = 0.5f;

    static partial void Create_Transport()
    {
        m_Marine = Unit("Marine", Identity.EntityType.Soldier, typeof(Attack_Range), typeof(Sprite_Logic), 1.5f, 1f, 0.1f,
                        typeof(Patrol_Point_Processor), typeof(SubstanceD_Harm_Receiver));
        Inspector.Set(Logic(m_Marine).GetComponent<Attack_Range>(), "m_Bullet_Prefab", m_Bullet);
        Muzzle(m_Marine, 0.06f);

        // The parachute falls only once a drop starts it.
        m_Paratrooper = Unit("Paratrooper", Identity.EntityType.Soldier, typeof(Attack_Range), typeof(Sprite_Parachute), 1.5f, 1f, 0.1f,
                             typeof(Patrol_Point_Processor), typeof(Parachute), typeof(SubstanceD_Harm_Receiver));
        Inspector.Set(Logic(m_Paratrooper).GetComponent<Attack_Range>(), "m_Bullet_Prefab", m_Bullet);
        Muzzle(m_Paratrooper, 0.06f);
        Logic(m_Paratrooper).GetComponent<Parachute>().enabled = false;
        var paratrooper_sprite = m_Paratrooper.transform.Find("Sprite").gameObject;
        paratrooper_sprite.GetComponent<Animator>().runtimeAnimatorController = Paratrooper_Animations();
        Add_Shadow(paratrooper_sprite);

        m_Hovercraft = Unit("Hovercraft", Identity.EntityType.Hovercraft, null, typeof(Sprite_Logic), 1.5f, 0f, 0.3f,
                            typeof(Transporter_Hovercraft), typeof(Patrol_Point_Processor));
        Inspector.Set(Logic(m_Hovercraft).GetComponent<SeekerGraph>(), "m_Graph_Name", m_Graph_Water);
        // Two seats side by side; the exits lie ahead of the bow, where it touches the shore.
        var seats = Prefab_Builder.Child(Logic(m_Hovercraft), "Transport_Positions");
        Prefab_Builder.Child(seats, "Seat_1").transform.localPosition = new Vector3(-0.06f, 0f, 0f);
        Prefab_Builder.Child(seats, "Seat_2").transform.localPosition = new Vector3(0.06f, 0f, 0f);
        var exits = Prefab_Builder.Child(Logic(m_Hovercraft), "Unboard_Positions");
        Prefab_Builder.Child(exits, "Exit_1").transform.localPosition = new Vector3(-0.1f, 0.3f, 0f);
        Prefab_Builder.Child(exits, "Exit_2").transform.localPosition = new Vector3(0.1f, 0.3f, 0f);
        m_Hovercraft.transform.Find("Sprite").GetComponent<Animator>().runtimeAnimatorController = Hovercraft_Animations();

        m_Flare = Prefab_Builder.Root("Flare", typeof(SpriteRenderer), typeof(Auto_Destroy));

        m_Chinook = Unit("Chinook", Identity.EntityType.Chinook, null, typeof(Sprite_Chinook), 1.5f, 0f, 0.3f,
                         typeof(Transporter_Chinook), typeof(Chinook_Logic), typeof(Patrol_Point_Processor));
        Inspector.Set(Logic(m_Chinook).GetComponent<SeekerGraph>(), "m_Graph_Name", m_Graph_Flight);
        Inspector.Set(Logic(m_Chinook).GetComponent<Chinook_Logic>(), "m_Flare_Prefab", m_Flare);
        var chinook_sprite = m_Chinook.transform.Find("Sprite").gameObject;
        chinook_sprite.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.6f);
        chinook_sprite.GetComponent<Animator>().runtimeAnimatorController = Rotor_Animations("Chinook");
        Add_Shadow(chinook_sprite);
        // The shape the landed chinook blocks on the ground graphs: off until it lands.
        var obstruction = Prefab_Builder.Child(m_Chinook, "Obstruction", typeof(BoxCollider2D), typeof(Rigidbody2D));
        obstruction.layer = LayerMask.NameToLayer(LayerNames.m_Obstacles);
        obstruction.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        obstruction.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        obstruction.GetComponent<Rigidbody2D>().simulated = false;

        m_Airplane = Unit("Airplane", Identity.EntityType.Airplane, null, typeof(Sprite_Logic), 1.5f, 0f, 0.5f,
                          typeof(Transporter_Airplane), typeof(Patrol_Point_Processor_Airplane));
        Inspector.Set(Logic(m_Airplane).GetComponent<SeekerGraph>(), "m_Graph_Name", m_Graph_Flight);
        // Only patrol points load and drop the airplane's units.
        Inspector.Set(Logic(m_Airplane).GetComponent<Transporter_Airplane>(), "m_User_Controlled_Transporting", false);
        var engine = Prefab_Builder.Child(Logic(m_Airplane), "Engine_Sound", typeof(AudioSource)).GetComponent<AudioSource>();
        engine.playOnAwake = false;
        engine.clip = Assets.Sound_Clip("Airplane_Engine", 3f);
    }

    /// <summary>The shadow under a sprite, on the sorting layer where the sprites look for it.</summary>
    static void Add_Shadow(GameObject sprite)
    {
        Prefab_Builder.Child(sprite, "Shadow", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sortingLayerName = "Shadows";
    }

    /// <summary>A paratrooper hangs on its parachute, then plays its landing once.</summary>
    static RuntimeAnimatorController Paratrooper_Animations()
    {
        var controller = new RuntimeAnimatorController { name = "Paratrooper" };
        controller.Add_State("Idle", 1f);
        controller.Add_State("Parachute", 1f);
        controller.Add_State("Landing", m_Landing_Animation_Time);
        controller.m_Transitions.Add((null, "Parachute", "Parachute"));
        controller.m_Transitions.Add((null, "Landing", "Landing"));
        return controller;
    }

    /// <summary>
    /// The hovercraft's door: it opens for a moment, and the opened state tells the hovercraft; it
    /// closes at once.
    /// </summary>
    static RuntimeAnimatorController Hovercraft_Animations()
    {
        var controller = new RuntimeAnimatorController { name = "Hovercraft" };
        controller.Add_State("Door_Closed", 1f);
        controller.Add_State("Door_Opening", m_Door_Opening_Time).m_Next_After_Length = "Door_Opened";
        controller.Add_State("Door_Opened", 1f, ScriptableObject.CreateInstance<Hovercraft_Door_Opened_Behaviour>());
        controller.m_Transitions.Add((null, "Door_Open", "Door_Opening"));
        controller.m_Transitions.Add((null, "Door_Close", "Door_Closed"));
        return controller;
    }

    static RuntimeAnimatorController Rotor_Animations(string name)
    {
        var controller = new RuntimeAnimatorController { name = name };
        controller.Add_State("Rotor", 1f);
        return controller;
    }
}
