/*
 * Serializable Transform reference. The second constructor sets it at once, and Set throws if that
 * transform lacks a SerializedGameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class Serialized_Transform_Reference : SerializedComponentReference<Transform> {
	public Serialized_Transform_Reference() : base() {}

	public Serialized_Transform_Reference( Transform transform ) {
		Set( transform );
	}
}
