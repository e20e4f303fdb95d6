using System;
using System.Globalization;
using System.IO;
using UnityEngine;



/// <summary>
/// Takes a screenshot.
/// </summary>
public class ScreenshotHotkey : Hotkey
{
    /// <summary>
    /// The subdirectory to store screenshots in.
    /// </summary>
    protected const string m_Screenshots_Subdirectory = "Screenshots";



    /// <summary>
    /// Creates the hotkey.
    /// </summary>
    public ScreenshotHotkey( KeyCode keyName )
    {
        m_Key_Code = keyName;
    }



    public override void OnKeyPressed()
    {
        Take_Screenshot();
    }



    /// <summary>
    /// Gets the directory where we store our screenshots.
    /// </summary>
    protected static string Get_Screenshots_Directory()
    {
        string screenshotsFolder = Path.Combine(
            UserData_Directory.Get_UserData_Directory(),
            m_Screenshots_Subdirectory );

        // CreateDirectory does nothing when the folder already exists, so it is safe to call for
        // every screenshot.
        Directory.CreateDirectory( screenshotsFolder );

        return screenshotsFolder;
    }

    /// <summary>
    /// Save a screenshot.
    /// </summary>
    public static void Take_Screenshot( int super_resolution = 4 )
    {
        // The name uses '.' instead of ':', which Windows file names forbid. It has second
        // precision, so two shots in the same second get the same path.
        var screenshotPath = Path.Combine( Get_Screenshots_Directory(),
            "Screenshot " + DateTime.Now.ToString( "yyyy-MM-dd HH.mm.ss", CultureInfo.InvariantCulture ) + ".png" );
        
        Debug.Log( "Writing screenshot to " + screenshotPath );
        
        // super_resolution multiplies the output size: with 4, a 1920x1080 screen gives a
        // 7680x4320 image.
        ScreenCapture.CaptureScreenshot( screenshotPath, super_resolution );
    }
}
