/*
 * Remembers which video clips have been watched as a JSON list of clip paths in the user data
 * directory. Every query rereads the file, and marking a clip rewrites it whole. A missing or
 * unparsable file reads as an empty list.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Video;
using System.Linq;

public static class Video_Seen {
	const string m_Path = "seen-videos.json";

  // The serialized IDs of any seen videos.
  [Serializable] class Seen_Videos_List {
    public string[] m_Videos = new string[0];
    public Seen_Videos_List () {}
  }


	public static bool Has_Seen_Video ( VideoClip clip ) {
    return Get_Seen_Videos ().m_Videos.Contains ( Clip_To_ID (clip) );
	}


  static string Clip_To_ID ( VideoClip clip ) {
    // The clip's asset path serves as its ID; a null clip gives null.
    return clip?.originalPath;
  }


	public static void Mark_Video_As_Seen ( VideoClip clip ) {
    var videos = Get_Seen_Videos ();
    
    // Appends without checking for an existing entry, so repeated marks store duplicates.
    videos.m_Videos = videos.m_Videos
                        .Append (Clip_To_ID (clip))
                        .ToArray ();

    File.WriteAllText (Get_Seen_Videos_Path (), JsonUtility.ToJson (videos, true));
	}


  static string Get_Seen_Videos_Path () {
    return Path.Combine (UserData_Directory.Get_UserData_Directory (), m_Path);
  }


  static Seen_Videos_List Get_Seen_Videos () {
    var filepath = Get_Seen_Videos_Path ();
    if ( !File.Exists (filepath) ) {
      return new Seen_Videos_List ();
    }

    try {
      return JsonUtility.FromJson<Seen_Videos_List> ( File.ReadAllText (filepath) );
    }
    catch ( Exception e ) {
      Debug.LogError (e);
      return new Seen_Videos_List ();
    }
  }
}
