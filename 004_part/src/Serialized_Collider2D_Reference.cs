/*
 * Concrete serializable reference to a Collider2D, stored as a GUID.
 */
using System;
using UnityEngine;

[Serializable]
public class Serialized_Collider2D_Reference : SerializedComponentReference<Collider2D> {
	public Serialized_Collider2D_Reference() : base() {}
}
