/*
 * Extension methods that turn an object into an XML string and back with XmlSerializer and swallow
 * every exception: a failed serialization returns an empty string and a failed deserialization
 * returns null.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;

namespace WelbeVel.Serialize
{
    public static class SerializeToString
    {
        public static string XmlSerializeToString(this object objectInstance)
        {
            try
            {
                // A null instance fails at GetType and so also yields an empty string.
                XmlSerializer serializer = new XmlSerializer(objectInstance.GetType());
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                TextWriter writer = new StringWriter(sb);
                serializer.Serialize(writer, objectInstance);
                return sb.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public static T XmlDeserializeFromString<T>(this string objectData)
        {
            // For a value-type T, a failed parse returns null here and the cast then throws
            // instead of yielding a value.
            return (T)XmlDeserializeFromString(objectData, typeof(T));
        }

        public static object XmlDeserializeFromString(this string objectData, Type type)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(type);

                TextReader reader = new StringReader(objectData);
                return serializer.Deserialize(reader);
            }
            catch
            {
                return null;
            }
        }
    }
}
