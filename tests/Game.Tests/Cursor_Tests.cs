/*
 * Exercises mouse and key handling in the first level through simulated engine input. Each test
 * starts from two own soldiers and one enemy placed around the camera's centre. It clicks or drags
 * at their world positions, which are turned into screen points, and reads the outcome back from
 * UnitSelection, the units' components and the cursor texture. Right_Click is the common way to
 * empty the selection between steps, and Drag builds a box over several frames from press to
 * release.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The mouse in the first level: selection by click, box and group, and the orders the cursor gives,
/// clicked where the main camera shows the units.
/// </summary>
public class Cursor_Tests : Level_Test
{
    /// <summary>
    /// m_A and m_B stand 0.4 apart at y 2 and the enemy stands at x 3.8. A box from x 2.3 to 3.1
    /// therefore holds only the own pair, while one reaching 4.1 holds all three.
    /// </summary>
    readonly Identity m_A, m_B, m_Enemy;

    public Cursor_Tests()
    {
        // The level's trigger camera shows the enemy's side first.
        Frames(40);
        // Moving the camera to (3, 2) centres the view on the spawn area, so the world-to-screen
        // clicks land on the units.
        Map_Controller.Get_Camera_Controller().Move_Camera_To(new Vector2(3f, 2f));
        m_A = Spawn(Unit_Prefabs.m_Soldier, WWA, 2.5f, 2f);
        m_B = Spawn(Unit_Prefabs.m_Soldier, WWA, 2.9f, 2f);
        m_Enemy = Spawn(Unit_Prefabs.m_Soldier, EAO, 3.8f, 2f);
        // Time for the fog to show the enemy.
        Frames(20);
    }

    static UnitSelection Selection { get { return Map_Controller.Get_UnitSelection(); } }
    /// <summary>
    /// ToArray takes a fresh snapshot on each read, so a test sees the selection as it stands after
    /// its last frame.
    /// </summary>
    static Identity[] Selected { get { return Selection.Get_Selected_Controllable_Units().ToArray(); } }

    /// <summary>
    /// Press and release are a frame apart, with a frame after the release, so each is seen on its
    /// own frame. The tests use this click to clear both the own selection and a shown enemy.
    /// </summary>
    static void Right_Click()
    {
        Engine_Input.Mouse_Button(1, true);
        Frames(1);
        Engine_Input.Mouse_Button(1, false);
        Frames(1);
    }

    internal static void Drag(Vector3 from, Vector3 to)
    {
        // The drag is given in world points and converted by the main camera, so it follows
        // wherever the constructor moved the view.
        var start = Camera.main.WorldToScreenPoint(from);
        var end = Camera.main.WorldToScreenPoint(to);
        Engine_Input.Mouse_Position(start.x, start.y);
        Engine_Input.Mouse_Button(0, true);
        Frames(1);
        // A step through the midpoint gives the drag a frame of movement between the press and the
        // end point.
        Engine_Input.Mouse_Position((start.x + end.x) / 2f, (start.y + end.y) / 2f);
        Frames(1);
        Engine_Input.Mouse_Position(end.x, end.y);
        Frames(1);
        Engine_Input.Mouse_Button(0, false);
        // Two frames follow the release before the caller reads the selection.
        Frames(2);
    }

    [Fact]
    public void A_Click_Selects_An_Own_Unit_Shift_Adds_And_An_Enemy_Is_Shown_Alone()
    {
        Click_World(m_A.transform.position);
        Assert.Equal(new[] { m_A }, Selected);
        Click_World(m_B.transform.position, KeyCode.LeftShift);
        Assert.Equal(2, Selected.Length);

        // With own units selected a click on the enemy attacks it; with none it shows the enemy.
        Right_Click();
        Assert.Empty(Selected);
        Click_World(m_Enemy.transform.position);
        Assert.Same(m_Enemy, Selection.Get_Selected_Enemy_Unit());
        Assert.Empty(Selected);
        // Shift adds an own unit in the enemy's place: the enemy is never selected with own units.
        Click_World(m_A.transform.position, KeyCode.LeftShift);
        Assert.Null(Selection.Get_Selected_Enemy_Unit());
        Assert.Equal(new[] { m_A }, Selected);
        Right_Click();
        Click_World(m_Enemy.transform.position);

        // After the selection was cleared, the enemy click showed the enemy again; this right
        // click must clear that shown enemy as well.
        Right_Click();
        Assert.Null(Selection.Get_Selected_Enemy_Unit());
        Click_World(new Vector3(1f, 1f, 0f));
        Assert.Empty(Selected);
    }

    [Fact]
    public void A_Box_Selects_The_Own_Units_Inside_It()
    {
        // The box spans x 2.3 to 4.1 and holds all three units, yet only m_A and m_B are selected.
        // Both sides are ordered by instance id, so the order of selection does not matter.
        Drag(new Vector3(2.3f, 1.8f, 0f), new Vector3(4.1f, 2.3f, 0f));
        Assert.Equal(new[] { m_A, m_B }.OrderBy(i => i.GetInstanceID()), Selected.OrderBy(i => i.GetInstanceID()));
        Assert.False(Selection.Is_Selected(m_Enemy));

        // A box opened under the menu is dropped.
        Press(KeyCode.Escape);
        // This smaller box would take only m_A. Two units staying selected shows that the box was
        // ignored.
        Drag(new Vector3(2.3f, 1.8f, 0f), new Vector3(2.6f, 2.3f, 0f));
        Assert.Equal(2, Selected.Length);
    }

    [Fact]
    public void A_Selection_Group_Keeps_Its_Units_Until_They_Die()
    {
        Drag(new Vector3(2.3f, 1.8f, 0f), new Vector3(3.1f, 2.3f, 0f));
        // Ctrl held over the 1 key stores the group; pressing 1 alone later recalls it.
        Engine_Input.Hold(KeyCode.LeftControl);
        Press(KeyCode.Alpha1);
        Engine_Input.Release(KeyCode.LeftControl);
        Right_Click();
        Assert.Empty(Selected);

        Press(KeyCode.Alpha1);
        Assert.Equal(2, Selected.Length);
        // After m_A's health is set to zero and two frames pass, recalling the group yields only
        // m_B.
        Health_Of(m_A).Set_Health(0f);
        Frames(2);
        Right_Click();
        Press(KeyCode.Alpha1);
        Assert.Equal(new[] { m_B }, Selected);
    }

    [Fact]
    public void A_Click_On_Ground_Moves_Shift_Queues_And_A_Wall_Is_Refused()
    {
        GUID_Manager.Destroy_Serialized(m_Enemy.transform.parent);
        Click_World(m_A.transform.position);
        var first = new Vector3(2.2f, 1.2f, 0f);
        var second = new Vector3(2.8f, 1.0f, 0f);
        Click_World(first);
        Click_World(second, KeyCode.LeftShift);
        bool reached_first = false;
        // reached_first latches once m_A comes within 0.06 of the first point. The check therefore
        // passes only if m_A visits the queued points in order within 1200 frames.
        Assert.True(Run_Until(() =>
        {
            reached_first |= Vector2.Distance(m_A.transform.position, first) < 0.06f;
            return reached_first && Vector2.Distance(m_A.transform.position, second) < 0.06f;
        }, 1200));

        var position = m_A.transform.position;
        Click_World(new Vector3(1.5f, 3f, 0f));
        // The ground at (1.5, 3) is refused: the cursor shows Impossible and m_A stays within 0.01
        // of its place for 60 frames.
        Assert.Equal("Impossible", Engine.Cursor_Texture.name);
        Frames(60);
        Assert.True(Vector2.Distance(position, m_A.transform.position) < 0.01f);
    }

    [Fact]
    public void A_Click_On_An_Enemy_Attacks_It_And_Ctrl_Attacks_The_Ground()
    {
        Click_World(m_B.transform.position);
        Click_World(m_Enemy.transform.position);
        Assert.Same(m_Enemy, Target_Of(m_B));

        var ground = new Vector3(3.2f, 2.8f, 0f);
        // Ctrl turns the click into a ground attack. The unit target is dropped and the point is
        // stored in the Attack component.
        Click_World(ground, KeyCode.LeftControl);
        Assert.Null(Target_Of(m_B));
        Assert.Equal(ground, Inspector.Get(m_B.GetComponent<Attack>(), "m_Attack_Position"));
    }

    [Fact]
    public void Command_Keys_Form_Stop_Disperse_And_Disband_The_Selection()
    {
        GUID_Manager.Destroy_Serialized(m_Enemy.transform.parent);
        Drag(new Vector3(2.3f, 1.8f, 0f), new Vector3(3.1f, 2.3f, 0f));
        var movement = m_A.GetComponent<Movement>();
        // Each key sets its formation type. Both selected units share one formation object, not
        // two objects of the same kind.
        foreach (var (key, type) in new[] { (KeyCode.U, typeof(Formation_Dice)), (KeyCode.I, typeof(Formation_Box)),
                                            (KeyCode.O, typeof(Formation_Rectangle)), (KeyCode.P, typeof(Formation_Wedge)) })
        {
            Press(key);
            Assert.IsType(type, movement.m_Formation.Get());
            Assert.Same(movement.m_Formation.Get(), m_B.GetComponent<Movement>().m_Formation.Get());
        }

        Press(KeyCode.T);
        Assert.False(movement.m_Formation.Has());

        Click_World(new Vector3(2.7f, 1.2f, 0f));
        Frames(30);
        // X is pressed after 30 frames of walking, and over the next 30 frames m_A must move less
        // than 0.01.
        Press(KeyCode.X);
        var stopped = m_A.transform.position;
        Frames(30);
        Assert.True(Vector2.Distance(stopped, m_A.transform.position) < 0.01f);

        var before = m_A.transform.position;
        // Z spreads the pair apart: within 60 frames m_A must move more than 0.05 from where it
        // stood.
        Press(KeyCode.Z);
        Frames(60);
        Assert.True(Vector2.Distance(before, m_A.transform.position) > 0.05f);
    }

    [Fact]
    public void X_Stops_A_Walking_Formation_Where_It_Is()
    {
        GUID_Manager.Destroy_Serialized(m_Enemy.transform.parent);
        var units = new[] { m_A, m_B, Spawn(Unit_Prefabs.m_Soldier, WWA, 2.5f, 2.2f), Spawn(Unit_Prefabs.m_Soldier, WWA, 2.9f, 2.2f) };
        Frames(2);
        Drag(new Vector3(2.3f, 1.8f, 0f), new Vector3(3.1f, 2.4f, 0f));
        Press(KeyCode.I);
        Click_World(new Vector3(4.8f, 1f, 0f));
        Frames(40);
        Press(KeyCode.X);
        var stopped = units.Select(unit => unit.transform.position).ToArray();
        // X comes 40 frames into the walk toward (4.8, 1), and 240 frames follow for the units to
        // settle.
        Frames(240);
        // The units close up on the formation's grid where it stopped, short of the ordered point.
        Assert.All(units.Zip(stopped), pair => Assert.True(Vector2.Distance(pair.First.transform.position, pair.Second) < 0.4f));
    }
}
