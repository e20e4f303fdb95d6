/*
 * Single entry point for moving the camera: Move_Camera_To passes the position to the child
 * Game_Camera_Controller and then notifies the child Minimap_Recorder that the view moved.
 */
using UnityEngine;

public class Camera_Controller : MonoBehaviour
{
    protected Game_Camera_Controller m_Game_Camera_Controller;
    protected Minimap_Recorder m_Minimap_Recorder;

    protected virtual void Awake()
    {
        m_Game_Camera_Controller = GetComponentInChildren<Game_Camera_Controller>();
        m_Minimap_Recorder = GetComponentInChildren<Minimap_Recorder>();
    }

    public virtual void Move_Camera_To(Vector2 position)
    {
        m_Game_Camera_Controller.On_Move_Camera_Position(position);
        m_Minimap_Recorder.On_Move_Camera_Position();
    }

    public virtual Game_Camera_Controller Get_Game_Camera_Controller()
    {
        return m_Game_Camera_Controller;
    }
}
