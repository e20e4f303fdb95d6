/*
 * Concrete serializable reference type for SuperGroupLayer components, usable as a serialized
 * field.
 */
using UnityEngine;
using SuperTiled2Unity;

[System.Serializable]
public class Serialized_SuperGroupLayer_Reference : SerializedComponentReference<SuperGroupLayer> {

}
