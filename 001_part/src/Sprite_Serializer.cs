/*
 * Stores a sprite as JSON text of a wrapper holding the sprite reference and its name, appended as
 * a text node inside the given element. On load the JSON is read back, and the name is checked
 * against the resolved sprite. A mismatch logs an error and yields null instead of a wrong sprite.
 */
using UnityEngine;
using System.Xml;

public static class Sprite_Serializer
{
    [System.Serializable]
    private class SpriteWrapper
    {
        public string name;
        public Sprite sprite;
    }

    public static void Serialize_Sprite(Sprite sprite, XmlDocument xml_document, XmlElement xml_element)
    {
        SpriteWrapper sprite_wrapper = new SpriteWrapper()
        {
            name = sprite != null ? sprite.name : "",
            sprite = sprite
        };
        xml_element.AppendChild(xml_document.CreateTextNode(JsonUtility.ToJson(sprite_wrapper)));
    }

    public static Sprite Deserialize_Sprite(XmlElement xml_element_spriteRenderer)
    {
        SpriteWrapper sprite_wrapper = new SpriteWrapper();
        // Expects the element's first child to be the text node written by Serialize_Sprite.
        JsonUtility.FromJsonOverwrite(((XmlText)xml_element_spriteRenderer.FirstChild).InnerText, sprite_wrapper);
        // Fails when a sprite resolves under a different name, or when none resolves although a
        // name was stored; a null sprite with an empty name returns null without error.
        if ((sprite_wrapper.sprite != null && sprite_wrapper.name != sprite_wrapper.sprite.name) ||
        (sprite_wrapper.sprite == null && !string.IsNullOrEmpty(sprite_wrapper.name)))
        {
            Debug.LogError($"Could not deserialize sprite correctly, found {(sprite_wrapper.sprite != null ? sprite_wrapper.sprite.name : "(null)")} expected {sprite_wrapper.name} {((XmlText)xml_element_spriteRenderer.FirstChild).InnerText}");
            return null;
        }
        return sprite_wrapper.sprite;
    }
}
