using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds screen-space UI: a canvas over the whole screen and elements placed by their centre in
/// screen pixels.
/// </summary>
public static class UI_Builder
{
    public static GameObject Canvas(string name)
    {
        var canvas = new GameObject(name, typeof(RectTransform));
        canvas.AddComponent<Canvas>();
        var rect = (RectTransform)canvas.transform;
        rect.pivot = Vector2.zero;
        rect.sizeDelta = new Vector2(Settings.m_Screen_Width, Settings.m_Screen_Height);
        return canvas;
    }

    public static GameObject Element(Transform parent, string name, Vector2 center, Vector2 size)
    {
        var element = new GameObject(name, typeof(RectTransform));
        element.transform.SetParent(parent, false);
        var rect = (RectTransform)element.transform;
        rect.sizeDelta = size;
        rect.position = new Vector3(center.x, center.y, 0f);
        return element;
    }

    /// <summary>A button whose click calls method on target, as picked in the Inspector.</summary>
    public static Button Button(Transform parent, string name, Vector2 center, Object target, string method)
    {
        var element = Element(parent, name, center, new Vector2(400f, 80f));
        element.AddComponent<Image>();
        var button = element.AddComponent<Button>();
        button.onClick.AddPersistentListener(target, method);
        return button;
    }

    /// <summary>A button with the script T on it, whose click calls the script's method.</summary>
    public static T Button<T>(Transform parent, string name, Vector2 center, string method) where T : MonoBehaviour
    {
        var element = Element(parent, name, center, new Vector2(400f, 80f));
        element.AddComponent<Image>();
        var script = element.AddComponent<T>();
        element.AddComponent<Button>().onClick.AddPersistentListener(script, method);
        return script;
    }

    public static Text Text(Transform parent, string name, Vector2 center)
    {
        return Element(parent, name, center, new Vector2(400f, 60f)).AddComponent<Text>();
    }

    public static Image Bar(Transform parent, string name, Vector2 center)
    {
        var image = Element(parent, name, center, new Vector2(400f, 30f)).AddComponent<Image>();
        image.type = Image.Type.Filled;
        image.fillMethod = Image.FillMethod.Horizontal;
        return image;
    }
}
