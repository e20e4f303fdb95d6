/*
 * Enables 2D physics contacts between each faction's entity layer and the detector layers allowed
 * to sense it, once at Start. m_Entity_Layer gives the entity layer name of each faction, and
 * m_Detector_Matrix lists, per entity layer, the detectors that touch it. Pairs not in the matrix
 * keep whatever the project's physics settings hold.
 */
using System.Collections.Generic;
using UnityEngine;



public class LayerCollisionMatrix : MonoBehaviour
{
    // ================================================================================================================
    // Static

    public static readonly Dictionary<Ownership.Faction, string> m_Entity_Layer = new Dictionary<Ownership.Faction, string> {
        { Ownership.Faction.Neutral_Player, LayerNames.m_Entities_Neutral },
        { Ownership.Faction.West_World_Alliance, LayerNames.m_Entities_WWA },
        { Ownership.Faction.Empire_Ascending_Order, LayerNames.m_Entities_EAO },
    };

    /// <summary>
    /// Read with LayerNames' detector map: West_World_Alliance uses Detector_EAO_Neutral, so its
    /// detectors sense Empire_Ascending_Order and neutral entities but not its own.
    /// </summary>
    protected static readonly Dictionary<string, List<string>> m_Detector_Matrix = new Dictionary<string, List<string>> {
        { LayerNames.m_Entities_Neutral, new List<string> { LayerNames.m_Detector_All, LayerNames.m_Detector_WWA_Neutral, LayerNames.m_Detector_EAO_Neutral } },
        { LayerNames.m_Entities_EAO, new List<string> { LayerNames.m_Detector_All, LayerNames.m_Detector_EAO_Neutral } },
        { LayerNames.m_Entities_WWA, new List<string> { LayerNames.m_Detector_All, LayerNames.m_Detector_WWA_Neutral } },
    };



    // ================================================================================================================
    // MonoBehaviour methods

    protected virtual void Start()
    {
        // Physics2D layer collisions are global, so a single Start applies them for all objects in
        // every scene.
        Setup_Matrix();
    }



    // ================================================================================================================
    // Matrix stuff

    protected virtual void Setup_Matrix()
    {
        foreach (var pair in m_Detector_Matrix) {
            foreach (var target_layer in pair.Value) {
                Enable_Collision(pair.Key, target_layer, true);
            }
        }
    }

    protected virtual void Enable_Collision(string layer1, string layer2, bool enable)
    {
        // Inverted because the API takes an ignore flag: enable true means ignore false.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(layer1), LayerMask.NameToLayer(layer2), !enable);
    }
}
