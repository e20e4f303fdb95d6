/*
 * Concrete serializable reference type for Health components, usable as a serialized field.
 */
using UnityEngine;

[System.Serializable]
public class Serialized_Health_Reference : SerializedComponentReference<Health> {

}
