/*
 * Is the per-component entry point: Behaviours are passed on to Behaviour_Serializer, and every
 * other component goes to a class implementing IComponentSerializer<T> for its exact runtime type,
 * found by reflection. On load, a null element means the saved object had no such component, so
 * the live component is destroyed at once instead of being filled.
 */
using System;
using System.Reflection;
using System.Xml;
using UnityEngine;

public static class Component_Serializer
{
    public static void Serialize_Component(Component component, XmlDocument xml_document, XmlElement xml_element_component)
    {
        if(component is Behaviour behaviour)
        {
            Behaviour_Serializer.Serialize_Behaviour(behaviour, xml_document, xml_element_component);
            return;
        }
        Call_Serializer(component, "Serialize_Component", new object[] { component, xml_document, xml_element_component });
    }
    public static void Deserialize_Component(Component component, XmlElement xml_element_component)
    {
        // Components_Serializer passes null when no element named after this component's type
        // exists under the saved Components element.
        if (xml_element_component == null)
        {
            UnityEngine.Object.DestroyImmediate(component);
            return;
        }

        if (component is Behaviour behaviour)
        {
            Behaviour_Serializer.Deserialize_Behaviour(behaviour, xml_element_component);
            return;
        }
        Call_Serializer(component, "Deserialize_Component", new object[] { component, xml_element_component });
    }

    private static void Call_Serializer(Component component, string method_name, object[] parameters)
    {
        /* Find correct Component_Serializer */
        Type component_serializer_interface = typeof(IComponentSerializer<>).MakeGenericType(component.GetType());
        // As in Behaviour_Serializer, a component type with no matching serializer class is left
        // unchanged in both directions.
        foreach (Type script in Assembly.GetExecutingAssembly().GetTypes())
        {
            if (Array.Exists(script.GetInterfaces(), iinterface => iinterface == component_serializer_interface))
            {
                object xml_serializer = Activator.CreateInstance(script);
                component_serializer_interface.GetMethod(method_name).Invoke(xml_serializer, parameters);
                return;
            }
        }
    }
}
