using System.IO;
using UnityEngine;

/// <summary>
/// The race replay file, and its compressed copy that is uploaded.
/// </summary>
public class Playback
{
    public static string Filepath
    {
        get { return Path.Combine(Application.persistentDataPath, "replay.dat"); }
    }

    public static string UploadPath
    {
        get { return Path.Combine(Application.persistentDataPath, "recode.z7"); }
    }
}
