using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part that no script does: project settings, the scenes and assets, the player
/// loop and the closing report. Tests start the game through it too.
/// </summary>
public static class Game_Host
{
    /// <summary>Frames the loop goes on after the input script's last event.</summary>
    public const int m_Frames_After_Last_Event = 600;

    /// <summary>Starts over: settings, scenes and assets. data_directory null takes the setting.</summary>
    public static void Set_Up(string data_directory)
    {
        Engine.Reset();
        SceneManager.sceneLoaded += (scene, mode) => Debug.Log("Frame " + Time.frameCount + ": scene " + scene.name + " loaded");
        Settings.Apply(data_directory);
        // The pointer rests in the middle of the screen until the input moves it.
        Engine_Input.Mouse_Position(Settings.m_Screen_Width / 2f, Settings.m_Screen_Height / 2f);
        Assets.Create();
        Scenes.Register_All();
    }

    public static void Load(string scene_name)
    {
        Engine.Load_First_Scene(scene_name);
    }

    public static void Run_Frames(int frames)
    {
        for (int i = 0; i < frames && !Engine.Quit_Requested; i++)
        {
            Engine.Step();
        }
    }

    /// <summary>Runs until Application.Quit, a quit line, or the frames after the last event.</summary>
    public static int Run(Input_Script script)
    {
        int start = Time.frameCount;
        int end = start + script.Last_Frame + m_Frames_After_Last_Event;
        while (!Engine.Quit_Requested && Time.frameCount < end)
        {
            if (!script.Apply(Time.frameCount - start + 1)) break;
            Engine.Step();
        }
        return Time.frameCount - start;
    }

    /// <summary>The amount of Substance D that fills the bar (SubstanceD_Bar's scale).</summary>
    public const float m_Full_Bar = 10000f;

    /// <summary>The amount the bar shows: its height in its frame, as a share of a full bar.</summary>
    public static float Bar_Value(SubstanceD_Bar bar)
    {
        var height = ((RectTransform)bar.transform.parent).rect.height;
        return (((RectTransform)bar.transform).sizeDelta.y / height + 1f) * m_Full_Bar;
    }

    /// <summary>
    /// The text stand-in for the screen: the active scene, the units left in it (the selected ones
    /// marked), the main camera, each map's uncovered fog, the Substance D bar and the texts shown.
    /// </summary>
    public static string Report()
    {
        var report = new StringBuilder();
        report.AppendLine("Scene: " + SceneManager.GetActiveScene().name);
        foreach (var identity in UnityEngine.Object.FindObjectsOfType<Identity>())
        {
            var position = identity.transform.position;
            var health = identity.GetComponent<Health>();
            bool selected = UnityEngine.Object.FindObjectsOfType<UnitSelection>().Any(selection => selection.Is_Selected(identity));
            report.AppendLine(string.Format(CultureInfo.InvariantCulture, "Unit {0} {1} at ({2:0.00}, {3:0.00}) health {4:0.#}/{5:0.#}{6}",
                identity.Get_Unit_Type(), identity.GetComponent<Ownership>()?.Get_Owner(), position.x, position.y,
                health?.Get_Health() ?? 0f, health?.Get_Max_Health() ?? 0f, selected ? " selected" : ""));
        }
        var camera = Camera.main;
        if (camera != null)
        {
            report.AppendLine(string.Format(CultureInfo.InvariantCulture, "Camera at ({0:0.00}, {1:0.00}) size {2:0.##}",
                camera.transform.position.x, camera.transform.position.y, camera.orthographicSize));
        }
        foreach (var fog in UnityEngine.Object.FindObjectsOfType<Fog_Of_War_Manager_Logic>(true))
        {
            var inner = fog.Get_Pixels_Inner();
            var outer = fog.Get_Pixels_Outer();
            report.AppendLine("Fog " + fog.GetComponentInParent<SuperTiled2Unity.SuperMap>().name + ": "
                + Enumerable.Range(0, inner.Length).Count(i => inner[i] || outer[i]) + " of " + inner.Length + " pixels uncovered"
                + (fog.GetComponentInChildren<Canvas>(true).enabled ? "" : ", hidden"));
        }
        foreach (var bar in UnityEngine.Object.FindObjectsOfType<SubstanceD_Bar>())
        {
            report.AppendLine(string.Format(CultureInfo.InvariantCulture, "Bar {0}: {1:0.#} of {2}", bar.name, Bar_Value(bar), m_Full_Bar));
        }
        foreach (var text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(text => text.enabled))
        {
            report.AppendLine("Text " + text.name + ": " + text.text.Replace("\n", " | "));
        }
        return report.ToString();
    }
}
