/*
 * Shows a text hint while this trigger exists. Awake caches the Hint_Manager, Action registers
 * this component, and OnDestroy unregisters it. The manager can read the text through Get_Text.
 */
using UnityEngine;

[System.Serializable]
public class Serialized_Trigger_Action_Hint_List : SerializedComponentReferenceList<Trigger_Action_Hint>
{
}

/// <summary>
/// This adds a hint to the hint manager.
/// The hint is removed again when this trigger point is destroyed.
/// </summary>
public class Trigger_Action_Hint : Trigger_Action
{
    [Tooltip("The text will be displayed until the trigger point is destroyed.")]
    [SerializeField, ReadOnly]
    protected string m_Text = null;

    protected Hint_Manager m_Hint_Manager = null;

    //--------------------------------------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();

        // Cached once, because OnDestroy needs the same manager to remove the hint.
        m_Hint_Manager = FindObjectOfType<Hint_Manager>();
    }

    public override void Action(GameObject caller)
    {
        m_Hint_Manager.Add_Hint(this);
    }

    protected override void OnDestroy()
    {
        // The hint is removed before base cleanup runs, while this component is still intact.
        m_Hint_Manager.Remove_Hint(this);

        base.OnDestroy();
    }

    //--------------------------------------------------------------------------------------------
    
    public virtual string Get_Text()
    {
        return m_Text;
    }
}
