using System;
using UnityEngine;

/// <summary>
/// A saved set of transforms, used for the objects subscribed to a unit's messages.
/// </summary>
[Serializable]
public class Serializable_Transform_HashSet : SerializableHashSet<Transform>
{
	public Serializable_Transform_HashSet() : base() {}

	public Serializable_Transform_HashSet( Serializable_Transform_HashSet other ) : base( other ) {}
}
