/*
 * Holds a plugin assembly's version and named configuration values, and round-trips them through
 * XML. Each field is written as a Field element carrying its key and the value's
 * assembly-qualified type name, with the value serialized by a cached XmlSerializer for that type.
 * ReadXml resolves the type and deserializes the value back, and Merge combines two configurations
 * while keeping existing values.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DalroVio.Xml.Serialization;

namespace DalroVio.Plugins
{
    /// <summary>
    /// Defines the object containing the device storage information for a plugin assembly
    /// </summary>
    public class PluginConfiguration : MarshalByRefObject, IXmlSerializable
    {
        #region PROPERTIES

        /// <summary>
        /// Gets the configuration fields
        /// </summary>
        public Dictionary<String, Object> Fields { get; private set; }

        /// <summary>
        /// Gets the version of this information object
        /// </summary>
        public Version Version { get; private set; }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// A null version becomes 0.0, the same default the private constructor sets before this
        /// body runs.
        /// </summary>
        public PluginConfiguration(Version version = null) : this()
        {
            if (version == null) version = new Version();
            this.Version = version;
        }

        /// <summary>
        /// Initializes both properties, so an instance is never left with a null Fields or Version.
        /// </summary>
        private PluginConfiguration()
        {
            Version = new Version();
            Fields = new Dictionary<string, object>();
        }

        /// <summary>
        /// Adds only keys not already present, so existing values win, and adopts the incoming
        /// version only if it is higher; 1.2 merged with 1.10 gives 1.10, because components
        /// compare numerically.
        /// </summary>
        internal void Merge(PluginConfiguration configuration)
        {
            // 1. Merge Field Values
            foreach (var (key, value) in configuration.Fields)
                Fields.TryAdd(key, value);

            // 2. Merge version
            if (configuration.Version > Version) Version = configuration.Version;
        }
        #endregion

        #region METHODS
        [Obsolete("This Remoting API is not supported and throws PlatformNotSupportedException.", DiagnosticId = "SYSLIB0010", UrlFormat = "https://aka.ms/dotnet-warnings/{0}")]
        public override object InitializeLifetimeService()
        {
            // A null lease tells remoting to keep this object alive indefinitely.
            return null;
        }

        #region Serialization

        XmlSchema IXmlSerializable.GetSchema() { return null; }
        /// <summary>
        /// Reads forward until the closing PluginConfiguration tag, collecting fields into a local
        /// dictionary, then replaces Version and Fields wholesale.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            String version = String.Empty;

            Dictionary<String, Object> fields = new Dictionary<string, object>();
            Boolean readFields = false;

            // Iterate through the reader
            do
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.Equals("PluginConfiguration"))
                    {
                        // This is null when the attribute is absent, which later yields version
                        // 0.0.
                        version = reader["Version"];

                        // An empty root has no content to read; otherwise continue jumps to the
                        // loop's Read call.
                        if (reader.IsEmptyElement) break;
                        else continue;
                    }

                    else if (reader.Name.Equals("Fields")) readFields = !reader.IsEmptyElement;

                    else if (reader.Name.Equals("Field") && readFields)
                    {
                        String key = reader.GetAttribute("Key");

                        if (key != null)
                        {
                            String typeName = reader.GetAttribute("Type");
                            // A Field without a Type, as WriteXml writes for null values, reads
                            // back as an empty string; a Field with no Key is ignored.
                            if (typeName != null)
                            {
                                // Unresolvable types are skipped by the null check, and any
                                // exception from deserializing, or from Add on a duplicate key,
                                // drops only that field.
                                try
                                {
                                    Type type = Type.GetType(typeName, false);
                                    if (type != null)
                                    {
                                        XmlSerializer serializer = XmlSerializerCache.Default.GetSerializer(type);
                                        // Steps from the Field start tag to its content, so the
                                        // serializer starts on the value's own element.
                                        reader.Read();
                                        reader.MoveToElement();
                                        Object value = serializer.Deserialize(reader);

                                        fields.Add(key, value);
                                    }
                                }
                                catch (Exception) { }
                            }

                            else fields.Add(key, String.Empty);
                        }
                    }
                }

                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // Stops on the root's end tag, leaving the reader positioned there.
                    if (reader.Name.Equals("PluginConfiguration")) break;
                    else if (reader.Name.Equals("Fields")) readFields = false;
                }
            }
            while (reader.Read());

            // A malformed version string falls back to 0.0 instead of failing the whole read.
            try { Version = version != null ? new Version(version) : new Version(); }
            catch (Exception) { Version = new Version(); }

            Fields = fields;
        }
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("PluginConfiguration");
            writer.WriteAttributeString("Version", Version.ToString());
            writer.WriteStartElement("Fields");

            foreach (var (key, value) in Fields)
            {
                writer.WriteStartElement("Field");
                writer.WriteAttributeString("Key", key);
                if (value != null)
                {
                    // The assembly-qualified name lets Type.GetType in ReadXml find types defined
                    // outside this assembly.
                    writer.WriteAttributeString("Type", value.GetType().AssemblyQualifiedName);
                    XmlSerializerCache.Default.GetSerializer(value.GetType()).Serialize(writer, value);
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        #endregion

        #endregion
    }
}
