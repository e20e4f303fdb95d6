/*
 * Stores a behaviour's fields as JSON text inside its XML element: serializing appends
 * JsonUtility's pretty-printed output as a text node, indented to the element's depth, and
 * deserializing overwrites this component's fields from the element's first child.
 */
using System.Xml;
using UnityEngine;

public abstract class JsonSerializedMonoBehaviour : SerializedMonoBehaviour {
	public override void Serialize_MonoBehaviour( XmlDocument xml_document, XmlElement xml_element_monoBehaviour ) {
		xml_element_monoBehaviour.AppendChild( xml_document.CreateTextNode( GetJson( xml_element_monoBehaviour ) ) );
	}

	public override void Deserialize_MonoBehaviour( XmlElement xml_element_monoBehaviour ) {
		// The cast requires the element's first child to be that text node.
		JsonUtility.FromJsonOverwrite( ( ( XmlText ) xml_element_monoBehaviour.FirstChild ).InnerText, this );
	}

	protected virtual string GetJson( XmlNode xml_node_monoBehaviour ) {
		// Example: an element three levels below the document node has parent count 3, so two tabs
		// follow every newline.
		var indent = new string( '\t', GetParentCount( xml_node_monoBehaviour ) - 1 );

		return ( "\n" + JsonUtility.ToJson( this, true ) + "\n" ).Replace( "\n", "\n" + indent );
	}

	protected virtual int GetParentCount( XmlNode xml_node ) {
		return ( xml_node.ParentNode != null ) ? GetParentCount( xml_node.ParentNode ) + 1 : 0;
	}
}
