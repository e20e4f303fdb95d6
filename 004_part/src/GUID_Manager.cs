/*
 * Maps GUID strings to SerializedGameObject components and manages their lifecycle. On Awake it
 * publishes itself as the static instance, gives every SerializedGameObject under the scene roots
 * (inactive ones too) a GUID or registers its saved one, and then resolves reference fields.
 * Instantiate_Serialized gives each spawned object a fresh GUID and its root a child ID.
 * Destroy_Serialized unregisters the whole subtree before destroying it. Reference types turn
 * saved GUIDs back into components through Get_GameObject_By_GUID, so an object must be registered
 * before a reference to it can resolve.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUID_Manager : MonoBehaviour {
	/// <summary>
	/// Set by Set_Global_Reference; the last instance to run Awake replaces any earlier one, and
	/// Get throws until one has run.
	/// </summary>
	protected static GUID_Manager m_Instance;
	/// <summary>
	/// GUID to owner. An entry can still point to a destroyed object, which compares equal to null
	/// under Unity's object equality.
	/// </summary>
	protected Dictionary<string, SerializedGameObject> m_GUIDs = new Dictionary<string, SerializedGameObject>();

	public static GUID_Manager Get() {
		if ( m_Instance == null ) {
			throw new Exception( "Could not find GUID_Manager in scene!" );
		}

		return m_Instance;
	}

	public virtual void Set_Global_Reference() {
		m_Instance = this;
	}

	/// <summary>
	/// Order matters: Assign_GUID calls back through Get(), so the instance must be set first.
	/// Every GUID must be registered before references resolve, or lookups return null.
	/// </summary>
	public virtual void Awake() {
		Set_Global_Reference();
		Register_All_GUIDs();
		Deserialize_References();
	}

	protected virtual void Register_All_GUIDs() {
		var serialized_game_objects = new List<SerializedGameObject>();
		foreach ( var go in gameObject.scene.GetRootGameObjects() ) {
			go.GetComponentsInChildren<SerializedGameObject>( true, serialized_game_objects );

			foreach ( var serialized_game_object in serialized_game_objects ) {
				// Objects with no GUID get a new one. Objects with a saved GUID re-register it,
				// which throws if that GUID is already taken.
				if ( string.IsNullOrEmpty( serialized_game_object.Get_GUID() ) ) {
					serialized_game_object.Assign_GUID();
				} else {
					serialized_game_object.Register_GUID();
				}
			}
		}
	}

	protected static void Deserialize_References() {
		// The true argument includes inactive objects.
		foreach ( var serialized_game_object in FindObjectsOfType<SerializedGameObject>( true ) ) {
			serialized_game_object.Deserialize_References();
		}
	}

	/// <summary>
	/// Runs after a load. It resolves references again, then each SerializedMonoBehaviour on each
	/// SerializedGameObject re-creates its timers and runs OnDeserialized.
	/// </summary>
	public static void Finalize_Deserialization() {
		Deserialize_References();

		foreach ( var serialized_game_object in FindObjectsOfType<SerializedGameObject>( true ) ) {
			foreach ( var serialized_behaviour in serialized_game_object.GetComponents<SerializedMonoBehaviour>() ) {
				serialized_behaviour.Finalize_Deserialization();
			}
		}
	}

	public virtual string Get_New_GUID( SerializedGameObject serialized_game_object ) {
		if ( serialized_game_object == null ) {
			throw new SystemException( "Can't get a GUID for null object!" );
		}

		// The GUID is built from the root name's hash as eight hex digits, a dash, and a
		// 36-character Guid string: 8 + 1 + 36 = 45 characters, the length Register_GUID demands.
		var unique_prefix = Get_Prefix( serialized_game_object );

		// On a collision with a registered key it draws again, up to 100 times, then throws.
		for ( var i = 0; i < 100; i++ ) {
			var new_guid = unique_prefix + "-" + Guid.NewGuid().ToString();

			if ( !m_GUIDs.ContainsKey( new_guid ) ) {
				return new_guid;
			}
		}

		throw new Exception( "Could not find unused GUID" );
	}

	public virtual SerializedGameObject Get_GameObject_By_GUID( string guid ) {
		SerializedGameObject serialized_game_object;
		if ( m_GUIDs.TryGetValue( guid, out serialized_game_object ) ) {
			return serialized_game_object;
		}

		return null;
	}

	public virtual void Register_GUID( string guid, SerializedGameObject serialized_game_object ) {
		// Only 45-character strings, the length Get_New_GUID produces, are accepted.
		if ( guid.Length != 45 ) {
			throw new ArgumentException( "Invalid guid given: " + guid );
		}

		if ( serialized_game_object == null ) {
			throw new ArgumentException( "Can't register guid to " + guid + " empty or destroyed object to guid!" );
		}

		// Any GUID already present throws, even when held by the same object or by a destroyed
		// one; the three branches only choose the message.
		if ( m_GUIDs.ContainsKey( guid ) ) {
			if ( m_GUIDs[ guid ] == serialized_game_object ) {
				throw new ArgumentException( "Can't register guid " + guid + " to object " + serialized_game_object.name + " because it is already registered to this object!" );
			} else if ( m_GUIDs[ guid ] == null ) {
				throw new ArgumentException( "Can't register guid " + guid + " to object " + serialized_game_object.name + " because the guid is registered to a destroyed object!" );
			} else {
				throw new ArgumentException( "Can't register guid " + guid + " to object " + serialized_game_object.name + " (InstanceID " + serialized_game_object.GetInstanceID() + ") because the guid is already registered to a different object " + m_GUIDs[ guid ].name + " (InstanceID " + m_GUIDs[ guid ].GetInstanceID() + ")" );
			}
		}

		m_GUIDs[ guid ] = serialized_game_object;
	}

	/// <summary>
	/// Only the registered owner can remove its entry. An empty, unknown or foreign GUID throws.
	/// </summary>
	public virtual void Unregister_GUID( string guid, SerializedGameObject serialized_game_object ) {
		if ( string.IsNullOrEmpty( guid ) ) {
			throw new ArgumentException( string.Format( "GameObject {0} can't unregister empty GUID.", serialized_game_object.name ) );
		}

		if ( !m_GUIDs.ContainsKey( guid ) ) {
			throw new ArgumentException( string.Format( "GameObject {0} can't unregister GUID {1}, because this GUID is not registered.", serialized_game_object.name, guid ) );
		}

		if ( m_GUIDs[ guid ] != serialized_game_object ) {
			throw new ArgumentException( string.Format( "GameObject {0} unregister GUID {1}, because this GUID is registered to {2}", serialized_game_object.name, guid, m_GUIDs[ guid ].name ) );
		}

		m_GUIDs.Remove( guid );
	}

	protected virtual string Get_Prefix( SerializedGameObject serialized_game_object ) {
		// X8 prints a negative hash as its two's-complement bits, so the prefix is always exactly
		// eight digits.
		return serialized_game_object.transform.root.name.GetHashCode().ToString( "X8" );
	}

	public static SerializedPrefabInstance Instantiate_Serialized( GameObject prefab, Transform instance_parent ) {
		return Instantiate_Serialized( prefab, new Vector3(), new Quaternion(), instance_parent );
	}

	public static SerializedPrefabInstance Instantiate_Serialized( GameObject prefab, Vector3 position, Quaternion rotation, Transform instance_parent ) {
		// Only prefabs whose root has a SerializedPrefabInstance can be spawned this way.
		if ( prefab.GetComponent<SerializedPrefabInstance>() == null ) {
			throw new ArgumentException( "Given prefab is not serializable: " + prefab.name );
		}

		var instance_gameObject = UnityEngine.Object.Instantiate( prefab, position, rotation, instance_parent );
		var serializedPrefab = instance_gameObject.GetComponent<SerializedPrefabInstance>();
		var serialized_game_objects = serializedPrefab.GetComponentsInChildren<SerializedGameObject>( true );

		foreach ( var serialized_game_object in serialized_game_objects ) {
			// The copy inherits the GUIDs stored in the prefab. They are cleared first, since
			// Assign_GUID throws on a non-empty field.
			if ( !string.IsNullOrEmpty( serialized_game_object.Get_GUID() ) ) {
				serialized_game_object.Set_Null_GUID();
			}

			serialized_game_object.Assign_GUID();
			serialized_game_object.Deserialize_References();
		}

		// Only the spawned root gets a child ID, taken from its parent's counter. A given
		// instance_parent must therefore carry a SerializedGameObject.
		serializedPrefab.Assign_ChildID();

		return serializedPrefab;
	}

	/// <summary>
	/// A null component, a missing SerializedGameObject, or a cleared GUID all count as destroyed.
	/// Unregister_GUID clears the GUID, so objects passed to Destroy_Serialized count as destroyed
	/// at once, before Unity removes them at frame end.
	/// </summary>
	public static bool Is_Destroyed( Component serializedGameObject ) {
		if ( serializedGameObject == null ) {
			return true;
		}

		SerializedGameObject serializedComponent;
		if ( serializedGameObject.TryGetComponent( out serializedComponent ) ) {
			return string.IsNullOrEmpty( serializedComponent?.Get_GUID() );
		}

		return true;
	}

	public static void Destroy_Serialized( Component serialized_gameObject ) {
		Unregister_Recursively( serialized_gameObject.GetComponent<SerializedGameObject>() );

		serialized_gameObject.gameObject.SetActive( false ); // Before Destroy to make OnDisable work
		UnityEngine.Object.Destroy( serialized_gameObject.gameObject );

		//	Check if parent is the object that is going to be deleted on scene change
		if ( serialized_gameObject.transform.gameObject.scene.isLoaded ) {
			// Destroy takes effect at frame end, so detaching keeps the doomed object out of its
			// parent's child iteration, such as Get_Child_By_Id, in the meantime.
			serialized_gameObject.transform.SetParent( null );
		}
	}

	public static void Destroy_Serialized_Immediate( Component serialized_gameObject ) {
		Unregister_Recursively( serialized_gameObject.GetComponent<SerializedGameObject>() );
		UnityEngine.Object.DestroyImmediate( serialized_gameObject.gameObject );
	}

	protected static void Unregister_Recursively( SerializedGameObject serialized_gameObject ) {
		if ( serialized_gameObject == null ) {
			throw new ArgumentException( "Given gameObject to be destroyed is not an instance" );
		}

		// Includes inactive descendants, so every GUID in the subtree leaves the dictionary.
		var serialized_game_objects = serialized_gameObject.GetComponentsInChildren<SerializedGameObject>( true );

		foreach ( var serialized_game_object in serialized_game_objects ) {
			serialized_game_object.Unregister_GUID();
		}
	}
}
