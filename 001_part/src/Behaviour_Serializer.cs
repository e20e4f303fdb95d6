/*
 * Saves and restores any Behaviour: the enabled flag is handled here, and the rest goes either to
 * the behaviour's own methods, when it is a SerializedMonoBehaviour, or to a serializer class
 * found by reflection. The flag is written only when it is false, and a missing attribute reads
 * back as enabled. Call_Serializer builds IBehaviourSerializer<T> for the exact runtime type,
 * scans the executing assembly for a class implementing it, creates that class and invokes the
 * named interface method. If no class matches, only the enabled flag round-trips.
 */
using System;
using System.Reflection;
using System.Xml;
using UnityEngine;

public static class Behaviour_Serializer
{
    private const string m_Enabled = "enabled";

    public static void Serialize_Behaviour(Behaviour behaviour, XmlDocument xml_document, XmlElement xml_element_behaviour)
    {
        // Only the disabled state is written, so an enabled behaviour leaves no attribute and
        // Deserialize_Behaviour's default of true restores it.
        if (!behaviour.enabled)
        {
            xml_element_behaviour.SetAttribute(m_Enabled, behaviour.enabled.ToString());
        }

        if (behaviour is SerializedMonoBehaviour serialized_monoBehaviour)
        {
            /* Call serializer of MonoBehaviour itself */
            serialized_monoBehaviour.Serialize_MonoBehaviour(xml_document, xml_element_behaviour);
            return;
        }
        Call_Serializer(behaviour, "Serialize_Behaviour", new object[] { behaviour, xml_document, xml_element_behaviour });
    }
    public static void Deserialize_Behaviour(Behaviour behaviour, XmlElement xml_element_behaviour)
    {
        // A missing attribute gives true and "False" gives false; any other text makes bool.Parse
        // throw a FormatException.
        behaviour.enabled = !xml_element_behaviour.HasAttribute(m_Enabled) || bool.Parse(xml_element_behaviour.GetAttribute(m_Enabled));

        if (behaviour is SerializedMonoBehaviour serialized_monoBehaviour)
        {
            /* Call deserializer of MonoBehaviour itself */
            serialized_monoBehaviour.Deserialize_MonoBehaviour(xml_element_behaviour);
            return;
        }
        Call_Serializer(behaviour, "Deserialize_Behaviour", new object[] { behaviour, xml_element_behaviour });
    }

    private static void Call_Serializer(Behaviour behaviour, string method_name, object[] parameters)
    {
        /* Find correct Behaviour_Serializer */
        Type behaviour_serializer_interface = typeof(IBehaviourSerializer<>).MakeGenericType(behaviour.GetType());
        // The match is on the exact runtime type, so a subclass of Image does not find a
        // serializer written for Image. Every call rescans all types, and the first match in
        // GetTypes order wins.
        foreach (Type script in Assembly.GetExecutingAssembly().GetTypes())
        {
            if (Array.Exists(script.GetInterfaces(), iinterface => iinterface == behaviour_serializer_interface))
            {
                // A new instance is made per call through the parameterless constructor, so
                // serializer classes keep no state between calls.
                object xml_serializer = Activator.CreateInstance(script);
                behaviour_serializer_interface.GetMethod(method_name).Invoke(xml_serializer, parameters);
                return;
            }
        }
    }
}
