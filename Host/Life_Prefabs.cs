using UnityEngine;

/// <summary>
/// The prefabs of the living level's idle life: civilians and the commando they follow, the worm
/// that digs in and out, the roaming mutants, the soldier hidden in cover, and the guards that go to
/// look at a comrade's corpse. Units that wander or look at corpses carry a Patrol_Point_Processor,
/// which roaming and the civilians ask whether a patrol point is being processed.
/// </summary>
public static partial class Unit_Prefabs
{
    public static GameObject m_Civil, m_Commando, m_Worm, m_Mutant, m_Soldier_Hidden, m_Guard;
    public static RuntimeAnimatorController m_Civil_Animations, m_Worm_Animations, m_Soldier_Hidden_Animations;

    /// <summary>How far from where it stands a mutant sets out to roam at most.</summary>
    public const float m_Mutant_Roaming_Radius = 0.8f;
    /// <summary>How long the sprites' animations play: a civilian's walk and idle pause, a worm's digging, a hidden soldier's popping up and ducking.</summary>
    public const float m_Civil_Walk_Time = 5f, m_Civil_Idle_Time = 2f, m_Dig_Time = 0.8f, m_Pop_Up_Time = 0.5f;

    static partial void Create_Life()
    {
        Create_Life_Animations();

        m_Civil = Unit("Civil", Identity.EntityType.Civil, null, typeof(Sprite_Civil), 1f, 0f, 0.12f,
                       typeof(Civil_Logic), typeof(Patrol_Point_Processor), typeof(SubstanceD_Harm_Receiver));
        Animator_Of(m_Civil).runtimeAnimatorController = m_Civil_Animations;

        // The commando sees and shoots farther than the others: it can fire from beyond their sight.
        m_Commando = Unit("Commando", Identity.EntityType.Commando, typeof(Attack_Range_Commando), typeof(Sprite_Commando), 2.2f, 2f, 0.1f,
                          typeof(SubstanceD_Harm_Receiver));
        Inspector.Set(Logic(m_Commando).GetComponent<Attack_Range_Commando>(), "m_Bullet_Prefab", m_Bullet);

        // A worm's health is Health_Worm, which cannot be hurt while the worm is dug in.
        m_Worm = Unit("Worm", Identity.EntityType.Worm, typeof(Attack_Melee), typeof(Sprite_Worm), 1.5f, 0.2f, 0.15f,
                      typeof(Worm_Roaming), typeof(Patrol_Point_Processor));
        Object.DestroyImmediate(Logic(m_Worm).GetComponent<Health>());
        Logic(m_Worm).AddComponent<Health_Worm>();
        Animator_Of(m_Worm).runtimeAnimatorController = m_Worm_Animations;
        var worm_roaming = Logic(m_Worm).GetComponent<Worm_Roaming>();
        Inspector.Set(worm_roaming, "m_Roaming_Time_Min", 1f);
        Inspector.Set(worm_roaming, "m_Roaming_Time_Max", 3f);
        Inspector.Set(worm_roaming, "m_Roaming_Radius", 0.6f);
        Inspector.Set(worm_roaming, "m_Digging_In_Time_Min", 2f);
        Inspector.Set(worm_roaming, "m_Digging_In_Time_Max", 4f);
        Inspector.Set(worm_roaming, "m_Digging_Out_Time_Min", 2f);
        Inspector.Set(worm_roaming, "m_Digging_Out_Time_Max", 4f);
        Inspector.Set(worm_roaming, "m_Digging_Probability", 0.5f);

        m_Mutant = Unit("Mutant", Identity.EntityType.Mutant, typeof(Attack_Range), typeof(Sprite_Logic), 1.5f, 1f, 0.12f,
                        typeof(Simple_Roaming), typeof(Patrol_Point_Processor), typeof(SubstanceD_Harm_Receiver));
        Inspector.Set(Logic(m_Mutant).GetComponent<Attack_Range>(), "m_Bullet_Prefab", m_Bullet);
        Inspector.Set(Logic(m_Mutant).GetComponent<Simple_Roaming>(), "m_Roaming_Time_Min", 1f);
        Inspector.Set(Logic(m_Mutant).GetComponent<Simple_Roaming>(), "m_Roaming_Time_Max", 3f);
        Inspector.Set(Logic(m_Mutant).GetComponent<Simple_Roaming>(), "m_Roaming_Radius", m_Mutant_Roaming_Radius);

        // The hidden soldier stays in its cover: its attack does not move it.
        m_Soldier_Hidden = Unit("Soldier_Hidden", Identity.EntityType.SoldierHidden, typeof(Attack_Soldier_Hidden), typeof(Sprite_Soldier_Hidden),
                                1.5f, 1.2f, 0.1f);
        Inspector.Set(Logic(m_Soldier_Hidden).GetComponent<Attack_Soldier_Hidden>(), "m_Bullet_Prefab", m_Bullet);
        Inspector.Set(Logic(m_Soldier_Hidden).GetComponent<Attack_Soldier_Hidden>(), "m_Control_Movement", false);
        Animator_Of(m_Soldier_Hidden).runtimeAnimatorController = m_Soldier_Hidden_Animations;

        m_Guard = Unit("Guard", Identity.EntityType.Soldier, typeof(Attack_Range), typeof(Sprite_Logic), 1.5f, 1f, 0.1f,
                       typeof(Corpse_Detector), typeof(Patrol_Point_Processor), typeof(SubstanceD_Harm_Receiver));
        Inspector.Set(Logic(m_Guard).GetComponent<Attack_Range>(), "m_Bullet_Prefab", m_Bullet);
        Muzzle(m_Guard, 0.06f);
    }

