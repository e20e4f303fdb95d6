/*
 * Writes and reads savegames as gzip-compressed XML in a Savegames folder under Unity's persistent
 * data path, with a JPEG screenshot stored beside each one. Every file of a save shares one path
 * prefix and differs only by suffix, which is how Delete_Savegame and Get_Screenshot_Filename find
 * them. Saving and loading are coroutines that a MonoBehaviour must run; two static flags keep
 * them from overlapping, and starting one while another runs throws. Saving pauses time, waits for
 * the end of the frame, captures the screen, writes the description, shows the savegame screen for
 * two frames, then serializes through Savegame_Serializer. Loading decompresses the file, waits
 * for Savegame_Serializer.Deserialize_Savegame and then hides the savegame screen.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Xml;

using UnityEngine;
using UnityEngine.SceneManagement;


public static class SavegameController
{
    private const string m_Savegames_Folder = "Savegames";
    private const string m_Quicksave_Filename = "quicksave";
    private const string m_Date_Format_Filename = "yyyy-MM-dd HH-mm-ss";
    private const string m_Suffix_Savestate = ".xml.gz";
    private const string m_Suffix_Screenshot = ".jpg";
    private const int m_JPEG_Quality = 33;

    /// <summary>
    /// Static, so the flags span every scene; each is set at the start of its coroutine and cleared
    /// in a finally block or on early exit.
    /// </summary>
    private static bool m_Is_Saving = false;
    private static bool m_Is_Loading = false;

    public static IEnumerator Quicksave()
    {
        yield return Save_Savegame(Get_Quicksave_Path(), "Quicksave");
    }

    public static IEnumerator Quickload()
    {
        yield return Load_Savegame(Get_Quicksave_Path());
    }

    /// <summary>
    /// Directory.CreateDirectory does nothing when the folder already exists, so calling this
    /// before every save costs nothing.
    /// </summary>
    public static void Create_Savegames_Directory()
    {
        Directory.CreateDirectory(Get_Savegames_Path());
    }

    private static string Get_Levelname()
    {
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// As an iterator, this method throws its busy exception when the coroutine is first advanced,
    /// not when the method is called.
    /// </summary>
    public static IEnumerator Save_Savegame(string title)
    {
        if (Is_Saving_Or_Loading())
        {
            throw new InvalidOperationException("Can't save a savegame if a Savegame is already loading or saving.");
        }

        // The prefix is the local time formatted as yyyy-MM-dd HH-mm-ss with invariant culture, a
        // space, then the active scene's name; the time uses hyphens rather than colons, and the
        // fixed format makes names sort by time.
        yield return Save_Savegame(Path.Combine(Get_Savegames_Path(), DateTime.Now.ToString(m_Date_Format_Filename, CultureInfo.InvariantCulture.DateTimeFormat) + " " + Get_Levelname()), title);
    }

    /// <summary>
    /// path_prefix has no suffix; the state, screenshot and description files all derive from it.
    /// </summary>
    private static IEnumerator Save_Savegame(string path_prefix, string title)
    {
        if (Is_Saving_Or_Loading())
        {
            throw new InvalidOperationException("Can't save a savegame if a Savegame is already loading or saving.");
        }

        // Captured before the pause so the finally block restores the speed the game had before
        // saving, not zero.
        float scale = Time.timeScale;
        m_Is_Saving = true;

        // The time scale and the saving flag are restored even when a step below throws, so the
        // game runs on and later saves can start.
        try
        {
            Create_Savegames_Directory();

            string filename = path_prefix + m_Suffix_Savestate;
            Debug.LogFormat("Saving to {0}.", filename);

            // A time scale of zero halts scaled game time while the coroutine waits several
            // frames, so the state captured matches the screenshot.
            Time.timeScale = 0;

            // The capture must follow rendering of the frame, which is what WaitForEndOfFrame
            // provides.
            yield return new WaitForEndOfFrame();

            // Taken before the savegame screen is shown, so the image shows the game rather than
            // that screen.
            Take_Screenshot(path_prefix);

            SavegameDescription.Write_Savegame_Information(path_prefix, title, Get_Levelname());

            //Grab Savegame information screen
            SavegameScreen savegame_screen = UnityEngine.Object.FindObjectOfType<SavegameScreen>(true);
            // FindObjectOfType with true also finds inactive objects; a SavegameScreen must exist
            // in the scene for this line to succeed.
            savegame_screen.gameObject.SetActive(true);

            //wait for charts to update
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            // File.Create overwrites an existing file, so a new quicksave replaces the previous
            // one; the nested usings dispose the XmlWriter first, then the gzip stream, then the
            // file.
            using (FileStream fs = File.Create(filename))
            {
                using (GZipStream gs = new GZipStream(fs, CompressionMode.Compress))
                {
                    //Serialization
                    XmlDocument document = new XmlDocument();
                    Savegame_Serializer.Serialize_Savegame(document);

                    //Save to Stream
                    using (XmlWriter xmlWriter = XmlWriter.Create(gs, new XmlWriterSettings { Indent = true, IndentChars = "\t" }))
                    {
                        document.Save(xmlWriter);
                    }
                }
            }

            savegame_screen.gameObject.SetActive(false);
        }
        finally
        {
            Time.timeScale = scale;
            m_Is_Saving = false;
        }
    }

    public static bool Is_Saving()
    {
        return m_Is_Saving;
    }

    public static bool Is_Saving_Or_Loading()
    {
        return m_Is_Loading || m_Is_Saving;
    }

    /// <summary>
    /// Takes the same prefix as saving and appends the state suffix itself.
    /// </summary>
    public static IEnumerator Load_Savegame(string path_prefix)
    {
        if (Is_Saving_Or_Loading())
        {
            throw new InvalidOperationException("Can't load a savegame if a Savegame is already loading or saving.");
        }

        // Set before the existence check so a concurrent save or load is refused from this point
        // on.
        m_Is_Loading = true;

        string filename = path_prefix + m_Suffix_Savestate;

        // This early exit sits outside the try block, so the loading flag is cleared here by hand.
        if (!File.Exists(filename))
        {
            Debug.LogErrorFormat("Savegame {0} does not exist.", filename);
            m_Is_Loading = false;
            yield break;
        }

        Debug.LogFormat("Loading from {0}.", filename);

        //Read from file
        // The loading flag is reset even when a corrupt file throws below, so later saves and loads
        // can start.
        try
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, the document does not fetch external entities or DTDs that a save
            // file might reference.
            document.XmlResolver = null;

            using (FileStream fs = File.OpenRead(filename))
            {
                using (GZipStream gs = new GZipStream(fs, CompressionMode.Decompress))
                {
                    document.Load(gs);
                }
            }

            // Yielding the deserializer's enumerator makes this coroutine wait until
            // deserialization has finished before closing the screen.
            yield return Savegame_Serializer.Deserialize_Savegame(document, null);

            //Close loading screen
            UnityEngine.Object.FindObjectOfType<SavegameScreen>(true).gameObject.SetActive(false);
        }
        finally
        {
            m_Is_Loading = false;
        }
    }

    /// <summary>
    /// A fixed name, so every quicksave overwrites the last one and quickload reads that same file.
    /// </summary>
    private static string Get_Quicksave_Path()
    {
        return Path.Combine(Get_Savegames_Path(), m_Quicksave_Filename);
    }

    public static string Get_Savegames_Path()
    {
        return Path.Combine(Application.persistentDataPath, m_Savegames_Folder);
    }

    /// <summary>
    /// Lets other code locate a save's screenshot from its prefix without knowing the suffix.
    /// </summary>
    public static string Get_Screenshot_Filename(string path_prefix)
    {
        return path_prefix + m_Suffix_Screenshot;
    }

    private static void Take_Screenshot(string path_prefix)
    {
        // CaptureScreenshotAsTexture creates a new texture on each call, which is why it is
        // destroyed below.
        Texture2D screenshot = ScreenCapture.CaptureScreenshotAsTexture();

        //Convert to JPG
        byte[] bytes = ImageConversion.EncodeArrayToJPG(screenshot.GetRawTextureData(), screenshot.graphicsFormat, (uint)screenshot.width, (uint)screenshot.height, 0, m_JPEG_Quality);

        UnityEngine.Object.Destroy(screenshot);

        //Save File
        File.WriteAllBytes(path_prefix + m_Suffix_Screenshot, bytes);
    }

    /// <summary>
    /// File.Delete does not throw when a file is absent, so a save missing its screenshot or legacy
    /// file still deletes cleanly.
    /// </summary>
    public static void Delete_Savegame(string path_prefix)
    {
        //Delete files
        File.Delete(path_prefix + m_Suffix_Savestate);
        File.Delete(path_prefix + m_Suffix_Screenshot);

        //Legacy version, where the description information was in JSON.
        File.Delete(path_prefix + ".json");
    }
}
