/*
 * Marks a GameObject as persistable: it carries the object's GUID, registered with GUID_Manager,
 * and a child ID. The GUID identifies the object across saves. m_ChildID and m_Next_ChildID number
 * children per parent: each parent hands out rising IDs from its own counter, and Get_Child_By_Id
 * finds a direct child by that number. As a JsonSerializedMonoBehaviour, its fields, these IDs
 * included, are saved as JSON.
 */
using UnityEngine;

public class SerializedGameObject : JsonSerializedMonoBehaviour {
	[SerializeField, ReadOnly] protected string m_GameObject_GUID;

	[SerializeField, ReadOnly] protected int m_ChildID;
	[SerializeField, ReadOnly] protected int m_Next_ChildID;

	public virtual void Assign_GUID() {
		if ( !string.IsNullOrEmpty( m_GameObject_GUID ) ) {
			// Assigning twice throws; Instantiate_Serialized clears copied GUIDs with
			// Set_Null_GUID before calling this.
			throw new System.ArgumentException( string.Format( "Object {0} already has a GUID assigned!", this.name ) );
		}

		m_GameObject_GUID = GUID_Manager.Get().Get_New_GUID( this );
		Register_GUID();
	}

	public virtual void Set_Null_GUID() {
		m_GameObject_GUID = null;
	}

	public virtual void Assign_GUIDs() {
		foreach ( var serialized_gameObject in GetComponentsInChildren<SerializedGameObject>( true ) ) {
			serialized_gameObject.Assign_GUID();
		}
	}

	public virtual void Unregister_GUID() {
		GUID_Manager.Get().Unregister_GUID( m_GameObject_GUID, this );
		// Clearing the field makes GUID_Manager.Is_Destroyed report this object as destroyed.
		m_GameObject_GUID = null;
	}

	public virtual void Register_GUID() {
		GUID_Manager.Get().Register_GUID( m_GameObject_GUID, this );
	}

	public virtual string Get_GUID() {
		return m_GameObject_GUID;
	}

	public virtual void Deserialize_References() {
		foreach ( var behaviour in GetComponents<SerializedMonoBehaviour>() ) {
			// Covers every SerializedMonoBehaviour on this object, this component included.
			behaviour.DeserializeReferences();
		}
	}

	public virtual int Get_ChildID() {
		return m_ChildID;
	}

	public virtual void Set_ChildID( int childID ) {
		m_ChildID = childID;
	}

	public virtual SerializedGameObject Get_Child_By_Id( int childID ) {
		foreach ( Transform child in transform ) {
			var serialized_gameObject = child.GetComponent<SerializedGameObject>();

			// Children without SerializedGameObject have no childID.
			if ( serialized_gameObject != null && serialized_gameObject.m_ChildID == childID ) {
				return serialized_gameObject;
			}
		}

		return null;
	}

	protected virtual int Get_Unused_ChildID() {
		// Pre-increment: with the counter at 0, the first child gets 1, so 0 remains the value of
		// objects never given an ID.
		return ++m_Next_ChildID;
	}

	public virtual void Assign_ChildID() {
		if ( transform.parent != null ) {
			// Throws if the parent has no SerializedGameObject.
			Set_ChildID( transform.parent.GetComponent<SerializedGameObject>().Get_Unused_ChildID() );
		}
	}

	public virtual int Get_NextChildID() {
		return m_Next_ChildID;
	}

	public virtual void Set_NextChildID( int next_childID ) {
		m_Next_ChildID = next_childID;
	}
}
