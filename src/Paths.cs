/*
 * Provides the app's storage folders, each built on first access, cached, and created on disk if
 * missing. The answers and control lists folders sit under Unity's persistent data path. The
 * reports folder goes on the desktop in a Windows player and under persistent data elsewhere.
 */
using System.IO;
using UnityEngine;

public static class Paths
{
    private static string _answersDirPath;
    private static string _controlListsPath;
    private static string _reportsPath;

    private static string GrabPath(string name, ref string path, bool desktop = false)
    {
        // After the first call, the cached path is returned without checking the disk again, so a
        // folder deleted later in the session is not recreated.
        if (path == null)
        {
            string rootPath = Application.persistentDataPath;
            if (desktop)
            {
                rootPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            }
            path = Path.Combine(rootPath, name);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        return path;
    }

    public static string answersDirPath
    {
        get
        {
            return GrabPath("Answers", ref _answersDirPath);
        }
    }

    public static string controlListsPath
    {
        get
        {
            return GrabPath("ControlLists", ref _controlListsPath);
        }
    }

    public static string reportsPath
    {
        get
        {
            return GrabPath("Raporty ErgoON", ref _reportsPath, Application.platform == RuntimePlatform.WindowsPlayer);
        }
    }
}
