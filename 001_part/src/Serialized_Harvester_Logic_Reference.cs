/*
 * Concrete serializable reference type for Harvester_Logic components, usable as a serialized
 * field.
 */
using UnityEngine;

[System.Serializable]
public class Serialized_Harvester_Logic_Reference : SerializedComponentReference<Harvester_Logic> {

}
