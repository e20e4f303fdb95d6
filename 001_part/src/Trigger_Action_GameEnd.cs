using UnityEngine;

/// <summary>
/// The ancestor script for game end trigger actions like Trigger_Action_Defeat.
/// </summary>
public abstract class Trigger_Action_GameEnd : Trigger_Action
{
    [Tooltip("If set, this video clip will be played as an outro.")]
    [SerializeField, ReadOnly]
    protected string m_Scene_Name_Video = null;
}
