/*
 * Found by Behaviour_Serializer's reflective lookup for Image components; saves and restores only
 * the sprite, as JSON text inside the component element.
 */
using System.Xml;
using UnityEngine.UI;

public class Image_Serializer : IBehaviourSerializer<Image>
{
    public virtual void Serialize_Behaviour(Image image, XmlDocument xml_document, XmlElement xml_element_image)
    {
        Sprite_Serializer.Serialize_Sprite(image.sprite, xml_document, xml_element_image);
    }

    public virtual void Deserialize_Behaviour(Image image, XmlElement xml_element_image)
    {
        image.sprite = Sprite_Serializer.Deserialize_Sprite(xml_element_image);
    }
}
