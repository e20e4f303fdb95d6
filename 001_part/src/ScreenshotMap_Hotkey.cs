/*
 * Captures a screenshot of the map. The main UI is hidden, the camera is zoomed to the largest map
 * zoom and the fog of war is hidden. Each change is undone in reverse order after the capture. The
 * steps are nested coroutines started on the hotkey manager, because this class is not a
 * MonoBehaviour.
 */
using UnityEngine;
using System.Collections;
using SuperTiled2Unity;

public class ScreenshotMap_Hotkey : Hotkey
{
    protected HotkeyManager m_HotkeyManager;
    protected MainUI_Controller m_MainUI_Controller;

    public ScreenshotMap_Hotkey( HotkeyManager hotkey_manager, KeyCode keyName )
    {
        m_Key_Code = keyName;
        m_HotkeyManager = hotkey_manager;
        m_MainUI_Controller = Object.FindObjectOfType<MainUI_Controller>( true );
    }

    public override void OnKeyPressed()
    {
        m_HotkeyManager.StartCoroutine( Toggle_Main_UI() );
    }

    public virtual IEnumerator Toggle_Main_UI()
    {
        // The visibility is saved first so the UI returns to its earlier state, not simply to
        // shown.
        var is_visible = m_MainUI_Controller.Is_Visible();
        m_MainUI_Controller.Set_Visible( false );

        // Waiting one frame lets the hidden UI take effect before zooming and capturing.
        yield return new WaitForEndOfFrame();
        yield return Set_Camera_Zoom();

        m_MainUI_Controller.Set_Visible( is_visible );
    }

    protected virtual IEnumerator Set_Camera_Zoom()
    {
        var camera_controller = SuperMap_Controller.Get( SuperMap_Selector.Get_Active_SuperMap() )
            .Get_Camera_Controller();

        // The scroller's position is kept so the camera can be moved back after the old zoom is
        // restored.
        var camera_position = ( Vector2 )camera_controller.GetComponentInChildren<Camera_Scroller>().transform.position;

        var zoom_controller = camera_controller.GetComponent<ZoomController>();

        var selected_zoom = zoom_controller.Get_Selected_Zoom();

        zoom_controller.Select_Zoom( zoom_controller.Get_Max_Map_Zoom() );

        yield return Set_Fog_Of_War();

        zoom_controller.Select_Zoom( selected_zoom );

        camera_controller.Move_Camera_To( camera_position );
    }

    protected virtual IEnumerator Set_Fog_Of_War()
    {
        var fog_of_war_visible = Fog_Of_War_Manager_Texture.Is_Fog_Of_War_Visible();
        Fog_Of_War_Manager_Texture.Set_Fog_Of_War_Visibility( false );

        yield return Take_Screenshot();

        Fog_Of_War_Manager_Texture.Set_Fog_Of_War_Visibility( fog_of_war_visible );
    }

    protected virtual IEnumerator Take_Screenshot()
    {
        // These waits surround the capture so the zoom and hidden fog stay in place through the
        // frame in which it was requested.
        yield return new WaitForEndOfFrame();

        ScreenshotHotkey.Take_Screenshot();

        yield return new WaitForEndOfFrame();
    }
}
