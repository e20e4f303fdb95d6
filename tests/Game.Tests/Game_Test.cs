using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one process-wide state, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host over, with its user data in a folder of its own.</summary>
public abstract class Game_Test : IDisposable
{
    protected readonly string m_Data_Directory = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected Game_Test()
    {
        Game_Host.Set_Up(m_Data_Directory);
        // The game speed and the savegame state are kept for the whole run of the program, which here
        // holds many games.
        typeof(GameSpeedHotkey).GetField("m_GameSpeed", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 2);
        typeof(GameSpeedHotkey).GetField("m_Paused", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        typeof(SavegameController).GetField("m_Is_Saving", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        typeof(SavegameController).GetField("m_Is_Loading", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        SerializedMonoBehaviour.m_IsDeserializing = false;
        RandomRange.enabled = true;
        // The same rolls every run, so a test's outcome does not hang on the clock's seed.
        UnityEngine.Random.InitState(1);
        Application.logMessageReceived += Hear;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Hear;
        Engine.Reset();
        if (Directory.Exists(m_Data_Directory)) Directory.Delete(m_Data_Directory, true);
    }

    /// <summary>The lines of the sounds played (the AudioSource stand-in's), each with the main camera's orthographic size then.</summary>
    protected readonly List<(string line, float size)> m_Sounds = new List<(string, float)>();

    void Hear(string message, string stack_trace, LogType type)
    {
        if (message.Contains(": sound ")) m_Sounds.Add((message, Camera.main != null ? Camera.main.orthographicSize : 0f));
    }

    /// <summary>A sound line's clip: "Frame 5: sound Map/Unit/Sprite/Sound/AudioSourceVoices: Dog_WWA_Move (pitch 1, ...)".</summary>
    protected static string Clip(string line) { return line.Substring(line.LastIndexOf(": ") + 2).Split(" (")[0]; }

    /// <summary>A number of a sound line: its frame, pitch, min or max.</summary>
    protected static float Value(string line, string name)
    {
        int start = line.IndexOf(name + " ") + name.Length + 1;
        return float.Parse(new string(line.Skip(start).TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()), CultureInfo.InvariantCulture);
    }

    /// <summary>The clips heard since the last call that end so.</summary>
    protected string[] Heard(string ending)
    {
        var heard = m_Sounds.Select(sound => Clip(sound.line)).Where(clip => clip.EndsWith(ending)).ToArray();
        m_Sounds.Clear();
        return heard;
    }

    /// <summary>Each time the clip played, its falloff was 1.25 and 2 times the orthographic size.</summary>
    protected void Assert_Falloff_Follows_The_Zoom(string clip)
    {
        var played = m_Sounds.Where(sound => Clip(sound.line) == clip).ToArray();
        Assert.NotEmpty(played);
        foreach (var (line, size) in played)
        {
            Assert.Equal(1.25f * size, Value(line, "min"), 2);
            Assert.Equal(2f * size, Value(line, "max"), 2);
        }
    }

    protected static string Scene_Name { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>The text of the named UI text.</summary>
    protected static string Text_Of(string name) { return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text; }

    protected static void Frames(int count) { Game_Host.Run_Frames(count); }

    /// <summary>Runs frames until the condition holds; false if it never does within the frames.</summary>
    protected static bool Run_Until(Func<bool> condition, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            if (condition()) return true;
            Frames(1);
        }
        return condition();
    }

    protected static void Press(KeyCode key)
    {
        Engine_Input.Press(key);
        Frames(2);
    }

    /// <summary>A left click on the middle of the named UI object, or offset from it.</summary>
    protected static void Click(string name, Vector2 offset = default)
    {
        var rect = (RectTransform)GameObject.Find(name).transform;
        Engine_Input.Mouse_Position(rect.position.x + offset.x, rect.position.y + offset.y);
        Engine_Input.Mouse_Button(0, true);
        Frames(1);
        Engine_Input.Mouse_Button(0, false);
        Frames(2);
    }

    /// <summary>A left click on the screen point where the main camera shows the world point, with the keys held.</summary>
    protected static void Click_World(Vector3 world, params KeyCode[] held)
    {
        foreach (var key in held) Engine_Input.Hold(key);
        var screen = Camera.main.WorldToScreenPoint(world);
        Engine_Input.Mouse_Position(screen.x, screen.y);
        Engine_Input.Mouse_Button(0, true);
        Frames(1);
        Engine_Input.Mouse_Button(0, false);
        Frames(1);
        foreach (var key in held) Engine_Input.Release(key);
        Frames(1);
    }

    protected string User_File(string name) { return Path.Combine(m_Data_Directory, Settings.m_Product_Name, name); }
}
