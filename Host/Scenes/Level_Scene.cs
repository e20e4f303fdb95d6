using UnityEngine;

public static partial class Scenes
{
    /// <summary>The first level. Its map and units come with the unit core.</summary>
    static void Build_Level_1()
    {
        Add_Create_Variables_Save();
    }
}
