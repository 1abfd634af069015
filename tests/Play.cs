using System;
using System.IO;
using Example;
using UnityEngine;

/// <summary>
/// Starts the game through the example host with its own prefs file and cloud folder, and records what it prints.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly GameHost Host = new GameHost();
    public readonly string Folder;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Play(string folder = null)
    {
        Folder = folder ?? NewFolder();
        Environment.SetEnvironmentVariable("GAME_PREFS_FILE", Path.Combine(Folder, "prefs.json"));
        Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", Path.Combine(Folder, "cloud"));
        Environment.SetEnvironmentVariable("GAME_ADS_NO_VIDEO", null);
        Console.SetOut(output);
        Host.Start();
    }

    /// <summary>A fresh folder for a game's prefs file and cloud folder, with the prefs file's JSON when given.</summary>
    public static string NewFolder(string prefsJson = null)
    {
        string folder = Directory.CreateTempSubdirectory("parking").FullName;
        if (prefsJson != null)
        {
            File.WriteAllText(Path.Combine(folder, "prefs.json"), prefsJson);
        }
        return folder;
    }

    public string Log { get { return output.ToString(); } }

    public void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Execute(command);
        }
    }

    public GameObject Find(string path) { return Host.Find(path); }

    public T Get<T>(string path) { return Host.Find(path).GetComponent<T>(); }

    public string Text(string path) { return Get<UnityEngine.UI.Text>(path).text; }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
