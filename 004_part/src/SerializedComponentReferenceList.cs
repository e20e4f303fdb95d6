/*
 * Keeps component references in two parallel lists: m_GUIDs is what Unity serializes, and m_List
 * holds the resolved components at the same indices. Every mutator changes both lists at one index
 * to keep them aligned. Deserialize_GameObject_References rebuilds m_List from the GUIDs after a
 * load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public abstract class SerializedComponentReferenceList<T> : IEnumerable, IGUIDSerializationCallbackReceiver, IEnumerable<T> where T : Component {
	[SerializeField, ReadOnly] protected List<string> m_GUIDs = new List<string>();
	protected List<T> m_List = new List<T>();

	public virtual int Count {
		get {
			// Reads the GUID list, so it is correct even before references are resolved, when
			// m_List can still be empty.
			return m_GUIDs.Count;
		}
	}

	public virtual bool Contains( T value ) {
		return m_List.Contains( value );
	}

	public virtual int IndexOf( T value ) {
		return m_List.IndexOf( value );
	}

	public virtual T this[ int i ] {
		get {
			return m_List[ i ];
		}

		set {
			m_GUIDs[ i ] = Get_GUID( value );
			m_List[ i ] = value;
		}
	}

	public virtual void Clear() {
		m_GUIDs.Clear();
		m_List.Clear();
	}

	public virtual void Add( T value ) {
		m_GUIDs.Add( Get_GUID( value ) );
		m_List.Add( value );
	}

	public virtual bool Remove( T value ) {
		// Matches by component and removes only the first match, from both lists.
		int index = m_List.IndexOf( value );

		if ( index == -1 ) {
			return false;
		}

		m_GUIDs.RemoveAt( index );
		m_List.RemoveAt( index );

		return true;
	}

	public virtual void RemoveAt( int i ) {
		m_GUIDs.RemoveAt( i );
		m_List.RemoveAt( i );
	}

	public virtual void Deserialize_GameObject_References() {
		m_List.Clear();

		foreach ( var guid in m_GUIDs ) {
			var serialized_gameObject = GUID_Manager.Get().Get_GameObject_By_GUID( guid );
			// A GUID that does not resolve adds null rather than being skipped, so indices keep
			// matching m_GUIDs.
			m_List.Add( ( serialized_gameObject != null ) ? serialized_gameObject.GetComponent<T>() : null );
		}
	}

	protected virtual string Get_GUID( T value ) {
		if ( value == null ) {
			// A null entry is stored as an empty GUID. That GUID can never be registered, since
			// registration requires 45 characters, so it resolves back to null.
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
