/*
 * Keeps a frame counter that carries over through save and load: saving writes the current count
 * to the scene element, and loading stores an offset so counting resumes from the saved value.
 */
using System.Xml;
using UnityEngine;

public static class FrameCount_Serializer {
	private const string m_FrameCount = "frameCount";
	private static int m_FrameCount_Offset;

	public static int Get_FrameCount() {
		return Time.frameCount - m_FrameCount_Offset;
	}

	public static void Serialize_FrameCount( XmlElement xml_element_scene ) {
		xml_element_scene.SetAttribute( m_FrameCount, Int_Serializer.To_String( Get_FrameCount() ) );
	}

	public static void Deserialize_FrameCount( XmlElement xml_element_scene ) {
		// Example: saved 500 with Time.frameCount at 20 gives an offset of -480, so Get_FrameCount
		// returns 20 + 480 = 500 and rises from there.
		m_FrameCount_Offset = Time.frameCount - Int_Serializer.Parse( xml_element_scene.GetAttribute( m_FrameCount ) );
	}
}
