using UnityEngine;

/// <summary>
/// The picture in the level's interface that shows whether the level was won or lost. It is hidden
/// until the victory manager has decided.
/// </summary>
public class Victory_State_Image : MonoBehaviour
{
    [Tooltip("This picture is shown when the level was won.")]
    [SerializeField]
    protected GameObject m_Victory_Image = null;

    [Tooltip("This picture is shown when the level was lost.")]
    [SerializeField]
    protected GameObject m_Defeat_Image = null;

    //--------------------------------------------------------------------------------------------

    public virtual void On_Victory_State_Change(bool won)
    {
        m_Victory_Image.SetActive(won);
        m_Defeat_Image.SetActive(!won);
        gameObject.SetActive(true);
    }
}
