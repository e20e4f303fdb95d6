/*
 * Contract for writing a component's state into an XML element and reading it back.
 */
using System.Xml;

public interface IComponentSerializer<T>
{
    void Serialize_Component(T component, XmlDocument xml_document, XmlElement xml_element_component);
    void Deserialize_Component(T component, XmlElement xml_element_component);
}
