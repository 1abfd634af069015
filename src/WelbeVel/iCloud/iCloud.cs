/*
 * Keeps a key-to-bytes dictionary of game values and syncs it with iCloud as one BinaryFormatter
 * blob. The static Set and Get helpers encode ints and floats with BitConverter and strings as raw
 * UTF-16 bytes, and they return the caller's default whenever a key is missing or its bytes cannot
 * be decoded. LoadData requests the blob, and OnCloudDataReceivedAction replaces the dictionary
 * and raises OnLoadedDataCompleted. SaveData serializes and uploads the dictionary. Both re-run
 * cloud init if the Start-time init has not reported success.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.IO;
using WelbeVel;

namespace WelbeVel.iCloud
{
    public class iCloud : Singleton<iCloud>
    {
        /// <summary>
        /// SaveData and LoadData move the whole dictionary as a single blob under the key
        /// GameSaveData.
        /// </summary>
        protected Dictionary<string, byte[]> iData = new Dictionary<string, byte[]>();
        public bool initSucceeded { get; protected set; }
        public Action OnLoadedDataCompleted;

        /// <summary>
        /// Only lets the save data's own collection types through when reading it back
        /// </summary>
        private sealed class SaveDataBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Returning null lets the formatter resolve allowed generic collections, strings
                // and byte arrays itself. Any other type name throws, and ByteArrayToObject turns
                // that into a null result.
                if (assemblyName != null && typeName != null && assemblyName.StartsWith("mscorlib") &&
                    (typeName.StartsWith("System.Collections.Generic.") || typeName == "System.String" || typeName == "System.Byte[]"))
                    return null;

                throw new SerializationException("Unexpected type in save data: " + typeName);
            }
        }

        protected virtual void Start()
        {
            iCloudManager.OnCloudInitAction += instance.OnCloudInitAction;
            ISN_Singleton<iCloudManager>.Instance.init();
        }

        protected virtual void OnDestroy()
        {
            iCloudManager.OnCloudDataReceivedAction -= OnCloudDataReceivedAction;
            iData = null;
        }

        public void OnCloudDataReceivedAction(iCloudData data)
        {
            // Unsubscribes on the first delivery, whatever its key, so each LoadData call handles
            // only one reply.
            iCloudManager.OnCloudDataReceivedAction -= OnCloudDataReceivedAction;
            if (!data.IsEmpty && data.key == "GameSaveData")
            {
                // When decoding fails, the previous dictionary is kept and the completion callback
                // still fires.
                iData = ByteArrayToObject<Dictionary<string, byte[]>>(data.bytesValue) ?? iData;
                if (OnLoadedDataCompleted != null)
                    OnLoadedDataCompleted();
            }
        }

        public void OnCloudInitAction(ISN_Result result)
        {
            initSucceeded = result.IsSucceeded;
        }

        public static void LoadData()
        {
            iCloudManager.OnCloudDataReceivedAction += instance.OnCloudDataReceivedAction;
            if (!instance.initSucceeded)
            {
                ISN_Singleton<iCloudManager>.Instance.init();
            }
            ISN_Singleton<iCloudManager>.Instance.requestDataForKey("GameSaveData");

        }

        public static void SaveData()
        {
            if (!instance.initSucceeded)
            {
                ISN_Singleton<iCloudManager>.Instance.init();
            }
            // The Set methods only change the in-memory dictionary; nothing reaches the cloud
            // until this serializes and sends it.
            ISN_Singleton<iCloudManager>.Instance.setData("GameSaveData", ObjectToByteArray(instance.iData));
        }

        public static void SetFloat(string key, float Value)
        {
            SetData(key, BitConverter.GetBytes(Value));
        }

        public static void SetInt(string key, int Value)
        {
            SetData(key, BitConverter.GetBytes(Value));
        }

        public static void SetString(string key, string Value)
        {
            SetData(key, GetBytes(Value));
        }

        public static void SetData(string key, byte[] Value)
        {
            if (instance.iData.ContainsKey(key))
                instance.iData[key] = Value;
            else instance.iData.Add(key, Value);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            if (instance.iData.ContainsKey(key))
            {
                try
                {
                    return BitConverter.ToSingle(instance.iData[key], 0);
                }
                catch
                {
                    return defaultValue;
                }
            }
            else
            {
                return defaultValue;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            if (instance.iData.ContainsKey(key))
            {
                try
                {
                    // BitConverter throws when fewer than 4 bytes are stored (for example, a
                    // 2-byte value), and the default is returned instead. A value stored by
                    // SetFloat is reinterpreted as an int, not converted.
                    return BitConverter.ToInt32(instance.iData[key], 0);
                }
                catch
                {
                    return defaultValue;
                }
            }
            else
            {
                return defaultValue;
            }

        }


        public static string GetString(string key, string defaultValue)
        {
            if (instance.iData.ContainsKey(key))
            {
                try
                {
                    return GetString(instance.iData[key]);
                }
                catch
                {
                    return defaultValue;
                }
            }
            else
            {
                return defaultValue;
            }
        }

        public static byte[] ObjectToByteArray(object obj)
        {
            if (obj == null)
                return null;
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, obj);
            return ms.ToArray();
        }

        public static T ByteArrayToObject<T>(byte[] arrBytes) where T : class
        {
            // A decoded object of another type throws InvalidCastException here, outside the try.
            return (T)ByteArrayToObject(arrBytes);
        }

        public static object ByteArrayToObject(byte[] arrBytes)
        {

            try
            {
                MemoryStream memStream = new MemoryStream();
                BinaryFormatter binForm = new BinaryFormatter();
                binForm.Binder = new SaveDataBinder();
                memStream.Write(arrBytes, 0, arrBytes.Length);
                memStream.Seek(0, SeekOrigin.Begin);
                return binForm.Deserialize(memStream);
            }
            catch
            {
                // Null input, rejected types and corrupt data all end here as null.
                return null;
            }
        }

        public static byte[] GetBytes(string str)
        {
            // Copies raw UTF-16 code units at two bytes per char, so "ab" becomes 4 bytes, with no
            // encoding header or length prefix. A null string throws.
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public static string GetString(byte[] bytes)
        {
            // An odd byte count makes the copy exceed the char buffer and throw; for example, 5
            // bytes give a 2-char buffer. GetString(key, default) catches this and returns the
            // default.
            char[] chars = new char[bytes.Length / sizeof(char)];
            System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }
    }
}
