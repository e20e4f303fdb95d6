/*
 * Base for components persisted through XML: subclasses write and read their own element, and
 * after a load the shared steps resolve GUID references, re-create timers and call OnDeserialized.
 * Start runs the first-start setup only once per object. It is skipped while the static
 * m_IsDeserializing flag is set, and never repeated once the serialized m_FirstStart has been
 * saved as true.
 */
using System.Reflection;
using System.Xml;
using UnityEngine;

public abstract class SerializedMonoBehaviour : MonoBehaviour {
	public static bool m_IsDeserializing = false;

	[SerializeField, HideInInspector] protected bool m_FirstStart = false;

	public abstract void Deserialize_MonoBehaviour( XmlElement xml_element_monoBehaviour );
	public abstract void Serialize_MonoBehaviour( XmlDocument xml_document, XmlElement xml_element_monoBehaviour );

	public virtual void DeserializeReferences() {
		//	Check every field for implemented IGUIDSerializationCallbackReceiver
		//	https://learn.microsoft.com/en-us/dotnet/standard/reflection/binding-flags
		foreach ( FieldInfo fieldInfo in GetType().GetFields( BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance ) ) {
			foreach ( var type in fieldInfo.FieldType.GetInterfaces() ) {
				if ( type == typeof( IGUIDSerializationCallbackReceiver ) ) {
					( ( IGUIDSerializationCallbackReceiver ) fieldInfo.GetValue( this ) ).Deserialize_GameObject_References();
				}
			}
		}
	}

	public virtual void Finalize_Deserialization() {
		// Loaded objects skip Start's setup because m_FirstStart is true, so timers are re-created
		// here instead.
		Init_Timers();
		OnDeserialized();
	}

	public virtual void OnDeserialized() {}

	protected virtual void On_Death( bool silent ) {
		Stop_Timers_Lifetime();
	}

	protected virtual void OnDestroy() {
		Stop_Timers_Lifetime();
	}

	protected virtual void Start() {
		if ( m_IsDeserializing || m_FirstStart ) {
			return;
		}

		m_FirstStart = true;
		Init_Timers();
		Start_Serialized();
	}

	protected virtual void Start_Serialized() {}
	protected virtual void Init_Timers() {}
	protected virtual void Stop_Timers_Lifetime() {}
}
