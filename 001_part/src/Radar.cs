/*
 * Passes this radar's owner changes, which Ownership broadcasts, and its death to the
 * Minimap_Display that Awake finds once in the scene.
 */
using UnityEngine;

[System.Serializable]
public class Serialized_Radar_List : SerializedComponentReferenceList<Radar> { }

public class Radar : MonoBehaviour
{
    protected Minimap_Display m_Minimap_Display;

    protected virtual void Awake()
    {
        m_Minimap_Display = FindObjectOfType<Minimap_Display>();
    }

    protected virtual void On_Ownership_Change(Ownership.Faction owner)
    {
        m_Minimap_Display.On_Radar_Ownership_Change(this, owner);
    }

    protected virtual void On_Death(bool silent)
    {
        m_Minimap_Display.On_Radar_Death(this);
    }
}
