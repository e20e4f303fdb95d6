/*
 * Serializable list of SerializedGameObject references, stored as GUIDs.
 */
using System;
using UnityEngine;

[Serializable]
public class Serialized_GameObject_List : SerializedComponentReferenceList<SerializedGameObject> {
	public Serialized_GameObject_List() : base() {}
}
