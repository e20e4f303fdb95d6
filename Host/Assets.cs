using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// The project's assets that scenes refer to: the Variables_Save prefab, the menu and level music, the
/// intro and outro videos, the victory and defeat clips, the cursors and the animations. Sound and video hold only their length (there is no audio or video output here).
/// </summary>
public static class Assets
{
    public const string m_First_Level_Scene = "Level_1";
    public const string m_First_Briefing_Scene = "Briefing_1";
    public const float m_Menu_Music_Length = 90f;
    public const double m_Intro_Video_Length = 3.0;
    public const double m_Outro_Video_Length = 0.5;
    public const float m_Victory_Clip_Length = 2f;

    public static GameObject m_Variables_Save;
    public static AudioClip m_Menu_Music;
    public static VideoClip m_Intro_Video, m_Outro_Video;
    public static AudioClip m_Victory_Clip, m_Defeat_Clip;
    /// <summary>The levels' playlist: three tracks of a few seconds.</summary>
    public static System.Collections.Generic.List<AudioClip> m_Level_Music;
    public const float m_Level_Music_Length = 3f;
    public static RuntimeAnimatorController m_Unit_Animations, m_Computer_Animations;
    /// <summary>An entry of the savegame lists.</summary>
    public static GameObject m_Savegame_List_Item;
    public static AudioClip m_Hack_Clip;

    public static void Create()
    {
        m_Menu_Music = Sound_Clip("Menu_Music", m_Menu_Music_Length);
        m_Intro_Video = VideoClip.Create("Assets/Videos/Intro.mp4", m_Intro_Video_Length);
        m_Outro_Video = VideoClip.Create("Assets/Videos/Outro_1.mp4", m_Outro_Video_Length);
        m_Victory_Clip = Sound_Clip("Victory", m_Victory_Clip_Length);
        m_Defeat_Clip = Sound_Clip("Defeat", m_Victory_Clip_Length);
        m_Level_Music = new System.Collections.Generic.List<AudioClip>();
        for (int track = 1; track <= 3; track++)
        {
            m_Level_Music.Add(Sound_Clip("Level_Music_" + track, m_Level_Music_Length));
        }
        m_Variables_Save = Engine.Make_Asset(Create_Variables_Save_Prefab);
        m_Unit_Animations = new RuntimeAnimatorController { name = "Unit" };
        m_Unit_Animations.Add_State("Idle", 1f);
        m_Computer_Animations = new RuntimeAnimatorController { name = "Computer" };
        m_Computer_Animations.Add_State("Idle", 1f);
        m_Computer_Animations.Add_State("Hacked", 1f);
        m_Computer_Animations.m_Transitions.Add((null, "Hack", "Hacked"));
        m_Hack_Clip = Sound_Clip("Hack", 1f);
        Unit_Prefabs.Create();
        m_Savegame_List_Item = Engine.Make_Asset(() => Prefab_Builder.UI_Root("Savegame_List_Item", typeof(UnityEngine.UI.Text), typeof(UnityEngine.UI.Button)));
    }

    /// <summary>The length of the placeholder clips of the units' and effects' sounds.</summary>
    public const float m_Sound_Length = 0.5f;

    /// <summary>A placeholder clip: silence of the given length, named after what it stands for.</summary>
    public static AudioClip Sound_Clip(string name, float length = m_Sound_Length)
    {
        return AudioClip.Create(name, (int)(length * 44100), 2, 44100, false);
    }

    /// <summary>A placeholder sprite, named after what it stands for: a white disc on a transparent square.</summary>
    public static Sprite Disc_Sprite(string name, int size = 64)
    {
        var texture = new Texture2D(size, size) { name = name };
        var pixels = texture.GetRawTextureData<Color32>();
        for (int i = 0; i < size * size; i++)
        {
            float x = i % size + 0.5f - size / 2f, y = i / size + 0.5f - size / 2f;
            if (x * x + y * y <= size * size / 4f) pixels[i] = new Color32(255, 255, 255, 255);
        }
        var sprite = Sprite.Create(texture, new Rect(0f, 0f, size, size), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>The cursor textures: a blank placeholder for each slot, named after it.</summary>
    public static void Set_Cursor_Textures(Cursor_Textures cursor_textures)
    {
        foreach (var field in typeof(Cursor_Textures).GetFields())
        {
            field.SetValue(cursor_textures, new Texture2D(32, 32) { name = field.Name.Substring(2) });
        }
    }

    /// <summary>
    /// A harvester's animations: a state for each of its triggers; when the dropping has played, it
    /// is idle again and the delivery ends.
    /// </summary>
    public static RuntimeAnimatorController Harvester_Animations(string name)
    {
        var controller = new RuntimeAnimatorController { name = name };
        controller.Add_State("Idle", 1f);
        controller.Add_State("Driving", 1f);
        controller.Add_State("Shovel", 1f);
        controller.Add_State("Dropping", 1f, ScriptableObject.CreateInstance<Harvester_Delivered_Behaviour>()).m_Next_After_Length = "Idle";
        foreach (var state in controller.m_States) controller.m_Transitions.Add((null, state.m_Name, state.m_Name));
        return controller;
    }

    /// <summary>
    /// A humvee turret's animations of a side: idle, and a shot on the Attack trigger; its facing is the
    /// Rotation parameter.
    /// </summary>
    public static RuntimeAnimatorController Turret_Animations(string name)
    {
        var controller = new RuntimeAnimatorController { name = name };
        controller.Add_State("Idle", 1f);
        controller.Add_State("Attack", 0.2f).m_Next_After_Length = "Idle";
        controller.m_Transitions.Add((null, "Attack", "Attack"));
        return controller;
    }

    /// <summary>
    /// Variables_Save and its children: the state that lives through the whole game. The children
    /// carry their child ids, as the editor numbers them in a prefab.
    /// </summary>
    static GameObject Create_Variables_Save_Prefab()
    {
        var root = Prefab_Builder.Root("Variables_Save", typeof(Variables_Save));
        Prefab_Builder.Child(root, "Level_State", typeof(Level_State)).GetComponent<Level_State>().Select_Level(m_First_Level_Scene, m_First_Briefing_Scene);
        Prefab_Builder.Child(root, "Level_Selection_State", typeof(Level_Selection_State));
        Prefab_Builder.Child(root, "Preferences", typeof(Game_Preferences), typeof(Audio_Preferences), typeof(Video_Preferences));
        var audio_source = Prefab_Builder.Child(root, "MenuMusicPlayer", typeof(AudioSource)).GetComponent<AudioSource>();
        audio_source.loop = true;
        audio_source.playOnAwake = false;
        audio_source.gameObject.AddComponent<MenuMusicPlayer>();
        Prefab_Builder.Child(root, "Hotkey_Preferences", typeof(Hotkey_Preferences));
        return root;
    }
}
