using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of components that is saved as the GUIDs of their objects, like
/// SerializedComponentReferenceList; each component is held at most once.
/// </summary>
[Serializable]
public class SerializableHashSet<T> : IEnumerable, IGUIDSerializationCallbackReceiver, IEnumerable<T> where T : Component
{
	[SerializeField, ReadOnly] protected List<string> m_GUIDs = new List<string>();
	protected List<T> m_List = new List<T>();

	public SerializableHashSet() {}

	public SerializableHashSet( SerializableHashSet<T> other ) {
		m_GUIDs.AddRange( other.m_GUIDs );
		m_List.AddRange( other.m_List );
	}

	public virtual int Count {
		get {
			// Counts GUIDs because m_List stays empty until references are resolved.
			return m_GUIDs.Count;
		}
	}

	public virtual bool Contains( T value ) {
		return m_List.Contains( value );
	}

	/// <summary>
	/// Returns false when the component is already in the set.
	/// </summary>
	public virtual bool Add( T value ) {
		if ( m_List.Contains( value ) ) {
			return false;
		}

		m_GUIDs.Add( Get_GUID( value ) );
		m_List.Add( value );

		return true;
	}

	public virtual bool Remove( T value ) {
		int index = m_List.IndexOf( value );

		if ( index == -1 ) {
			return false;
		}

		m_GUIDs.RemoveAt( index );
		m_List.RemoveAt( index );

		return true;
	}

	public virtual void Clear() {
		m_GUIDs.Clear();
		m_List.Clear();
	}

	public virtual void Deserialize_GameObject_References() {
		m_List.Clear();

		foreach ( var guid in m_GUIDs ) {
			var serialized_gameObject = GUID_Manager.Get().Get_GameObject_By_GUID( guid );
			// Unresolvable entries become null, so positions stay aligned with m_GUIDs.
			m_List.Add( ( serialized_gameObject != null ) ? serialized_gameObject.GetComponent<T>() : null );
		}
	}

	protected virtual string Get_GUID( T value ) {
		if ( value == null ) {
			return String.Empty;
		}

		SerializedGameObject serialized_gameObject;
		if ( value.TryGetComponent( out serialized_gameObject ) ) {
			return serialized_gameObject.Get_GUID();
		}

		throw new ArgumentException( "Can't serialize reference to an object that is not a SerializedGameObject: " + value.name );
	}

	public IEnumerator<T> GetEnumerator() {
		return m_List.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return m_List.GetEnumerator();
	}
}
