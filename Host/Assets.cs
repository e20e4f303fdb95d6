using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// The project's assets that scenes refer to: the Variables_Save prefab, the menu music and the intro
/// video. Sound and video hold only their length (there is no audio or video output here).
/// </summary>
public static class Assets
{
    public const string m_First_Level_Scene = "Level_1";
    public const string m_First_Briefing_Scene = "Briefing_1";
    public const float m_Menu_Music_Length = 90f;
    public const double m_Intro_Video_Length = 3.0;

    public static GameObject m_Variables_Save;
    public static AudioClip m_Menu_Music;
    public static VideoClip m_Intro_Video;

    public static void Create()
    {
        m_Menu_Music = AudioClip.Create("Menu_Music", (int)(m_Menu_Music_Length * 44100), 2, 44100, false);
        m_Intro_Video = VideoClip.Create("Assets/Videos/Intro.mp4", m_Intro_Video_Length);
        m_Variables_Save = Engine.Make_Asset(Create_Variables_Save_Prefab);
    }

    /// <summary>
    /// Variables_Save and its children: the state that lives through the whole game. The children
    /// carry their child ids, as the editor numbers them in a prefab.
    /// </summary>
    static GameObject Create_Variables_Save_Prefab()
    {
        var root = new GameObject("Variables_Save");
        root.AddComponent<SerializedPrefabInstance>();
        root.AddComponent<Variables_Save>();

        var level_state = Child(root, "Level_State", 1).AddComponent<Level_State>();
        level_state.Select_Level(m_First_Level_Scene, m_First_Briefing_Scene);
        Child(root, "Level_Selection_State", 2).AddComponent<Level_Selection_State>();

        var preferences = Child(root, "Preferences", 3);
        preferences.AddComponent<Game_Preferences>();
        preferences.AddComponent<Audio_Preferences>();
        preferences.AddComponent<Video_Preferences>();

        var music = Child(root, "MenuMusicPlayer", 4);
        var audio_source = music.AddComponent<AudioSource>();
        audio_source.loop = true;
        audio_source.playOnAwake = false;
        music.AddComponent<MenuMusicPlayer>();

        Child(root, "Hotkey_Preferences", 5).AddComponent<Hotkey_Preferences>();
        root.GetComponent<SerializedGameObject>().Set_NextChildID(5);
        return root;
    }

    static GameObject Child(GameObject parent, string name, int child_id)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.AddComponent<SerializedGameObject>().Set_ChildID(child_id);
        return child;
    }
}
