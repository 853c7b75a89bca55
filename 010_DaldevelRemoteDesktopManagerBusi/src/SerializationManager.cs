using System;
using System.Collections.Concurrent;
using System.IO;
using System.Xml.Serialization;
using Daldevel.RemoteDesktopManager.Utils;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Saves the app's objects as XML (files, bytes, strings) and reads them back.
    /// </summary>
    public static class SerializationManager
    {
        private static readonly ConcurrentDictionary<Type, XmlSerializer> serializers = new ConcurrentDictionary<Type, XmlSerializer>();

        public static bool UseConnectionLoaderManager { get; set; }

        public static object LoadObjectFromBytes(byte[] data, Type type)
        {
            using (var stream = new MemoryStream(data))
            {
                return GetSerializer(type).Deserialize(stream);
            }
        }

        public static object LoadObjectFromFile(string fileName, Type type)
        {
            return type == typeof(Business.Connection[]) ? LoadObjectFromString(File.ReadAllText(fileName), type) : LoadObjectFromBytes(File.ReadAllBytes(fileName), type);
        }

        public static T LoadObjectFromString<T>(string data)
        {
            if (string.IsNullOrEmpty(data))
                return default;

            return (T)Deserialize(data, typeof(T));
        }

        public static byte[] SaveObjectToBytes(object data)
        {
            using (var stream = new MemoryStream())
            {
                GetSerializer(data.GetType()).Serialize(stream, data);
                return stream.ToArray();
            }
        }

        public static void SaveObjectToFile(string fileName, object data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            File.WriteAllBytes(fileName, SaveObjectToBytes(data));
        }

        public static string SaveObjectToString(object data)
        {
            return SerializationUtils.SaveObjectToString(data);
        }

        /// <summary>
        /// The serializer of a type, made here once: the serializer assembly that the options name
        /// ([XmlSerializerAssembly]) is not part of the source, so it is not looked for.
        /// </summary>
        public static XmlSerializer GetSerializer(Type type)
        {
            return serializers.GetOrAdd(type, t => new XmlSerializer(t, new XmlAttributeOverrides()));
        }

        /// <summary>
        /// Reads an object of type T from its XML text; no object there is an error.
        /// </summary>
        public static T LoadObjectFromStringNotNull<T>(string xml)
        {
            return (T)(Deserialize(xml, typeof(T)) ?? throw new InvalidDataException($"No {typeof(T).Name} in the XML"));
        }

        /// <summary>
        /// Whether a text is an XML document (an object saved as XML).
        /// </summary>
        public static bool IsXml(string text)
        {
            if (string.IsNullOrWhiteSpace(text) || !text.TrimStart().StartsWith("<"))
                return false;

            try
            {
                System.Xml.Linq.XDocument.Parse(text);
                return true;
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads an object of type T from its XML file; a damaged file gives nothing unless asked to throw.
        /// </summary>
        public static T LoadObjectFromFile<T>(string fileName, bool throwOnError)
        {
            try
            {
                return (T)LoadObjectFromFile(fileName, typeof(T));
            }
            catch (InvalidOperationException) when (!throwOnError)
            {
                return default;
            }
        }
    

        /// <summary>
        /// Reads an object of the given type from its XML; entries (Connection[]) are also read from an RDM export of them.
        /// </summary>
        public static object LoadObjectFromString(string data, Type type)
        {
            if (string.IsNullOrEmpty(data))
                return null;

            if (type == typeof(Business.Connection[]) && data.Contains("<RDMExport", StringComparison.Ordinal))
                return LoadObjectFromString<Business.RDMExport>(data)?.Connections;

            return Deserialize(data, type);
        }

        private static object Deserialize(string data, Type type)
        {
            using (var reader = new StringReader(data))
            {
                return GetSerializer(type).Deserialize(reader);
            }
        }
}
}
