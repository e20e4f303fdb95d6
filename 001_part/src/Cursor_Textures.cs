/*
 * Holds cursor textures as public fields for assignment in the Unity inspector. Each of the eight
 * pan directions has a normal variant and an _Impossible variant.
 */
using UnityEngine;


public class Cursor_Textures : MonoBehaviour
{
    public Texture2D m_Default, m_Minimap_Locate, m_Selectable, m_Attack, m_Mind_Control, m_Bomb, m_Move, m_Transport, m_Impossible, m_Deliver, m_Harvest,
        m_Convert, m_Repair, m_SuperMap_Exit, m_Hack_Computer,
        m_Pan_Up, m_Pan_Up_Impossible, m_Pan_Down, m_Pan_Down_Impossible, m_Pan_Left, m_Pan_Left_Impossible, m_Pan_Right, m_Pan_Right_Impossible,
        m_Pan_LeftUp, m_Pan_LeftUp_Impossible, m_Pan_LeftDown, m_Pan_LeftDown_Impossible, m_Pan_RightUp, m_Pan_RightUp_Impossible,
        m_Pan_RightDown, m_Pan_RightDown_Impossible;
}
