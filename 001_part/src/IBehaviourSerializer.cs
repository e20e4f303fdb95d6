/*
 * Contract for writing a behaviour's state into an XML element and reading it back.
 */
using System.Xml;

public interface IBehaviourSerializer<T>
{
    void Serialize_Behaviour(T behaviour, XmlDocument xml_document, XmlElement xml_element_behaviour);
    void Deserialize_Behaviour(T behaviour, XmlElement xml_element_behaviour);
}
