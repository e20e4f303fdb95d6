using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps each savegame's title, level, difficulty and date as JSON in a comment segment of its
/// screenshot, so deleting the screenshot deletes the description too. (The legacy version kept it
/// in a JSON file of its own.)
/// </summary>
public static class SavegameDescription
{
    private const string m_Suffix_Savestate = ".xml.gz";
    /// <summary>
    /// The round-trip format keeps the stored date culture-independent.
    /// </summary>
    private const string m_Date_Format_Serialization = "o";
    /// <summary>
    /// A JPEG comment segment: 0xFF 0xFE, then its length in two bytes (big-endian, counting
    /// themselves), then the text. It is put right after the two bytes of the start-of-image marker.
    /// </summary>
    private const byte m_Marker = 0xFF;
    private const byte m_Marker_Comment = 0xFE;
    private const int m_Segment_Start = 2;
    private const int m_Header_Length = 4;
    /// <summary>
    /// Keeps the JSON within a segment's 65533 bytes of text.
    /// </summary>
    private const int m_Max_Title_Length = 1000;

    [Serializable]
    public class Savegame_Info
    {
        [Tooltip("Title the player gave the savegame; may be empty.")]
        public string title;
        [Tooltip("Scene name of the saved level.")]
        public string level;
        [Tooltip("Difficulty the level was played on.")]
        public Difficulty difficulty;
        [Tooltip("Time of saving, in the round-trip format.")]
        public string date;

        public virtual DateTimeOffset Get_DateTimeOffset()
        {
            return DateTimeOffset.ParseExact(date, m_Date_Format_Serialization, CultureInfo.InvariantCulture);
        }

        public virtual string Get_Date_Formatted(string format)
        {
            return Get_DateTimeOffset().ToString(format);
        }
    }

    /// <summary>
    /// The screenshot of the savegame must have been written already.
    /// </summary>
    public static void Write_Savegame_Information(string path_prefix, string title, string level)
    {
        Savegame_Info savegame_info = new Savegame_Info()
        {
            title = title.Substring(0, Math.Min(title.Length, m_Max_Title_Length)),
            level = level,
            difficulty = Game_Preferences.Get_Game_Preferences().m_Difficulty,
            date = DateTime.Now.ToString(m_Date_Format_Serialization, CultureInfo.InvariantCulture)
        };
        string screenshot_filename = SavegameController.Get_Screenshot_Filename(path_prefix);
        byte[] jpeg = File.ReadAllBytes(screenshot_filename);
        byte[] text = Encoding.UTF8.GetBytes(JsonUtility.ToJson(savegame_info));
        byte[] header = { m_Marker, m_Marker_Comment, (byte)((text.Length + 2) >> 8), (byte)(text.Length + 2) };
        File.WriteAllBytes(screenshot_filename, jpeg.Take(m_Segment_Start).Concat(header).Concat(text).Concat(jpeg.Skip(m_Segment_Start)).ToArray());
    }

    /// <summary>
    /// One entry per savegame file, keyed by its path prefix. Savegames whose screenshot holds no
    /// description are left out.
    /// </summary>
    public static Dictionary<string, Savegame_Info> Get_Savegames()
    {
        var savegames = new Dictionary<string, Savegame_Info>();
        SavegameController.Create_Savegames_Directory();
        foreach (string filename in Directory.GetFiles(SavegameController.Get_Savegames_Path(), "*" + m_Suffix_Savestate))
        {
            string path_prefix = filename.Substring(0, filename.Length - m_Suffix_Savestate.Length);
            string screenshot_filename = SavegameController.Get_Screenshot_Filename(path_prefix);
            byte[] jpeg = File.Exists(screenshot_filename) ? File.ReadAllBytes(screenshot_filename) : new byte[0];
            if (jpeg.Length >= m_Segment_Start + m_Header_Length && jpeg[m_Segment_Start] == m_Marker && jpeg[m_Segment_Start + 1] == m_Marker_Comment)
            {
                int text_length = (jpeg[m_Segment_Start + 2] << 8 | jpeg[m_Segment_Start + 3]) - 2;
                savegames.Add(path_prefix, JsonUtility.FromJson<Savegame_Info>(Encoding.UTF8.GetString(jpeg, m_Segment_Start + m_Header_Length, text_length)));
            }
        }
        return savegames;
    }
}
