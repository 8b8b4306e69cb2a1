/*
 * Status snapshot that holds an Id and a string-keyed registry of values and can be written and
 * read in two ways. The custom writer path writes a version byte, then the Id, then the registry;
 * the reader accepts versions 0 and 1 with that same layout. After either custom reading or
 * formatter deserialization, any Enum values in the registry are replaced with their underlying
 * numeric form. RestoreProperty reads a value back and passes it to a callback only when the key
 * is present and the value has the requested type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Extensions;
using DalroVio.FastSerialization;
using DalroVio.Serialization;

namespace DalroVio.Entities
{
    [Serializable]
    [VersionAgnosticSerializable]
    public class BaseStatus : IOwnedDataSerializableAndRecreatable
    {
        /// <summary>
        /// Written as the first byte so the reader knows which layout follows.
        /// </summary>
        public const byte CURRENT_VERSION = 1;

        /// <summary>
        /// Not written by SerializeOwnedData and excluded from formatter serialization.
        /// </summary>
        [NonSerialized] private bool m_Replace = true;

        # region IOwnedDataSerializableAndRecreatable and ObjectSharing Methods
        public byte Version { get; private set; }
        private Dictionary<string,object> m_Registry;

        public Dictionary<string,object> Registry
        {
            get => m_Registry;
            set => m_Registry = value;
        }

        private string m_Id;

        public string Id
        {
            get => m_Id;
            set => m_Id = value;
        }


        public bool Replace {
            get => m_Replace;
            set => m_Replace = value;
        }

        public BaseStatus()
        {
            Version = CURRENT_VERSION;
            m_Registry = new Dictionary<string, object>();
        }

        /// <summary>
        /// Updates are first gathered into a list and applied afterwards, because writing to the
        /// dictionary while enumerating it would invalidate the enumerator. Null values and values
        /// that are not enums stay as they are; an enum value is replaced with whatever
        /// ConvertToUnderlying returns for it.
        /// </summary>
        private static void normalizeLegacyEnums(IDictionary<string,object> registry )
        {
            var updates = registry
                .Select(x => new {key = x.Key, value = x.Value as Enum})
                .Where(x => x.value != null)
                .Select(x => new KeyValuePair<string, object>(x.key, x.value.ConvertToUnderlying()))
                .ToList();

            foreach ( var updatedItem in updates )
            {
                registry[updatedItem.Key] = updatedItem.Value;
            }
        }


        public void OnDeserialization(object sender)
        {
            if (m_Registry == null) return;
            // Dictionary defers rebuilding its contents until its own OnDeserialization runs, so
            // this call has to come before the normalization enumerates it.
            m_Registry.OnDeserialization(sender);
            normalizeLegacyEnums(m_Registry);
        }

        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            writer.Write(Version);
            writer.Write(Id);
            writer.Write(Registry);
        }

        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            Version = reader.ReadByte();
            // For any version other than 0 or 1, only the version byte is read, and Id and
            // Registry keep their current values.
            switch (Version)
            {
                case 0:
                case CURRENT_VERSION:
                    Id = reader.ReadString();
                    Registry = reader.ReadDictionary<string,object>();
                    normalizeLegacyEnums(Registry);
                    break;
            }
        }
        # endregion

        public bool RestoreProperty<T>(string key, Action<T> action)
        {
            return RestoreProperty(Registry, key, action);
        }

        #region statics
        /// <summary>
        /// The action runs only when the key exists and its value is a T; a stored null fails the
        /// type test, so the method returns false.
        /// </summary>
        public static bool RestoreProperty<T>(IDictionary<String, object> dict, String key, Action<T> action)
        {
            if (dict.ContainsKey(key) && dict[key] is T)
            {
                action((T)dict[key]);
                return true;
            }

            return false;
        }
        #endregion
    }
}
