using System.Linq;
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
    /// <summary>The time from the game's start to the victory: the two armies' fight is over by then.</summary>
    public const float m_Victory_Time = 6f;
    public const int m_Remote_Action_Id = 1;
    /// <summary>The level-selection map that the first level's victory leads on to.</summary>
    public const string m_Level_Selection = "Level_Selection";
    /// <summary>Where the enemy patrol stands, uncovered at the game's start.</summary>
    public static readonly Bounds m_Patrol_Area = new Bounds(new Vector3(4.8f, 2.65f, 0f), new Vector3(1.2f, 1.5f, 0f));
    /// <summary>The main camera's blends between its virtual cameras (the brain's default blend).</summary>
    public const float m_Blend_Time = 0.2f;
    /// <summary>How long the trigger camera is on at the start: the blend to the patrol, then the patrol shown.</summary>
    public const float m_Preview_Time = 0.4f;
    /// <summary>The camera's bounds from the game's start on.</summary>
    public static readonly Bounds m_Battlefield = new Bounds(new Vector3(4f, 2.5f, 0f), new Vector3(6f, 4f, 0f));
    /// <summary>A wall in the map's north-west, an obstacle for the ground graphs.</summary>
    public static readonly Bounds m_Wall = new Bounds(new Vector3(1.5f, 3.5f, 0f), new Vector3(0.2f, 2f, 0f));

    /// <summary>
    /// The first level: one Tiled map with its controller hierarchy, the scene's managers, the
    /// cameras, the level's scripting, and two armies close enough to see each other.
    /// </summary>
    static void Build_Level_1()
    {
        var map = Build_Level(m_Map_Name);
        Add_Triggers(SuperMap_Controller_Of(map).transform.Find("Trigger_Manager").gameObject);

        // Layers that only the harder difficulties keep: a wall each in the south-east.
        Add_Wall(Prefab_Builder.Child(map, "medium_Obstacles", typeof(SuperObjectLayer)), new Vector2(6.5f, 0.6f));
        Add_Wall(Prefab_Builder.Child(map, "hard_Obstacles", typeof(SuperObjectLayer)), new Vector2(7.2f, 0.6f));

        var spawn = SuperMap_Controller_Of(map).transform.Find("EntitySpawn").gameObject;
        Place(spawn, Unit_Prefabs.m_Radar, Ownership.Faction.West_World_Alliance, new Vector2(1.0f, 1.0f));
        Place(spawn, Unit_Prefabs.m_Humvee, Ownership.Faction.West_World_Alliance, new Vector2(3.0f, 2.5f));
        Place(spawn, Unit_Prefabs.m_Soldier, Ownership.Faction.West_World_Alliance, new Vector2(3.3f, 2.2f));
        Place(spawn, Unit_Prefabs.m_Soldier, Ownership.Faction.West_World_Alliance, new Vector2(3.3f, 2.8f));
        Place(spawn, Unit_Prefabs.m_Grenadier, Ownership.Faction.West_World_Alliance, new Vector2(3.1f, 3.1f));
        Place(spawn, Unit_Prefabs.m_Soldier, Ownership.Faction.Empire_Ascending_Order, new Vector2(4.6f, 2.2f));
        Place(spawn, Unit_Prefabs.m_Soldier, Ownership.Faction.Empire_Ascending_Order, new Vector2(4.6f, 2.8f));
        Place(spawn, Unit_Prefabs.m_Dog, Ownership.Faction.Empire_Ascending_Order, new Vector2(4.8f, 2.5f));
        Place(spawn, Unit_Prefabs.m_Noyi, Ownership.Faction.Empire_Ascending_Order, new Vector2(4.9f, 3.1f));
    }

    /// <summary>A level of one map at the origin, the size of the first level's land.</summary>
    static GameObject Build_Level(string map_name)
    {
        var map = Build_Level((map_name, Vector3.zero, m_Land))[0];
        Add_Wall(Prefab_Builder.Child(map, TiledNames.ObjectLayers.m_Obstacles, typeof(SuperObjectLayer)), m_Wall);
        return map;
    }

    /// <summary>
    /// What every level holds: the main camera, the scene's managers (they wake first of the scripts,
    /// as the project's script execution order has them), the interface, and the level's Tiled maps,
    /// each at its origin with its land (relative to the origin, as the importer stores it). The
    /// first map is the one shown at the start.
    /// </summary>
    static GameObject[] Build_Level(params (string name, Vector3 origin, Bounds land)[] maps)
    {
        // The main camera is on before the managers wake (Sound3DController keeps Camera.main).
        // A saved object, so a savegame brings the view back to where it was.
        var main_camera = new GameObject("Main Camera", typeof(SerializedGameObject), typeof(Camera), typeof(CinemachineBrain), typeof(Camera_Blender));
        main_camera.tag = "MainCamera";
        main_camera.GetComponent<Camera>().orthographicSize = 2.5f;
        main_camera.GetComponent<Camera>().cullingMask = ~LayerMask.GetMask(Settings.m_Minimap_Layer);
        main_camera.GetComponent<CinemachineBrain>().m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.EaseInOut, m_Blend_Time);

        var game = new GameObject("Game");
        game.AddComponent<SerializedGameObject>();
        game.AddComponent<GUID_Manager>();
        game.AddComponent<SerializableTimerController>();
        // Variables_Save is made once GUIDs and timers can be had, before the managers that read it.
        Add_Create_Variables_Save(game);
        game.AddComponent<Statistics_Tracker>();
        game.AddComponent<Player_Resources>();
        game.AddComponent<LayerCollisionMatrix>();
        game.AddComponent<Sound3DController>();
        game.AddComponent<Astar_Graph_Manager>();
        // The graph manager turns pathfinding on once it has made the graphs.
        game.AddComponent<AstarPath>().enabled = false;
        game.AddComponent<AudioSource>().playOnAwake = false;
        var victory_manager = game.AddComponent<Victory_Manager>();
        Inspector.Set(victory_manager, "m_AudioClip_Victory", Assets.m_Victory_Clip);
        Inspector.Set(victory_manager, "m_AudioClip_Defeat", Assets.m_Defeat_Clip);
        game.AddComponent<UnitSelectionGroups>();
        game.AddComponent<HotkeyManager>();
        Assets.Set_Cursor_Textures(game.AddComponent<Cursor_Textures>());
        var music = Prefab_Builder.Child(game, "Music_Player", typeof(AudioSource), typeof(Music_Player));
        music.GetComponent<AudioSource>().playOnAwake = false;
        Inspector.Set(music.GetComponent<Music_Player>(), "m_Clips", new List<AudioClip>(Assets.m_Level_Music));
        Build_Interface(game);

        var built = maps.Select(map => Build_Map(map.name, map.origin, map.land)).ToArray();
        // The other maps are saved with their interface off: their cameras wake and start when the map
        // is first shown, so that no other map's start moves the one main camera away from the shown one.
        foreach (var map in built.Skip(1)) SuperMap_Controller_Of(map).transform.Find("User_Interface").gameObject.SetActive(false);
        // The map selector comes last in the script execution order (its Start shows only the
        // viewed map once every other script has started).
        var selector = new GameObject("SuperMap_Selector", typeof(SerializedGameObject));
        Inspector.Set(selector.AddComponent<SuperMap_Selector>(), "m_Viewed_SuperMap_Name", maps[0].name);
        return built;
    }

    public static GameObject SuperMap_Controller_Of(GameObject map) { return map.transform.Find(nameof(SuperMap_Controller)).gameObject; }

    /// <summary>
    /// A Tiled map as the importer makes it, with the controller hierarchy its scripts look up.
    /// </summary>
    static GameObject Build_Map(string name, Vector3 origin, Bounds land)
    {
        var map = new GameObject(name, typeof(SerializedGameObject), typeof(SuperMap), typeof(SuperCustomProperties));
        map.transform.position = origin;
        var world_land = new Bounds(origin + land.center, land.size);
        map.GetComponent<SuperCustomProperties>().m_Properties.Add(new CustomProperty { m_Name = "Starting_Resources_WWA", m_Value = "1000" });
        map.GetComponent<SuperCustomProperties>().m_Properties.Add(new CustomProperty { m_Name = "Starting_Resources_EAO", m_Value = "1000" });

        var controller = Prefab_Builder.Child(map, nameof(SuperMap_Controller), typeof(SuperMap_Controller));
        var user_interface = Prefab_Builder.Child(controller, "User_Interface");
        var camera_controller = Prefab_Builder.Child(user_interface, "Camera_Controller", typeof(Camera_Controller), typeof(Camera_Center),
                                                      typeof(ZoomController), typeof(Camera_Resizer), typeof(Camera_Confiner));
        // The recorder comes first: the scroller moves the camera, and so the recorder, when it wakes.
        Prefab_Builder.Child(camera_controller, "Minimap_Recorder", typeof(CinemachineVirtualCamera), typeof(Minimap_Recorder)).layer = LayerMask.NameToLayer(Settings.m_Minimap_Layer);
        var game_camera = Prefab_Builder.Child(camera_controller, "Game_Camera_Controller", typeof(Game_Camera_Controller));
        var virtual_camera = Prefab_Builder.Child(game_camera, "Virtual_Camera", typeof(CinemachineVirtualCamera), typeof(CinemachineFramingTransposer), typeof(CinemachineConfiner));
        // Its lens as the zoom starts it, so a map first shown later is not zoomed toward the pointer from another size.
        virtual_camera.GetComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize = (float)Inspector.Get(camera_controller.GetComponent<ZoomController>(), "m_SelectedZoom");
        Prefab_Builder.Child(game_camera, "Camera_Scroller", typeof(Camera_Scroller));
        // The camera's bounds, as the map's importer writes them into the confiner's polygon.
        var confiner = Prefab_Builder.Child(camera_controller, "Camera_Bounds", typeof(PolygonCollider2D));
        confiner.GetComponent<PolygonCollider2D>().isTrigger = true;
        virtual_camera.GetComponent<CinemachineConfiner>().m_BoundingShape2D = confiner.GetComponent<PolygonCollider2D>();
        camera_controller.GetComponent<Camera_Confiner>().Import_Bounds(world_land);

        // The selection and the cursor belong to the map's interface, off while the map is not shown.
        Prefab_Builder.Child(user_interface, "UnitSelection", typeof(UnitSelection), typeof(UnitCommands), typeof(Cursor_Setter), typeof(Unit_Multi_Selection));
        Inspector.Set(Prefab_Builder.Child(controller, "FormationManager", typeof(FormationManager)).GetComponent<FormationManager>(),
                      "m_Formation_Prefab", Unit_Prefabs.m_Formation);
        // The bounds wake before the fog, which is sized from them.
        var bounds = Prefab_Builder.Child(controller, "TileLayerBounds", typeof(TileLayerBounds)).GetComponent<TileLayerBounds>();
        Inspector.Set(bounds, "m_Bounds_Land", land);
        Inspector.Set(bounds, "m_Bounds_Land_Or_Water", land);
        Inspector.Set(bounds, "m_Bounds_Flight", new Bounds(land.center, land.size + new Vector3(1f, 1f, 0f)));
        Add_Fog_Of_War(controller);
        Prefab_Builder.Child(controller, "Trigger_Manager", typeof(Trigger_Manager));
        Prefab_Builder.Child(controller, "Difficulty_Controller", typeof(Difficulty_Controller));
        Prefab_Builder.Child(controller, "EntitySpawn", typeof(EntitySpawn));
        return map;
    }

    /// <summary>
    /// The map's fog of war: the manager's rect, turned by 45 degrees as the discoveries expect it,
    /// the texture's canvas and the circle and box discoveries.
    /// </summary>
    static void Add_Fog_Of_War(GameObject controller)
    {
        var fog = Prefab_Builder.Adopt(controller, new GameObject("Fog_Of_War", typeof(RectTransform)));
        fog.transform.rotation = Quaternion.Euler(0f, 0f, 45f);
        fog.AddComponent<Fog_Of_War_Manager_Logic>();
        var texture = Prefab_Builder.Adopt(fog, new GameObject("Fog_Of_War_Texture", typeof(RectTransform), typeof(Canvas)));
        texture.AddComponent<Fog_Of_War_Manager_Texture>();
        Prefab_Builder.Adopt(texture, new GameObject("Fog_Of_War_Image", typeof(RectTransform), typeof(RawImage)));
        Prefab_Builder.Child(fog, "Fog_Of_War_Discovery_Circle", typeof(Fog_Of_War_Discovery_Circle));
        Prefab_Builder.Child(fog, "Fog_Of_War_Discovery_Box", typeof(Fog_Of_War_Discovery_Box));
    }

    static void Add_Wall(GameObject layer, Vector2 position)
    {
        Add_Wall(layer, new Bounds(position, new Vector2(0.2f, 0.8f)));
    }

    /// <summary>A wall of the obstacle layer: the ground graphs go round it.</summary>
    public static GameObject Add_Wall(GameObject layer, Bounds bounds)
    {
        var wall = Prefab_Builder.Child(layer, "Wall", typeof(BoxCollider2D));
        wall.layer = LayerMask.NameToLayer(LayerNames.m_Obstacles);
        wall.transform.position = bounds.center;
        wall.GetComponent<BoxCollider2D>().size = bounds.size;
        return wall;
    }

    /// <summary>
    /// The level's scripting, as a level designer places it under the map's Trigger_Manager. At game
    /// start the objective hint shows, the fog over the enemy patrol lifts, the camera is confined to
    /// the battlefield, a trigger camera shows the patrol (blended to and from) before the view returns,
    /// the patrol's alarm sounds and the victory timer starts (the hints named medium_ and hard_ only on those difficulties). When the time is up, a remote action fires the remote event that
    /// removes the objective hint, and the level is won. The defeat action waits for a caller.
    /// </summary>
    static void Add_Triggers(GameObject trigger_manager)
    {
        var events = Prefab_Builder.Child(trigger_manager, "Events");
        var actions = Prefab_Builder.Child(trigger_manager, "Actions");

        var objective = Hint(actions, "Hint_Objective", "Defeat the enemy patrol.");
        var medium_hint = Hint(actions, "medium_Hint", "Their Noyi takes over minds: keep your soldiers apart.");
        var hard_hint = Hint(actions, "hard_Hint", "No reinforcements will come.");

        var victory = Add_Victory_And_Defeat(actions, m_Level_Selection, "The enemy patrol is beaten.");

        var remote = Prefab_Builder.Child(actions, "Remote", typeof(Trigger_Action_Remote));
        Inspector.Set(remote.GetComponent<Trigger_Action_Remote>(), "m_Remote_Action_Id", m_Remote_Action_Id);
        var remote_event = Prefab_Builder.Child(events, "Remote_Event", typeof(Trigger_Event_Remote));
        Inspector.Set(remote_event.GetComponent<Trigger_Event_Remote>(), "m_Remote_Action_Id", m_Remote_Action_Id);
        var remove_objective = Prefab_Builder.Child(actions, "Remove_Objective", typeof(Trigger_Action_Destroy));
        Inspector.Link(remove_objective.GetComponent<Trigger_Action_Destroy>(), "m_Destruction_Targets", objective);
        Inspector.Link(remote_event.GetComponent<Trigger_Event_Remote>(), "m_Trigger_Action", remove_objective);

        var end = Prefab_Builder.Child(actions, "End_Actions", typeof(Trigger_Action_Multiple));
        Inspector.Link(end.GetComponent<Trigger_Action_Multiple>(), "m_Trigger_Actions", remote, victory);
        var timer = Timer(actions, "Victory_Timer", m_Victory_Time, end);

        // The fog over the enemy patrol is lifted: the box of the area's collider, uncovered by its discoverer.
        var area = Prefab_Builder.Child(trigger_manager, "Patrol_Area", typeof(BoxCollider2D), typeof(Fog_Of_War_Discoverer_Box));
        area.transform.position = m_Patrol_Area.center;
        area.GetComponent<BoxCollider2D>().size = m_Patrol_Area.size;
        area.GetComponent<BoxCollider2D>().isTrigger = true;
        area.GetComponent<Fog_Of_War_Discoverer_Box>().enabled = false;
        var reveal = Prefab_Builder.Child(actions, "Reveal_Patrol", typeof(Trigger_Action_Reveal));
        Inspector.Link(reveal.GetComponent<Trigger_Action_Reveal>(), "m_Collider2D", area);

        // The camera is confined to the battlefield; a trigger camera shows the patrol for a moment
        // and gives the view back.
        var preview = Prefab_Builder.Child(actions, "Patrol_Preview", typeof(Trigger_Action_Camera_Follow_Start));
        Prefab_Builder.Child(Prefab_Builder.Child(preview, "Preview_Confiner", typeof(Camera_Confiner)), "Preview_Bounds", typeof(PolygonCollider2D))
            .GetComponent<PolygonCollider2D>().isTrigger = true;
        var preview_camera = Prefab_Builder.Child(preview, "Preview_Camera", typeof(CinemachineVirtualCamera), typeof(CinemachineConfiner));
        preview_camera.transform.position = m_Patrol_Area.center;
        preview_camera.GetComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize = 1.5f;
        preview_camera.GetComponent<CinemachineVirtualCamera>().enabled = false;
        preview_camera.GetComponent<CinemachineConfiner>().m_BoundingShape2D = preview.GetComponentInChildren<PolygonCollider2D>();
        var preview_stop = Prefab_Builder.Child(actions, "Patrol_Preview_Stop", typeof(Trigger_Action_Camera_Follow_Stop));
        Inspector.Link(preview_stop.GetComponent<Trigger_Action_Camera_Follow_Stop>(), "m_Trigger_Action_Camera_Follow_Start", preview);
        var battlefield = Prefab_Builder.Child(trigger_manager, "Battlefield", typeof(BoxCollider2D));
        battlefield.transform.position = m_Battlefield.center;
        battlefield.GetComponent<BoxCollider2D>().size = m_Battlefield.size;
        battlefield.GetComponent<BoxCollider2D>().isTrigger = true;
        var confine = Prefab_Builder.Child(actions, "Confine_Battlefield", typeof(Trigger_Action_Camera_Confine));
        Inspector.Link(confine.GetComponent<Trigger_Action_Camera_Confine>(), "m_Collider2D", battlefield);
        var preview_end = Prefab_Builder.Child(actions, "Preview_End", typeof(Trigger_Action_Multiple));
        Inspector.Link(preview_end.GetComponent<Trigger_Action_Multiple>(), "m_Trigger_Actions", preview_stop);
        var preview_timer = Timer(actions, "Preview_Timer", m_Preview_Time, preview_end);

        // The patrol's alarm sounds where the patrol stands.
        var alarm = Prefab_Builder.Child(actions, "Alarm", typeof(AudioSource), typeof(Trigger_Action_Sound));
        alarm.transform.position = m_Patrol_Area.center;
        alarm.GetComponent<AudioSource>().playOnAwake = false;
        alarm.GetComponent<AudioSource>().clip = Assets.Sound_Clip("Alarm");

        var start = Prefab_Builder.Child(actions, "Start_Actions", typeof(Trigger_Action_Multiple));
        Inspector.Link(start.GetComponent<Trigger_Action_Multiple>(), "m_Trigger_Actions", objective, medium_hint, hard_hint, timer, reveal,
                       confine, preview, preview_timer, alarm);
        var game_start = Prefab_Builder.Child(events, "Game_Start", typeof(Trigger_Event_GameStart));
        Inspector.Link(game_start.GetComponent<Trigger_Event_GameStart>(), "m_Trigger_Action", start);
    }

    /// <summary>
    /// The level's victory and defeat actions, both shown after the outro video; the victory leads on
    /// to the level-selection map (none: the result screen's Next ends the program). The defeat
    /// action waits for a caller (the defeat hotkey).
    /// </summary>
    static GameObject Add_Victory_And_Defeat(GameObject actions, string level_selection, string victory_text)
    {
        var victory = Prefab_Builder.Child(actions, "Victory", typeof(Trigger_Action_Victory)).GetComponent<Trigger_Action_Victory>();
        Inspector.Set(victory, "m_Scene_Name_Video", m_Outro);
        Inspector.Set(victory, "m_Scene_Name_Level_Selection", level_selection);
        Inspector.Set(victory, "m_Victory_Text", victory_text);
        var defeat = Prefab_Builder.Child(actions, "Defeat", typeof(Trigger_Action_Defeat)).GetComponent<Trigger_Action_Defeat>();
        Inspector.Set(defeat, "m_Scene_Name_Video", m_Outro);
        Inspector.Set(defeat, "m_Defeat_Text", "Your forces are beaten.");
        return victory.gameObject;
    }

    /// <summary>A timer: its start action starts it, and when the seconds have passed it runs the action.</summary>
    static GameObject Timer(GameObject parent, string name, float seconds, GameObject action)
    {
        var timer = Prefab_Builder.Child(parent, name, typeof(Trigger_Action_StartTime), typeof(Trigger_Event_Time));
        Inspector.Set(timer.GetComponent<Trigger_Event_Time>(), "m_Time", seconds);
        Inspector.Link(timer.GetComponent<Trigger_Event_Time>(), "m_Trigger_Action", action);
        return timer;
    }

    static GameObject Hint(GameObject parent, string name, string text)
    {
        var hint = Prefab_Builder.Child(parent, name, typeof(Trigger_Action_Hint));
        Inspector.Set(hint.GetComponent<Trigger_Action_Hint>(), "m_Text", text);
        return hint;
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
