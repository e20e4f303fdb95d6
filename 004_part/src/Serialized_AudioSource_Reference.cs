/*
 * Concrete serializable reference to an AudioSource, stored as a GUID.
 */
using System;
using UnityEngine;

[Serializable]
public class Serialized_AudioSource_Reference : SerializedComponentReference<AudioSource> {
	public Serialized_AudioSource_Reference() : base() {}
}
