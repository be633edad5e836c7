// Test helper: starts the program once for the run, with a temporary data folder, and types the
// host's commands as a user would.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class App
{
    static App()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "checklist-tests-" + Guid.NewGuid().ToString("N"));
        Program.Start();
    }

    /// <summary>Reaches a scene as the program does, through the loader.</summary>
    public static void Open(int scene)
    {
        SceneLoader.LoadScene(scene);
        Program.Settle();
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (var command in commands) Program.Run(command);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>Opens the checklist, creates a list with the form's three fields, then runs after; returns its file.</summary>
    public static string NewList(string name, string type, string remarks, params string[] after)
    {
        Open(1);
        var before = Directory.GetFiles(Paths.controlListsPath);
        Run("click beginButton", "type additionalRemarksName " + name, "type additionalRemarksType " + type, "type additionalRemarksMore " + remarks, "click additionalRemarksNext");
        var file = Directory.GetFiles(Paths.controlListsPath).Except(before).Single();
        Run(after);
        return file;
    }

    /// <summary>Opens the checklist (unless open is false) and its saved lists, and chooses the row labelled name.</summary>
    public static string Choose(string name, bool open = true)
    {
        if (open) Open(1);
        var rows = Run("click loadButton", "show").Split('\n').Where(l => l.Contains("label \"")).ToList();
        return Run("click toggle#" + (rows.FindIndex(l => l.Contains("\"" + name + "\"")) + 1));
    }

    /// <summary>Starts the host program with its data under the folder config, types the lines and returns what it printed.</summary>
    public static string Host(string config, params string[] lines)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = Path.GetTempPath(),
        };
        start.Environment["XDG_CONFIG_HOME"] = Path.Combine(Path.GetTempPath(), config);
        using var host = Process.Start(start);
        foreach (var line in lines) host.StandardInput.WriteLine(line);
        host.StandardInput.Close();
        var output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        return output;
    }
}
