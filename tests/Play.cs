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
        Folder = folder ?? Directory.CreateTempSubdirectory("parking").FullName;
        Environment.SetEnvironmentVariable("GAME_PREFS_FILE", Path.Combine(Folder, "prefs.json"));
        Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", Path.Combine(Folder, "cloud"));
        Environment.SetEnvironmentVariable("GAME_ADS_NO_VIDEO", null);
        Console.SetOut(output);
        Host.Start();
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

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
