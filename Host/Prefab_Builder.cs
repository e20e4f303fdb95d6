using System;
using UnityEngine;

/// <summary>
/// Builds saved hierarchies as the editor lays them out: a serialized prefab root, and children
/// numbered by their parent's child ids.
/// </summary>
public static class Prefab_Builder
{
    /// <summary>A prefab root; Resources.Load finds it under Prefabs/name, its asset path.</summary>
    public static GameObject Root(string name, params Type[] components)
    {
        return Root(new GameObject(name), components);
    }

    /// <summary>A prefab root of the user interface, with a RectTransform.</summary>
    public static GameObject UI_Root(string name, params Type[] components)
    {
        return Root(new GameObject(name, typeof(RectTransform)), components);
    }

    static GameObject Root(GameObject root, Type[] components)
    {
        string name = root.name;
        string asset_path = "Prefabs/" + name;
        Inspector.Set(root.AddComponent<SerializedPrefabInstance>(), "m_Asset_Path", asset_path);
        Engine.Register_Resource(asset_path, root);
        foreach (var type in components) root.AddComponent(type);
        return root;
    }

    /// <summary>A saved child with the next child id of its parent.</summary>
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var child = Adopt(parent, new GameObject(name));
        foreach (var type in components) child.AddComponent(type);
        return child;
    }

    /// <summary>Makes child a saved child of parent, with the parent's next child id.</summary>
    public static GameObject Adopt(GameObject parent, GameObject child)
    {
        child.transform.SetParent(parent.transform, false);
        var serialized = child.AddComponent<SerializedGameObject>();
        var parent_serialized = parent.GetComponent<SerializedGameObject>();
        int child_id = parent_serialized.Get_NextChildID() + 1;
        parent_serialized.Set_NextChildID(child_id);
        serialized.Set_ChildID(child_id);
        return child;
    }
}
