using UnityEngine;

/// <summary>
/// Drawing helpers for the selection box: the screen rectangle between two corners, drawn filled or
/// as its border in the GUI pass.
/// </summary>
public static class Utils
{
    /// <summary>
    /// The rectangle between two screen points (origin bottom left) in GUI coordinates, whose rows
    /// count from the top of the screen.
    /// </summary>
    public static Rect GetScreenRect(Vector3 screen_position1, Vector3 screen_position2)
    {
        screen_position1.y = Screen.height - screen_position1.y;
        screen_position2.y = Screen.height - screen_position2.y;
        Vector3 top_left = Vector3.Min(screen_position1, screen_position2);
        Vector3 bottom_right = Vector3.Max(screen_position1, screen_position2);
        return Rect.MinMaxRect(top_left.x, top_left.y, bottom_right.x, bottom_right.y);
    }

    //--------------------------------------------------------------------------------------------

    public static void DrawScreenRect(Rect rect, Color color)
    {
        GUI.color = color;
        GUI.DrawTexture(rect, Texture2D.whiteTexture);
        GUI.color = Color.white;
    }

    //--------------------------------------------------------------------------------------------

    /// <summary>
    /// The four edges of the rectangle, each thickness pixels wide, inside the rectangle.
    /// </summary>
    public static void DrawScreenRectBorder(Rect rect, float thickness, Color color)
    {
        DrawScreenRect(new Rect(rect.xMin, rect.yMin, rect.width, thickness), color);
        DrawScreenRect(new Rect(rect.xMin, rect.yMin, thickness, rect.height), color);
        DrawScreenRect(new Rect(rect.xMax - thickness, rect.yMin, thickness, rect.height), color);
        DrawScreenRect(new Rect(rect.xMin, rect.yMax - thickness, rect.width, thickness), color);
    }
}
