/*
 * Holds a component reference as the GUID of the target's SerializedGameObject. Unity serializes
 * only m_GUID. After loading, Deserialize_GameObject_References looks that GUID up in GUID_Manager
 * to rebuild the cached m_Component.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class SerializedComponentReference<T> : IGUIDSerializationCallbackReceiver where T : Component {
	[SerializeField, ReadOnly] protected string m_GUID;
	protected T m_Component;

	public virtual bool Has() {
		return ( m_Component != null );
	}

	public virtual T Get() {
		return m_Component;
	}

	public virtual void Deserialize_GameObject_References() {
		if ( string.IsNullOrEmpty( m_GUID ) ) {
			m_Component = null;
			return;
		}

		var serialized_gameObject = GUID_Manager.Get().Get_GameObject_By_GUID( m_GUID );
		// An unregistered GUID, or an object without a T, leaves the reference empty but keeps the
		// GUID.
		m_Component = ( serialized_gameObject != null ) ? serialized_gameObject.GetComponent<T>() : null;
	}

	public virtual void Clear() {
		Set( null );
	}

	public virtual void Set( T component ) {
		m_Component = component;

		if ( component == null ) {
			m_GUID = null;
			return;
		}

		SerializedGameObject serialized_gameObject;
		// The GUID is read now, so the target must already have been assigned one.
		if ( component.TryGetComponent( out serialized_gameObject ) ) {
			m_GUID = serialized_gameObject.Get_GUID();
			return;
		}

		throw new ArgumentException( "Can't serialize reference to an object that is not a SerializedGameObject: " + component.name );
	}
}
