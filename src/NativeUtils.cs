/*
 * Writes the given bytes into the reports folder under fileName, then asks the platform to open
 * that file through a file URL; any failure is logged and returned as false.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Writes a file into the reports folder and opens it.
/// </summary>
public class NativeUtils
{
    public static NativeUtils Instance { get; } = new NativeUtils();

    public bool OpenFile(string fileName, byte[] data)
    {
        try
        {
            var path = Path.Combine(Paths.reportsPath, fileName);
            // An existing file with the same name is overwritten.
            File.WriteAllBytes(path, data);
            Application.OpenURL("file://" + path);
            return true;
        }
        catch (Exception e)
        {
            Debug.Log("Could not write " + fileName + ": " + e.Message);
            // Callers learn of write or open failures only through this false.
            return false;
        }
    }
}
