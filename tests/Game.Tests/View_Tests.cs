/*
 * Tests the first level's camera, zoom, trigger camera, fog of war and minimap by stepping frames
 * and feeding simulated mouse, wheel and key input. The constructor loads the level, so each test
 * starts from a fresh scene. Camera_Position, Fog and Unit look up live objects each time they are
 * read. Most tests first wait about 40 frames so the trigger camera's blend to the patrol and back
 * has ended before they measure anything.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The first level's view: the camera, its zoom and bounds, the trigger camera, the fog of war and
/// the minimap.
/// </summary>
public class View_Tests : Game_Test
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this load runs once per test.
    /// </summary>
    public View_Tests()
    {
        Game_Host.Load(Assets.m_First_Level_Scene);
    }

    static Vector3 Camera_Position { get { return Camera.main.transform.position; } }
    static Fog_Of_War_Manager_Logic Fog { get { return Object.FindObjectOfType<Fog_Of_War_Manager_Logic>(); } }
    static Identity Unit(Identity.EntityType type, Ownership.Faction owner)
    {
        // First throws when no unit matches the type and owner.
        return Object.FindObjectsOfType<Identity>().First(identity => identity.Get_Unit_Type() == type && identity.GetComponent<Ownership>().Get_Owner() == owner);
    }

    [Fact]
    public void The_Camera_Starts_On_The_Player_Scrolls_At_The_Edge_And_With_Keys_And_Stops_At_The_Bounds()
    {
        Frames(1);
        var humvee = Unit(Identity.EntityType.Humvee, Ownership.Faction.West_World_Alliance);
        // Only x and y are compared, since the camera keeps its own depth.
        Assert.Equal((Vector2)humvee.transform.position, (Vector2)Camera_Position);

        // After the trigger camera, the view is back, inside the battlefield's bounds.
        Frames(40);
        // At an orthographic size of 1.5 the view reaches 1.5 up and down and 1.5 × aspect
        // sideways. The camera centre is therefore held that far inside each bound.
        Assert.Equal(Scenes.m_Battlefield.min.x + 1.5f * Camera.main.aspect, Camera_Position.x, 2);
        // The pointer sits on the last pixel of a 1920-wide screen, which starts edge scrolling to
        // the right.
        Engine_Input.Mouse_Position(1919f, 540f);
        Frames(10);
        Assert.True(Camera_Position.x > 3.5f);
        Frames(60);
        Assert.Equal(Scenes.m_Battlefield.max.x - 1.5f * Camera.main.aspect, Camera_Position.x, 2);
        // Once the bound is reached, the cursor shows that panning right is impossible.
        Assert.Equal("Pan_Right_Impossible", Engine.Cursor_Texture.name);

        // 840 is the middle of the 1680-pixel view, so edge scrolling stops before the arrow key
        // is tested.
        Engine_Input.Mouse_Position(840f, 540f);
        Engine_Input.Hold(KeyCode.DownArrow);
        Frames(60);
        Engine_Input.Release(KeyCode.DownArrow);
        Frames(1);
        // Vertically the half extent is just the orthographic size, 1.5.
        Assert.Equal(Scenes.m_Battlefield.min.y + 1.5f, Camera_Position.y, 2);
    }

    [Fact]
    public void The_Wheel_Zooms_In_Steps_Toward_The_Pointer_Within_Limits_And_The_View_Ends_At_The_Panel()
    {
        Frames(40);
        // The view covers 1680 of the 1920 pixels, and the panel takes the rest.
        Assert.Equal(1680f / 1920f, Camera.main.rect.width, 3);
        Engine_Input.Mouse_Position(600f, 700f);
        Frames(1);
        // Records the world point under the pointer so the zoom can be checked to keep it fixed.
        var under_pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Engine_Input.Wheel(1f);
        Frames(2);
        Assert.Equal(1f, Camera.main.orthographicSize, 3);
        Assert.True(Vector2.Distance(under_pointer, Camera.main.ScreenToWorldPoint(Input.mousePosition)) < 0.001f);

        for (int i = 0; i < 4; i++) { Engine_Input.Wheel(1f); Frames(2); }
        // Four more steps in stop at 0.5.
        Assert.Equal(0.5f, Camera.main.orthographicSize, 3);
        for (int i = 0; i < 8; i++) { Engine_Input.Wheel(-1f); Frames(2); }
        // The battlefield (6 by 4) seen through a view of aspect 1680:1080 allows 1.93 at most.
        Assert.Equal(Mathf.Min(Scenes.m_Battlefield.size.x / Camera.main.aspect, Scenes.m_Battlefield.size.y) / 2f, Camera.main.orthographicSize, 2);

        Press(KeyCode.Plus);
        // After Plus the view takes the full screen width.
        Assert.Equal(1f, Camera.main.rect.width);
    }

    [Fact]
    public void The_Trigger_Camera_Blends_To_The_Patrol_And_Back_And_A_Map_Switch_Cuts()
    {
        var brain = Camera.main.GetComponent<CinemachineBrain>();
        // Converts the blend time to frames at 60 frames per second.
        int blend = Mathf.RoundToInt(Scenes.m_Blend_Time * 60f);
        Frames(2);
        Assert.Equal("Patrol_Preview", brain.ActiveVirtualCamera.transform.parent.name);
        // Zoom is off while the patrol preview is active and comes back once the main virtual
        // camera is active again.
        Assert.False(Object.FindObjectOfType<ZoomController>().enabled);
        Assert_Eases(Camera_Position, Scenes.m_Patrol_Area.center, blend);
        Assert.True(Run_Until(() => brain.ActiveVirtualCamera.name == "Virtual_Camera", 60));
        Assert.True(Object.FindObjectOfType<ZoomController>().enabled);
        // The return blend ends at the left bound, at a height of 2.5.
        Assert_Eases(Camera_Position, new Vector2(Scenes.m_Battlefield.min.x + 1.5f * Camera.main.aspect, 2.5f), blend);

        // In the living level the map key cuts to the east map (origin 20, 0).
        Game_Host.Load(Scenes.m_Living_Level);
        Frames(2);
        Press(KeyCode.N);
        // Passing 20 within a single press shows that the switch cuts instead of blending.
        Assert.True(Camera_Position.x > 20f);
    }

    /// <summary>The camera goes from one point to the other over the frames, easing in and out: a quarter of the time goes 3t² - 2t³ = 0.156 of the way.</summary>
    static void Assert_Eases(Vector2 from, Vector2 to, int frames)
    {
        // Integer division splits the frames so the two waits add up to exactly the whole blend,
        // for example 90 frames as 22 then 68. The two-decimal tolerance covers 22/90 not being
        // exactly a quarter.
        Frames(frames / 4);
        Assert.Equal(0.156f, Vector2.Distance(from, Camera_Position) / Vector2.Distance(from, to), 2);
        Frames(frames - frames / 4);
        // By the end of the blend the camera is within 0.01 of the target.
        Assert.True(Vector2.Distance(to, Camera_Position) < 0.01f);
    }

    [Fact]
    public void Units_Uncover_The_Fog_For_Good_Enemies_Show_Only_Uncovered_And_F1_Hides_It()
    {
        Frames(3);
        var humvee = Unit(Identity.EntityType.Humvee, Ownership.Faction.West_World_Alliance);
        // A point 0.8 above the humvee lies within its sight, while (6.5, 0.5) starts out covered.
        Assert.True(Fog.Is_Discovered(humvee.transform.position + Vector3.up * 0.8f));
        Assert.False(Fog.Is_Discovered(new Vector3(6.5f, 0.5f, 0f)));
        // The trigger uncovered the patrol's area: its units are seen, also on the minimap.
        Assert.True(Fog.Is_Discovered(Scenes.m_Patrol_Area.center));
        Frames(20);
        var noyi = Unit(Identity.EntityType.Noyi, Ownership.Faction.Empire_Ascending_Order);
        Assert.True(noyi.GetComponent<Fog_Of_War_Detected>().Is_Fog_Of_War_Detected());
        Assert.True(noyi.GetComponentInChildren<MinimapIcon>().GetComponent<SpriteRenderer>().enabled);

        // An enemy in the fog is hidden; where the player's units go, the fog stays lifted.
        var scout = GUID_Manager.Instantiate_Serialized(Unit_Prefabs.m_Dog, new Vector3(6.5f, 0.5f, 0f), Quaternion.identity,
                                                        Object.FindObjectOfType<EntitySpawn>().transform).GetComponentInChildren<Identity>();
        // The dog is made an enemy by setting its m_Owner field directly.
        Inspector.Set(scout.GetComponent<Ownership>(), "m_Owner", Ownership.Faction.Empire_Ascending_Order);
        Frames(20);
        Assert.False(scout.GetComponent<Fog_Of_War_Detected>().Is_Fog_Of_War_Detected());
        Assert.False(scout.GetComponentInChildren<MinimapIcon>().GetComponent<SpriteRenderer>().enabled);
        // Moving the humvee beside the dog lifts the fog there, and the dog becomes detected.
        humvee.GetComponent<Pathfinding.AIPath>().Teleport(new Vector3(6.2f, 0.8f, 0f));
        Frames(20);
        Assert.True(scout.GetComponent<Fog_Of_War_Detected>().Is_Fog_Of_War_Detected());
        humvee.GetComponent<Pathfinding.AIPath>().Teleport(new Vector3(3f, 2.5f, 0f));
        Frames(20);
        // After the humvee leaves, the spot stays discovered.
        Assert.True(Fog.Is_Discovered(new Vector3(6.5f, 0.5f, 0f)));

        Assert.True(Fog_Of_War_Manager_Texture.Is_Fog_Of_War_Visible());
        // F1 toggles the fog's visibility, and a second press restores it.
        Press(KeyCode.F1);
        Assert.False(Fog_Of_War_Manager_Texture.Is_Fog_Of_War_Visible());
        Press(KeyCode.F1);
        Assert.True(Fog_Of_War_Manager_Texture.Is_Fog_Of_War_Visible());
    }

    [Fact]
    public void The_Minimap_Needs_A_Radar_Shows_Sides_In_Colour_And_A_Click_On_It_Moves_The_Camera()
    {
        Frames(40);
        var display = Object.FindObjectOfType<Minimap_Display>();
        // While the player has a radar, the minimap draws through its RawImage, and the plain
        // Image stays off.
        Assert.True(display.Is_Minimap_Active());
        Assert.True(display.GetComponent<RawImage>().enabled);
        Assert.False(display.GetComponent<Image>().enabled);
        var humvee = Unit(Identity.EntityType.Humvee, Ownership.Faction.West_World_Alliance);
        Assert.Equal(Color.blue, humvee.GetComponentInChildren<MinimapIcon>().GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.red, Unit(Identity.EntityType.Noyi, Ownership.Faction.Empire_Ascending_Order).GetComponentInChildren<MinimapIcon>().GetComponent<SpriteRenderer>().color);

        // The minimap's upper right quarter shows the world up and right of the camera.
        var rect = (RectTransform)display.transform;
        var before = Camera_Position;
        // The pointer is placed a quarter of the minimap's size up and right of its position,
        // inside the upper right quarter.
        Engine_Input.Mouse_Position(rect.position.x + rect.sizeDelta.x / 4f, rect.position.y + rect.sizeDelta.y / 4f);
        Frames(1);
        // Press and release fall in separate frames, as a real click would.
        Engine_Input.Mouse_Button(0, true);
        Frames(1);
        Engine_Input.Mouse_Button(0, false);
        Frames(1);
        Assert.True(Camera_Position.x > before.x + 0.5f);
        Assert.True(Camera_Position.y > before.y + 0.4f);
        Assert.Equal("Minimap_Locate", Engine.Cursor_Texture.name);

        // Destroying the player's radar switches the minimap off within two frames and swaps the
        // RawImage for the Image.
        Unit(Identity.EntityType.Radar, Ownership.Faction.West_World_Alliance).GetComponent<Health>().Set_Health(0f);
        Frames(2);
        Assert.False(display.Is_Minimap_Active());
        Assert.True(display.GetComponent<Image>().enabled);
        Assert.False(display.GetComponent<RawImage>().enabled);
    }

    [Fact]
    public void A_Click_On_The_Minimap_Left_Of_The_View_Moves_The_Camera_There()
    {
        Frames(40);
        // Seventy frames of edge scrolling bring the camera to the right bound first.
        Engine_Input.Mouse_Position(1919f, 540f);
        Frames(70);
        Assert.Equal(Scenes.m_Battlefield.max.x - 1.5f * Camera.main.aspect, Camera_Position.x, 2);
        // The minimap's left part shows the world left of the battlefield's left bound.
        Engine_Input.Mouse_Position(1700f, 120f);
        Frames(1);
        Engine_Input.Mouse_Button(0, true);
        Frames(1);
        Engine_Input.Mouse_Button(0, false);
        Frames(1);
        Assert.Equal(Scenes.m_Battlefield.min.x + 1.5f * Camera.main.aspect, Camera_Position.x, 2);
    }
}