    static Animator Animator_Of(GameObject unit) { return unit.transform.Find("Sprite").GetComponent<Animator>(); }

    /// <summary>
    /// The sprites' animations. A civilian walks a while, then plays its idle animation ("IDLES",
    /// during which it does not set out anew). A worm digs in, stays underground and digs out; when
    /// the dig-out has played, it is above ground again. A hidden soldier pops up out of its cover
    /// and ducks back into it.
    /// </summary>
    static void Create_Life_Animations()
    {
        m_Civil_Animations = new RuntimeAnimatorController { name = "Civil" };
        m_Civil_Animations.Add_State("Walk", m_Civil_Walk_Time).m_Next_After_Length = "IDLES";
        m_Civil_Animations.Add_State("IDLES", m_Civil_Idle_Time).m_Next_After_Length = "Walk";

        m_Worm_Animations = new RuntimeAnimatorController { name = "Worm" };
        m_Worm_Animations.Add_State("Above", 1f);
        m_Worm_Animations.Add_State("Dig_In", m_Dig_Time).m_Next_After_Length = "Underground";
        m_Worm_Animations.Add_State("Underground", 1f);
        m_Worm_Animations.Add_State("Dig_Out", m_Dig_Time, ScriptableObject.CreateInstance<Worm_Dug_Out_Behaviour>()).m_Next_After_Length = "Above";
        m_Worm_Animations.m_Transitions.Add(("Above", "Dig_In", "Dig_In"));
        m_Worm_Animations.m_Transitions.Add(("Underground", "Dig_Out", "Dig_Out"));

        m_Soldier_Hidden_Animations = new RuntimeAnimatorController { name = "Soldier_Hidden" };
        m_Soldier_Hidden_Animations.Add_State("Hidden", 1f);
        m_Soldier_Hidden_Animations.Add_State("Popping_Up", m_Pop_Up_Time).m_Next_After_Length = "Up";
        m_Soldier_Hidden_Animations.Add_State("Up", 1f);
        m_Soldier_Hidden_Animations.Add_State("Hiding", m_Pop_Up_Time).m_Next_After_Length = "Hidden";
        m_Soldier_Hidden_Animations.m_Transitions.Add(("Hidden", "Pop_Up", "Popping_Up"));
        m_Soldier_Hidden_Animations.m_Transitions.Add(("Popping_Up", "Hide", "Hiding"));
        m_Soldier_Hidden_Animations.m_Transitions.Add(("Up", "Hide", "Hiding"));
    }
}
