using UnityEngine;

// Creates Variables_Save from prefab
/*
 * Purpose:
 * - Create_Variables_Save could be called by multiple scripts, but the script is only supposed to be in one scene
 * - GameObject.Find can only find active objects, so this component is needed instead of a boolean in Variables_Save
 * - After Create_Variables_Save() has been called once the component is no longer necessary, so it should delete itself
 */
class Create_Variables_Save : MonoBehaviour
{
    [SerializeField]
    protected GameObject m_Prefab_Variables_Save;
    protected virtual void Awake()
    {
        // Returns early if an instance already exists, so this component can sit in several scenes
        // without making duplicates.
        Variables_Save.Create_Variables_Save(m_Prefab_Variables_Save);
        // Removes only this component; the GameObject it sits on stays.
        Destroy(this);
    }
}
