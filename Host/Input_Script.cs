using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's input: one event a line, "FRAME WHAT ARGS", where FRAME is the frame the event
/// happens in (the first frame is 1) and WHAT is one of: key NAME (down that frame, up the next),
/// hold NAME, release NAME, mouse X Y (screen pixels), button N down|up, wheel D, quit.
/// Lines starting with # are comments.
/// </summary>
public class Input_Script
{
    protected readonly List<(int frame, string[] words)> m_Events = new List<(int, string[])>();

    public virtual int Last_Frame { get { return m_Events.Count == 0 ? 0 : m_Events[m_Events.Count - 1].frame; } }

    public static Input_Script Parse(IEnumerable<string> lines)
    {
        var script = new Input_Script();
        foreach (var raw in lines)
        {
            var line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            script.Add(int.Parse(words[0], CultureInfo.InvariantCulture), words[1..]);
        }
        return script;
    }

    public virtual Input_Script Add(int frame, params string[] words)
    {
        m_Events.Add((frame, words));
        m_Events.Sort((a, b) => a.frame.CompareTo(b.frame));
        return this;
    }

    /// <summary>Feeds the events of the frame; false when the script says quit.</summary>
    public virtual bool Apply(int frame)
    {
        foreach (var (at, words) in m_Events)
        {
            if (at != frame) continue;
            switch (words[0])
            {
                case "key": Engine_Input.Press(Key(words[1])); break;
                case "hold": Engine_Input.Hold(Key(words[1])); break;
                case "release": Engine_Input.Release(Key(words[1])); break;
                case "mouse": Engine_Input.Mouse_Position(Number(words[1]), Number(words[2])); break;
                case "button": Engine_Input.Mouse_Button(int.Parse(words[1], CultureInfo.InvariantCulture), words[2] == "down"); break;
                case "wheel": Engine_Input.Wheel(Number(words[1])); break;
                case "quit": return false;
                default: throw new FormatException("Unknown input event: " + string.Join(" ", words));
            }
        }
        return true;
    }

    protected static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }
    protected static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }
}
