/*
 * Fallback cursor: always returns the default texture and no click action.
 */
using UnityEngine;


public class Cursor_Default : Cursor_Implementation
{
    public override (Texture2D, ClickCallback?)? Use_Cursor(Vector2 cursor_position, Identity identity, Collider2D collider)
    {
        return (m_Cursors_Static.m_Default, null);
    }
}
