using System.Collections.Generic;
using Cinemachine;
using SuperTiled2Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public const string m_Map_Name = "Map_1";
    /// <summary>The map's land: 8 by 5 world units from the origin.</summary>
    public static readonly Bounds m_Land = new Bounds(new Vector3(4f, 2.5f, 0f), new Vector3(8f, 5f, 0f));
    /// <summary>A wall in the map's north-west, an obstacle for the ground graphs.</summary>
    public static readonly Bounds m_Wall = new Bounds(new Vector3(1.5f, 3.5f, 0f), new Vector3(0.2f, 2f, 0f));

    /// <summary>
    /// The first level: one Tiled map with its controller hierarchy, the scene's managers, the
    /// cameras, and two armies close enough to see each other.
    /// </summary>
    static void Build_Level_1()
    {
        // The managers wake first, as the project's script execution order has them.
        var game = new GameObject("Game");
        game.AddComponent<SerializedGameObject>();
        game.AddComponent<GUID_Manager>();
        game.AddComponent<SerializableTimerController>();
        game.AddComponent<Statistics_Tracker>();
        game.AddComponent<Player_Resources>();
        game.AddComponent<LayerCollisionMatrix>();
        game.AddComponent<Sound3DController>();
        game.AddComponent<Astar_Graph_Manager>();
        // The graph manager turns pathfinding on once it has made the graphs.
        game.AddComponent<AstarPath>().enabled = false;
        Add_Create_Variables_Save();

        var main_camera = new GameObject("Main Camera", typeof(Camera), typeof(CinemachineBrain), typeof(Camera_Blender));
        main_camera.tag = "MainCamera";
        main_camera.GetComponent<Camera>().orthographicSize = 2.5f;
        Add_Minimap_Display();

        var map = Build_Map(m_Map_Name);
        var spawn = SuperMap_Controller_Of(map).transform.Find("EntitySpawn").gameObject;

        Place(spawn, Unit_Prefabs.m_Humvee, Ownership.Faction.West_World_Alliance, new Vector2(3.0f, 2.5f));
        Place(spawn, Unit_Prefabs.m_Soldier, Ownership.Faction.West_World_Alliance, new Vector2(3.3f, 2.2f));
        Place(spawn, Unit_Prefabs.m_Soldier, Ownership.Faction.West_World_Alliance, new Vector2(3.3f, 2.8f));
        Place(spawn, Unit_Prefabs.m_Grenadier, Ownership.Faction.West_World_Alliance, new Vector2(3.1f, 3.1f));
        Place(spawn, Unit_Prefabs.m_Soldier, Ownership.Faction.Empire_Ascending_Order, new Vector2(4.6f, 2.2f));
        Place(spawn, Unit_Prefabs.m_Soldier, Ownership.Faction.Empire_Ascending_Order, new Vector2(4.6f, 2.8f));
        Place(spawn, Unit_Prefabs.m_Dog, Ownership.Faction.Empire_Ascending_Order, new Vector2(4.8f, 2.5f));
        Place(spawn, Unit_Prefabs.m_Noyi, Ownership.Faction.Empire_Ascending_Order, new Vector2(4.9f, 3.1f));
    }

    public static GameObject SuperMap_Controller_Of(GameObject map) { return map.transform.Find(nameof(SuperMap_Controller)).gameObject; }

    /// <summary>
    /// A Tiled map as the importer makes it, with the controller hierarchy its scripts look up.
    /// </summary>
    static GameObject Build_Map(string name)
    {
        var map = new GameObject(name, typeof(SerializedGameObject), typeof(SuperMap), typeof(SuperCustomProperties));
        map.GetComponent<SuperCustomProperties>().m_Properties.Add(new CustomProperty { m_Name = "Starting_Resources_WWA", m_Value = "1000" });
        map.GetComponent<SuperCustomProperties>().m_Properties.Add(new CustomProperty { m_Name = "Starting_Resources_EAO", m_Value = "1000" });

        var controller = Prefab_Builder.Child(map, nameof(SuperMap_Controller), typeof(SuperMap_Controller));
        var user_interface = Prefab_Builder.Child(controller, "User_Interface");
        var camera_controller = Prefab_Builder.Child(user_interface, "Camera_Controller", typeof(Camera_Controller), typeof(Camera_Center));
        // The recorder comes first: the scroller moves the camera, and so the recorder, when it wakes.
        Prefab_Builder.Child(camera_controller, "Minimap_Recorder", typeof(CinemachineVirtualCamera), typeof(Minimap_Recorder));
        var game_camera = Prefab_Builder.Child(camera_controller, "Game_Camera_Controller", typeof(Game_Camera_Controller));
        Prefab_Builder.Child(game_camera, "Virtual_Camera", typeof(CinemachineVirtualCamera), typeof(CinemachineFramingTransposer));
        Prefab_Builder.Child(game_camera, "Camera_Scroller", typeof(Camera_Scroller));

        Prefab_Builder.Child(controller, "UnitSelection", typeof(UnitSelection));
        Inspector.Set(Prefab_Builder.Child(controller, "FormationManager", typeof(FormationManager)).GetComponent<FormationManager>(),
                      "m_Formation_Prefab", Unit_Prefabs.m_Formation);
        Prefab_Builder.Child(controller, "Trigger_Manager", typeof(Trigger_Manager));
        Prefab_Builder.Child(controller, "EntitySpawn", typeof(EntitySpawn));
        var bounds = Prefab_Builder.Child(controller, "TileLayerBounds", typeof(TileLayerBounds)).GetComponent<TileLayerBounds>();
        Inspector.Set(bounds, "m_Bounds_Land", m_Land);
        Inspector.Set(bounds, "m_Bounds_Land_Or_Water", m_Land);
        Inspector.Set(bounds, "m_Bounds_Flight", new Bounds(m_Land.center, m_Land.size + new Vector3(1f, 1f, 0f)));

        var obstacles = Prefab_Builder.Child(map, TiledNames.ObjectLayers.m_Obstacles, typeof(SuperObjectLayer));
        var wall = Prefab_Builder.Child(obstacles, "Wall", typeof(BoxCollider2D));
        wall.layer = LayerMask.NameToLayer(LayerNames.m_Obstacles);
        wall.transform.position = m_Wall.center;
        wall.GetComponent<BoxCollider2D>().size = m_Wall.size;
        return map;
    }

    /// <summary>The minimap in the corner of the screen, with its own camera.</summary>
    static void Add_Minimap_Display()
    {
        var display = UI_Builder.Element(UI_Builder.Canvas("Interface").transform, "Minimap_Display", new Vector2(1800f, 120f), new Vector2(240f, 240f));
        display.AddComponent<SerializedGameObject>();
        display.AddComponent<RawImage>();
        display.AddComponent<Image>();
        display.AddComponent<Minimap_Display>();
        var camera = new GameObject("Minimap_Camera", typeof(Camera), typeof(CinemachineBrain), typeof(Camera_Blender));
        camera.transform.SetParent(display.transform, false);
    }

    /// <summary>A unit of the owner placed on the map, as the level editor places prefabs.</summary>
    public static GameObject Place(GameObject spawn, GameObject prefab, Ownership.Faction owner, Vector2 position)
    {
        var unit = Object.Instantiate(prefab, spawn.transform);
        unit.name = prefab.name;
        unit.transform.position = position;
        Inspector.Set(Unit_Prefabs.Logic(unit).GetComponent<Ownership>(), "m_Owner", owner);
        var parent = spawn.GetComponent<SerializedGameObject>();
        parent.Set_NextChildID(parent.Get_NextChildID() + 1);
        unit.GetComponent<SerializedGameObject>().Set_ChildID(parent.Get_NextChildID());
        return unit;
    }
}
