using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The project settings: product name, where user data goes, screen size.
/// </summary>
public static class Settings
{
    public const string m_Product_Name = "Game";
    public const int m_Screen_Width = 1920;
    public const int m_Screen_Height = 1080;

    /// <summary>
    /// User data goes to data_directory, else to the folder the GAME_DATA_DIR environment variable
    /// names, else to ~/.local/share. The game's user-data folder (LocalApplicationData) is pointed
    /// there too.
    /// </summary>
    public static void Apply(string data_directory)
    {
        data_directory ??= Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        if (string.IsNullOrEmpty(data_directory))
        {
            data_directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share");
        }
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", data_directory);
        Engine.Product_Name = m_Product_Name;
        Engine.Persistent_Data_Path = Path.Combine(data_directory, m_Product_Name);
        Directory.CreateDirectory(Engine.Persistent_Data_Path);
        Engine.Screen_Width = m_Screen_Width;
        Engine.Screen_Height = m_Screen_Height;
    }
}
