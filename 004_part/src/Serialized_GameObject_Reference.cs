/*
 * Concrete serializable reference to a SerializedGameObject, stored as a GUID.
 */
using System;
using UnityEngine;

[Serializable]
public class Serialized_GameObject_Reference : SerializedComponentReference<SerializedGameObject> {
	public Serialized_GameObject_Reference() : base() {}
}
