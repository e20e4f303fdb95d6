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

    /// <summary>
    /// The living level: two maps, the west one shown first. Its parts are built in files of their
    /// own: the transporters and patrol points, the idle life, the portals and the doors.
    /// </summary>
    static void Build_Level_3()
    {
        var maps = Build_Level((m_West_Map_Name, Vector3.zero, m_Living_Land), (m_East_Map_Name, m_East_Origin, m_Living_Land));
        Add_Transport(maps[0], maps[1]);
        Add_Life(maps[0], maps[1]);
        Add_Portals_And_Doors(maps[0], maps[1]);
    }

    static partial void Add_Transport(GameObject west, GameObject east);
    static partial void Add_Life(GameObject west, GameObject east);
    static partial void Add_Portals_And_Doors(GameObject west, GameObject east);
}
