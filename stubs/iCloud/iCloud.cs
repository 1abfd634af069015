// Stand-in for the iOS Native iCloud/GameKit saves (iCloudManager, ISN_GameSaves, GK_*): files under GAME_CLOUD_DIR (default ./cloud); a saved game's data arrives a frame later.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ISN_Singleton<T> where T : ISN_Singleton<T>, new()
{
    private static T s_Instance;

    public static T Instance => s_Instance ?? (s_Instance = new T());

    internal static string Folder(string sub)
    {
        string root = Environment.GetEnvironmentVariable("GAME_CLOUD_DIR");
        return Path.Combine(string.IsNullOrEmpty(root) ? Path.Combine(Directory.GetCurrentDirectory(), "cloud") : root, sub);
    }

    internal static string FileOf(string sub, string name) => Path.Combine(Folder(sub), Uri.EscapeDataString(name ?? "") + ".bin");

    internal static bool Write(string path, byte[] data, string what)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data ?? new byte[0]);
            Debug.Log("[cloud] saved " + what);
            return true;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            Debug.Log("[cloud] could not save " + what + ": " + e.Message);
            return false;
        }
    }

    internal static byte[] Read(string path)
    {
        try
        {
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            return null;
        }
    }
}

public class ISN_Result
{
    public ISN_Result(bool isSucceeded)
    {
        IsSucceeded = isSucceeded;
    }

    public bool IsSucceeded { get; }
}

public class iCloudData
{
    public iCloudData(string key, byte[] bytesValue)
    {
        this.key = key;
        this.bytesValue = bytesValue;
    }

    public string key { get; }
    public byte[] bytesValue { get; }
    public bool IsEmpty => bytesValue == null || bytesValue.Length == 0;
}

public class iCloudManager : ISN_Singleton<iCloudManager>
{
    public static event Action<ISN_Result> OnCloudInitAction;
    public static event Action<iCloudData> OnCloudDataReceivedAction;

    static iCloudManager()
    {
        EngineHost.Resetting += () =>
        {
            OnCloudInitAction = null;
            OnCloudDataReceivedAction = null;
        };
    }

    public void init()
    {
        OnCloudInitAction?.Invoke(new ISN_Result(true));
    }

    public void setData(string key, byte[] value)
    {
        Write(FileOf("kv", key), value, "key " + key);
    }

    public void requestDataForKey(string key)
    {
        // The callback fires before this call returns, with null bytes for a key never saved,
        // whereas on a device the plugin answers later, once the native iCloud read completes.
        OnCloudDataReceivedAction?.Invoke(new iCloudData(key, Read(FileOf("kv", key))));
    }
}

public class GK_SaveResult : ISN_Result
{
    public GK_SaveResult(bool isSucceeded) : base(isSucceeded) { }
}

public class GK_SaveDataLoaded
{
    public GK_SaveDataLoaded(GK_SavedGame savedGame)
    {
        SavedGame = savedGame;
    }

    public GK_SavedGame SavedGame { get; }
}

public class GK_SavedGame
{
    private readonly string m_Path;

    internal GK_SavedGame(string name, string path)
    {
        Name = name;
        m_Path = path;
    }

    public event Action<GK_SaveDataLoaded> ActionDataLoaded;

    public string Name { get; }
    public byte[] Data { get; private set; }

    public void LoadData()
    {
        Data = ISN_GameSaves.Read(m_Path);
        EngineHost.Defer(() => ActionDataLoaded?.Invoke(new GK_SaveDataLoaded(this)));
    }
}

public class GK_FetchResult
{
    public GK_FetchResult(List<GK_SavedGame> savedGames)
    {
        SavedGames = savedGames;
    }

    public List<GK_SavedGame> SavedGames { get; }
}

public class ISN_GameSaves : ISN_Singleton<ISN_GameSaves>
{
    public static event Action<GK_FetchResult> ActionSavesFetched;
    public static event Action<GK_SaveResult> ActionGameSaved;

    static ISN_GameSaves()
    {
        EngineHost.Resetting += () =>
        {
            ActionSavesFetched = null;
            ActionGameSaved = null;
        };
    }

    public void FetchSavedGames()
    {
        List<GK_SavedGame> games = new List<GK_SavedGame>();
        string folder = Folder("saves");
        if (Directory.Exists(folder))
        {
            foreach (string path in Directory.GetFiles(folder, "*.bin"))
            {
                games.Add(new GK_SavedGame(Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(path)), path));
            }
        }
        ActionSavesFetched?.Invoke(new GK_FetchResult(games));
    }

    public void SaveGame(byte[] data, string name)
    {
        bool ok = Write(FileOf("saves", name), data, "game " + name);
        ActionGameSaved?.Invoke(new GK_SaveResult(ok));
    }
}
