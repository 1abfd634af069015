/*
 * Keeps a key-value store of byte arrays that is synced as one binary-serialized dictionary in a
 * Game Center saved game named GameSaveData. Typed setters and getters work only on localdata;
 * SaveData merges localdata over remoteData and uploads the result, while a finished load merges
 * remoteData over localdata. Awake starts a fetch, and a SaveData call made before loading
 * completes is deferred through loadAndSave and performed when the save data arrives. The fetch
 * and save handlers are subscribed per request and remove themselves on their first callback.
 */
namespace WelbeVel.iCloud
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Text;

    public class iCloudGameSaving : Singleton<iCloudGameSaving>
    {
        public static Action OnLoadedDataCompleted;
        public static Action<bool> OnGameSaved;

        /// <summary>
        /// localdata is what getters read and setters write; remoteData is the last downloaded or
        /// uploaded snapshot.
        /// </summary>
        protected Dictionary<string, byte[]> localdata = new Dictionary<string, byte[]>();
        protected Dictionary<string, byte[]> remoteData = new Dictionary<string, byte[]>();
        protected bool dataLoaded;
        protected bool loadAndSave;

        protected override void Awake()
        {
            base.Awake();

            LoadData();
        }
    
        /// <summary>
        /// Copies every entry of from into to, with from winning on shared keys: from {a:1,b:2}
        /// into to {a:9,c:3} gives {a:1,c:3,b:2}. Both loops walk copies because changing a
        /// Dictionary while enumerating it throws; the byte arrays themselves are shared, not
        /// cloned.
        /// </summary>
        protected static void MergeDictionary(Dictionary<string, byte[]> from, Dictionary<string, byte[]> to)
        {
            Dictionary<string, byte[]> u_from = new Dictionary<string, byte[]>(from);
            foreach (var item in new Dictionary<string, byte[]>(to))
            {
                if (u_from.ContainsKey(item.Key))
                {
                    to[item.Key] = u_from[item.Key];
                    u_from.Remove(item.Key);
                }
            }

            foreach (var item in u_from)
            {
                to.Add(item.Key, item.Value);
            }
        }
    
        #region Save/Load Methods
        public static void LoadData()
        {
            ISN_GameSaves.ActionSavesFetched += instance.OnCloudDataReceivedAction;
            ISN_GameSaves.Instance.FetchSavedGames();
        }
    
        protected void OnCloudDataReceivedAction(GK_FetchResult data)
        {
            ISN_GameSaves.ActionSavesFetched -= instance.OnCloudDataReceivedAction;

            // Only the save named GameSaveData is used; with none, loading counts as finished but
            // OnLoadedDataCompleted is not raised.
            GK_SavedGame gamesave = data.SavedGames.Find(a => a.Name == "GameSaveData");
            if (gamesave != null)
            {
                gamesave.ActionDataLoaded += SaveDataLoaded;
                gamesave.LoadData();
            }
            else
            {
                dataLoaded = true;
            }
        }
    
        protected void SaveDataLoaded(GK_SaveDataLoaded data)
        {
            // Unreadable or missing remote data falls back to the local dictionary itself, so the
            // merge below leaves local data unchanged.
            remoteData = ByteArrayToObject<Dictionary<string, byte[]>>(data.SavedGame.Data) ?? localdata ?? new Dictionary<string, byte[]>();
        
            dataLoaded = true;

            // A save requested before loading finished runs now, pushing local values over the
            // downloaded ones instead of merging them into local first.
            if (loadAndSave)
            {
                loadAndSave = false;
                SaveData();
            }
            else
            { MergeDictionary(remoteData, localdata); }

            if (OnLoadedDataCompleted != null)
            { OnLoadedDataCompleted(); }
        }
    
        public static void SaveData()
        {
            if (instance.dataLoaded)
            {
                // Local values overwrite remote ones on shared keys, and keys present only
                // remotely stay in the upload.
                MergeDictionary(instance.localdata, instance.remoteData);
                ISN_GameSaves.ActionGameSaved += instance.HandleActionGameSaved;
                ISN_GameSaves.Instance.SaveGame(ObjectToByteArray(instance.remoteData), "GameSaveData");
            }
            else
            {
                instance.loadAndSave = true;
                LoadData();
            }
        }

        protected void HandleActionGameSaved(GK_SaveResult res)
        {
            ISN_GameSaves.ActionGameSaved -= instance.HandleActionGameSaved;
            if (OnGameSaved != null)
            { OnGameSaved(res.IsSucceeded); }
            if (res.IsSucceeded)
            {
                UnityEngine.Debug.Log("================== Saved Succeeded ======================");
            }
            else
            {
                UnityEngine.Debug.Log("================ Saved Not Succeeded ====================");
            }
        }
        #endregion

        #region Getters/Setters
        public static void SetFloat(string key, float Value)
        {
            // Values are stored as raw bytes in the platform's byte order: a float or int takes
            // four bytes, a string its UTF-8 encoding.
            SetData(key, BitConverter.GetBytes(Value));
        }
    
        public static void SetInt(string key, int Value)
        {
            SetData(key, BitConverter.GetBytes(Value));
        }
    
        public static void SetString(string key, string Value)
        {
            SetData(key, Encoding.UTF8.GetBytes(Value));
        }
    
        public static void SetObject(string key, object Value)
        {
            SetData(key, ObjectToByteArray(Value));
        }
    
        /// <summary>
        /// Writing touches only localdata; nothing reaches the cloud until SaveData.
        /// </summary>
        public static void SetData(string key, byte[] Value)
        {
            if (instance.localdata.ContainsKey(key))
            { instance.localdata[key] = Value; }
            else
            { instance.localdata.Add(key, Value); }
        }
    
        public static float GetFloat(string key, float defaultValue)
        {
            // A stored array that is null or too short to convert raises inside the try and yields
            // defaultValue.
            if (instance.localdata.ContainsKey(key))
            {
                try
                {
                    return BitConverter.ToSingle(instance.localdata[key], 0);
                }
                catch
                { return defaultValue; }
            }
            return defaultValue;
        }
    
        public static int GetInt(string key, int defaultValue)
        {
            if (instance.localdata.ContainsKey(key))
            {
                try
                {
                    return BitConverter.ToInt32(instance.localdata[key], 0);
                }
                catch
                { return defaultValue; }
            }
            return defaultValue;
        }
    
        public static string GetString(string key, string defaultValue)
        {
            if (instance.localdata.ContainsKey(key))
            {
                try
                {
                    return Encoding.UTF8.GetString(instance.localdata[key]);
                }
                catch
                { return defaultValue; }
            }
            return defaultValue;
        }

        public static byte[] GetByteArray(string key)
        {
            // Returns the stored array itself, so changing it changes the stored value.
            if (instance.localdata.ContainsKey(key))
            { return instance.localdata[key]; }
            return null;
        }
    
        /// <summary>
        /// A stored object of another type makes this cast throw, since only the untyped lookup
        /// catches errors.
        /// </summary>
        public static T GetObject<T>(string key) where T : class
        {
            return (T)GetObject(key);
        }

        public static object GetObject(string key)
        {
            if (instance.localdata.ContainsKey(key))
            {
                try
                {
                    return ByteArrayToObject(instance.localdata[key]);
                }
                catch
                { return null; }
            }
            return null;
        }
        #endregion
        #region Serialize Methods
        /// <summary>
        /// BinaryFormatter needs the object graph marked serializable; null gives null, which
        /// SetObject stores as an entry that reads back as null.
        /// </summary>
        public static byte[] ObjectToByteArray(object obj)
        {
            if (obj == null)
                return null;
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, obj);

            return ms.ToArray();
        }

        public static T ByteArrayToObject<T>(byte[] arrBytes) where T: class
        {
            return (T)ByteArrayToObject(arrBytes);
        }
    
        /// <summary>
        /// Any failure, including null or malformed input, returns null instead of throwing.
        /// </summary>
        public static object ByteArrayToObject(byte[] arrBytes)
        {
            try
            {
                MemoryStream memStream = new MemoryStream();
                BinaryFormatter binForm = new BinaryFormatter();
                memStream.Write(arrBytes, 0, arrBytes.Length);
                memStream.Seek(0, SeekOrigin.Begin);
                return binForm.Deserialize(memStream);
            }
            catch
            { return null; }
        }
        #endregion
    }
}
