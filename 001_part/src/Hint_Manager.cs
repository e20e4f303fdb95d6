using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the texts of the hints that trigger actions have added, one a line, until they are
/// removed again.
/// </summary>
public class Hint_Manager : JsonSerializedMonoBehaviour
{
    [Tooltip("The hints shown, in the order they were added.")]
    [SerializeField, ReadOnly]
    protected Serialized_Trigger_Action_Hint_List m_Hints = new Serialized_Trigger_Action_Hint_List();

    /// <summary>
    /// The text on this object that shows the hints.
    /// </summary>
    protected Text m_Text;

    //--------------------------------------------------------------------------------------------

    protected virtual void Awake()
    {
        m_Text = GetComponent<Text>();
    }

    public virtual void Add_Hint(Trigger_Action_Hint hint)
    {
        // A hint that is added again is still shown once.
        if (!m_Hints.Contains(hint))
        {
            m_Hints.Add(hint);
        }
        Update_Text();
    }

    public virtual void Remove_Hint(Trigger_Action_Hint hint)
    {
        m_Hints.Remove(hint);
        Update_Text();
    }

    //--------------------------------------------------------------------------------------------

    public override void OnDeserialized()
    {
        base.OnDeserialized();

        Update_Text();
    }

    protected virtual void Update_Text()
    {
        m_Text.text = string.Join("\n", m_Hints.Select(hint => hint.Get_Text()));
    }
}
