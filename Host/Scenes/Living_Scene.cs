using UnityEngine;

public static partial class Scenes
{
    public const string m_Living_Level = "Level_3";
    public const string m_West_Map_Name = "Map_3_West";
    public const string m_East_Map_Name = "Map_3_East";
    /// <summary>The land of each of the living level's maps, relative to the map's origin: 12 by 8 world units.</summary>
    public static readonly Bounds m_Living_Land = new Bounds(new Vector3(6f, 4f, 0f), new Vector3(12f, 8f, 0f));
    /// <summary>The east map lies apart from the west one, so that the two never overlap.</summary>
    public static readonly Vector3 m_East_Origin = new Vector3(20f, 0f, 0f);
    /// <summary>The level's scripted end, after the wrecks' removal (the later one at 30 s).</summary>
    public const float m_Living_End_Time = 40f;

    /// <summary>
    /// The living level: two maps, the west one shown first. Its parts are built in files of their
    /// own: the transporters and patrol points, the idle life, the portals and the doors. Its victory
    /// and defeat actions sit under the east map's Trigger_Manager, with its end: a timer from the
    /// game's start destroys the opponent's units on the east map, then the level is won. No
    /// level-selection map follows: the result screen's Next ends the program.
    /// </summary>
    static void Build_Level_3()
    {
        var maps = Build_Level((m_West_Map_Name, Vector3.zero, m_Living_Land), (m_East_Map_Name, m_East_Origin, m_Living_Land));
        Add_Transport(maps[0], maps[1]);
        Add_Life(maps[0], maps[1]);
        Add_Portals_And_Doors(maps[0], maps[1]);

        var actions = Prefab_Builder.Child(SuperMap_Controller_Of(maps[1]).transform.Find("Trigger_Manager").gameObject, "End");
        var victory = Add_Victory_And_Defeat(actions, "", "The east is cleared.");
        var destroy_all = Prefab_Builder.Child(actions, "Destroy_All_Enemies", typeof(Trigger_Action_Destroy_All));
        Inspector.Set(destroy_all.GetComponent<Trigger_Action_Destroy_All>(), "m_Owner", Ownership.Faction.Empire_Ascending_Order);
        var end = Prefab_Builder.Child(actions, "End_Actions", typeof(Trigger_Action_Multiple));
        Inspector.Link(end.GetComponent<Trigger_Action_Multiple>(), "m_Trigger_Actions", destroy_all, victory);
        var start = Prefab_Builder.Child(actions, "End_Game_Start", typeof(Trigger_Event_GameStart));
        Inspector.Link(start.GetComponent<Trigger_Event_GameStart>(), "m_Trigger_Action", Timer(actions, "End_Timer", m_Living_End_Time, end));
    }

    static partial void Add_Transport(GameObject west, GameObject east);
    static partial void Add_Life(GameObject west, GameObject east);
    static partial void Add_Portals_And_Doors(GameObject west, GameObject east);
}
