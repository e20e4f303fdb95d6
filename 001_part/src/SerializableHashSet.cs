using System;
using UnityEngine;

/// <summary>
/// A SerializedComponentReferenceList that holds each component at most once.
/// </summary>
[Serializable]
public class SerializableHashSet<T> : SerializedComponentReferenceList<T> where T : Component
{
	public SerializableHashSet() {}

	public SerializableHashSet( SerializableHashSet<T> other ) {
		m_GUIDs.AddRange( other.m_GUIDs );
		m_List.AddRange( other.m_List );
	}

	/// <summary>
	/// Returns false when the component is already in the set.
	/// </summary>
	public new virtual bool Add( T value ) {
		if ( Contains( value ) ) {
			return false;
		}

		base.Add( value );

		return true;
	}
}
