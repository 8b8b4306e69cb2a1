/*
 * Keeps one plugin configuration per plugin GUID, either held in memory ("realized") or written to
 * an XML temp file with its type name ("virtualized"). Load extracts an archive into a temp folder
 * and registers a virtualized entry for each record in Index.xml. GetConfiguration later
 * deserializes an entry on demand, falls back to the plugin's default, or merges newer defaults
 * into it. Save writes the index and every realized configuration to a temp folder and compresses
 * them, together with the remaining virtualized files, into one archive. Register-wide operations
 * hold the dictionary's lock, while each entry guards its own fields.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Threading;
using DalroVio.IO;
using DalroVio.Xml.Serialization;
using DalroVio.Collections;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;

namespace DalroVio.Plugins
{
    /// <summary>
    /// Define the PluginConfigurationRegister object
    /// </summary>
    class PluginConfigurationRegister
    {
        #region PRIVATE CLASSES
        /// <summary>
        /// An entry is in one of two states: m_Configuration is set and the path is null, or
        /// m_Configuration is null and the path names a file that may or may not exist.
        /// </summary>
        class ConfigurationEntry
        {
            #region PROPERTIES

            public Boolean IsRealized
            {
                get
                {
                    lock (m_SyncRoot)
                        return (m_Configuration != null);
                }
            }
            public String ConfigurationFilePath
            {
                get
                {
                    lock (m_SyncRoot)
                        return m_ConfigurationFilePath;
                }
            }
            public PluginConfiguration Configuration
            { get { return GetConfiguration(); } }
            public String ConfigurationTypeName
            {
                get
                {
                    lock (m_SyncRoot)
                        return m_ConfigurationTypeName;
                }
            }

            #endregion

            #region FIELDS

            private readonly Object m_SyncRoot = new Object();
            /// <summary>
            /// The field is volatile so that the unlocked null checks in GetConfiguration and
            /// ReVirtualize see the latest value before they enter the lock.
            /// </summary>
            private volatile PluginConfiguration m_Configuration;
            private String m_ConfigurationFilePath;
            private String m_ConfigurationTypeName;

            #endregion

            #region METHODS
            public ConfigurationEntry(PluginConfiguration configuration)
            {
                m_ConfigurationTypeName = configuration.GetType().AssemblyQualifiedName;
                m_ConfigurationFilePath = null;
                m_Configuration = configuration;
            }
            /// <summary>
            /// The path is not checked here; Load builds it from the GUID whether or not the file
            /// was extracted, and Realize tests whether it exists.
            /// </summary>
            public ConfigurationEntry(String typeName, String configurationFilePath)
            {
                if (typeName == null) throw new ArgumentNullException("typeName");
                if (configurationFilePath == null) throw new ArgumentNullException("configurationFilePath");

                m_ConfigurationTypeName = typeName;
                m_ConfigurationFilePath = configurationFilePath;
                m_Configuration = null;
            }

            public void SetConfiguration(PluginConfiguration configuration)
            {
                if (configuration == null) throw new ArgumentNullException("configuration");

                lock (m_SyncRoot)
                {
                    m_ConfigurationTypeName = configuration.GetType().AssemblyQualifiedName;
                    m_ConfigurationFilePath = null;
                    m_Configuration = configuration;
                }
            }
            /// <summary>
            /// Double-checked locking lets an already realized entry return without taking the
            /// lock. Any failure during Realize leaves the field null, so callers get null and must
            /// supply a default.
            /// </summary>
            private PluginConfiguration GetConfiguration()
            {

                // Skip deserialization if possible, don't used this.Configuration, or it would result in a deadlock
                if (m_Configuration == null)
                    lock (m_SyncRoot)
                        if (m_Configuration == null)
                            // We still proceed with realization even if the plugin is deactivated. It doesn't matter
                            try
                            {
                                Realize();
                            }
                            catch (Exception) { }

                return m_Configuration;
            }
            public void ReVirtualize()
            {
                // Skip serialization if possible
                if (m_Configuration != null)
                    lock (m_SyncRoot)
                        if (m_Configuration != null)
                            // We still proceed with virtualization even if the plugin is deactivated. It doesn't matter
                            try
                            {
                                Virtualize();
                            }
                            catch (Exception) { }
            }
            /// <summary>
            /// Runs under m_SyncRoot. The path changes only after the file is written completely,
            /// but the finally clears the in-memory reference whether or not the write succeeded.
            /// </summary>
            private void Virtualize()
            {
                try
                {
                    // Virtualize configuration to file storage
                    String tempPath = TempManager.GetUniqueTempFileName(".tmp");

                    XmlWriterSettings writerSettings = new XmlWriterSettings { Indent = true };
                    using (XmlWriter writer = XmlWriter.Create(tempPath, writerSettings))
                    {
                        writer.WriteStartDocument();
                        XmlSerializerCache.Default.GetSerializer(m_Configuration.GetType()).Serialize(writer, m_Configuration);
                        writer.WriteEndDocument();
                    }

                    m_ConfigurationFilePath = tempPath;
                }
                finally
                {
                    // Unlinks configuration
                    m_Configuration = null;
                }
            }
            private void Realize()
            {
                // If the file is missing, nothing happens and the entry stays unrealized.
                // File.Exists returns false for the null path of a realized entry.
                if (System.IO.File.Exists(m_ConfigurationFilePath))
                {
                    // Passing true makes an unknown type name throw, which GetConfiguration then
                    // swallows, so the entry stays unrealized.
                    Type type = Type.GetType(m_ConfigurationTypeName, true);
                    XmlSerializer serializer = XmlSerializerCache.Default.GetSerializer(type);

                    using (XmlReader reader = XmlReader.Create(m_ConfigurationFilePath))
                        m_Configuration = (PluginConfiguration)serializer.Deserialize(reader);

                    // The file is deleted once it has been read so that the entry holds only the
                    // in-memory copy. A delete failure is ignored, and the path is cleared either
                    // way.
                    try { System.IO.File.Delete(m_ConfigurationFilePath); }
                    catch { }
                    m_ConfigurationFilePath = null;
                }
            }
            #endregion
        }

        #endregion
        #region FIELDS
        private const String INDEX_FILE_NAME = "Index.xml";
        /// <summary>
        /// This maps each plugin GUID to its entry; its Lock field also serializes Load, Save,
        /// Cleanup and GetConfiguration against each other.
        /// </summary>
        private readonly ThreadSafeDictionary<Guid, ConfigurationEntry> m_PendingRegister;
        /// <summary>
        /// These are the extraction folders from every Load. They must outlive any entry that still
        /// points into them, which is why Cleanup clears them separately.
        /// </summary>
        private readonly List<String> m_TempLoadFolders;
        #endregion

        #region METHODS
        /// <summary>
        /// For example, a GUID is written as "&lt;guid in D format&gt;.xml", the same name that
        /// Load uses to find each entry's file next to Index.xml.
        /// </summary>
        private static string GetConfigurationFileName(Guid uniqueId) => $"{uniqueId}.xml";

        #region [Constructor]

        public PluginConfigurationRegister()
        {
            m_PendingRegister = new ThreadSafeDictionary<Guid, ConfigurationEntry>();
            m_TempLoadFolders = new List<String>();
        }
        #endregion

        /// <summary>
        /// Requires an active plugin, since it reads plugin.Token.Guid. The messages array is
        /// always assigned, and it is empty when the saved configuration is used unchanged.
        /// </summary>
        public PluginConfiguration GetConfiguration(Plugin plugin, out String[] messages)
        {
            PluginConfiguration configuration;

            // An upgradeable read token is used because the missing-entry branch below writes to
            // the dictionary.
            using (var token = m_PendingRegister.Lock.CreateUpgradeableReadToken())
            {
                token.Acquire();

                if (!m_PendingRegister.TryGetValue(plugin.Token.Guid, out ConfigurationEntry entry))
                {
                    messages = new String[] { $"Information: No configuration for plugin {plugin.Token}, using default" };

                    // With no saved entry, the plugin's default object itself becomes the stored
                    // configuration, held in memory.
                    m_PendingRegister[plugin.Token.Guid] = new ConfigurationEntry(configuration = plugin.Configuration);
                }
                else
                {
                    configuration = entry.Configuration;
                    if (configuration == null)
                    {
                        // Reaching this point means the file was missing or could not be
                        // deserialized; the default then replaces the entry's state.
                        messages = new String[] { $"Warning: Unable to deserialize configuration for plugin {plugin.Token}, using default" };

                        entry.SetConfiguration(configuration = plugin.Configuration);
                    }
                    else if (plugin.Configuration.Version > configuration.Version)
                    {
                        messages = new String[] { $"Information: The default configuration version is newer than the saved one ({plugin.Configuration.Version} > {configuration.Version}), new fields will be merged into the previous configuration" };

                        configuration.Merge(plugin.Configuration);
                    }
                    else messages = new String[0];
                }
            }

            return configuration;
        }
        /// <summary>
        /// Unknown GUIDs are ignored. No register lock is taken here, so the entry's own lock is
        /// what serializes this call with a concurrent realization.
        /// </summary>
        public void VirtualizeConfiguration(Plugin plugin)
        {
            if (m_PendingRegister.TryGetValue(plugin.Token.Guid, out ConfigurationEntry entry))
                entry.ReVirtualize();
        }

        public void Save(String path)
        {
            // A write token keeps entries from being added or replaced while the index and the
            // file list are built from two separate enumerations.
            using (var token = m_PendingRegister.Lock.CreateWriteToken())
            {
                token.Acquire();

                String tempFolder = TempManager.GetUniqueTempFolder();
                List<String> files = new List<String>();

                // Save the index
                XmlWriterSettings writerSettings = new XmlWriterSettings { Indent = true };

                String indexPath = System.IO.Path.Combine(tempFolder, INDEX_FILE_NAME);
                using (XmlWriter writer = XmlWriter.Create(indexPath, writerSettings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Configurations");

                    foreach (var (key, value) in m_PendingRegister)
                    {
                        writer.WriteStartElement("Configuration");
                        writer.WriteAttributeString("Id", key.ToString());
                        // Reading value.Configuration realizes any virtualized entry whose file
                        // exists and deletes that temp file, so the second loop below sees such
                        // entries as realized and serializes them from memory.
                        writer.WriteAttributeString("Type", value.Configuration?.GetType().AssemblyQualifiedName ?? value.ConfigurationTypeName);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
                files.Add(indexPath);

                // Save pending configurations
                foreach (var (key, value) in m_PendingRegister)
                    if (value.IsRealized)
                    {
                        String configPath = System.IO.Path.Combine(tempFolder, GetConfigurationFileName(key));
                        using (XmlWriter writer = XmlWriter.Create(configPath, writerSettings))
                        {
                            writer.WriteStartDocument();
                            XmlSerializerCache.Default.GetSerializer(value.Configuration.GetType()).Serialize(writer, value.Configuration);
                            writer.WriteEndDocument();
                        }

                        files.Add(configPath);
                    }
                    else files.Add(value.ConfigurationFilePath);

                // Compress
                SharpZipLibHelper.CompressFiles(files, path);

                // Delete
                try { System.IO.Directory.Delete(tempFolder, true); }
                catch (Exception) { }
            }
        }
        public void Load(String path)
        {
            using (var token = m_PendingRegister.Lock.CreateWriteToken())
            {
                token.Acquire();

                String tempFolder = TempManager.GetUniqueTempFolder();
                // The folder is recorded before extraction, so Cleanup still removes it if Extract
                // throws.
                m_TempLoadFolders.Add(tempFolder);

                // Extraction sits outside the try, so an unreadable archive propagates to the
                // caller, whereas index parsing errors below are swallowed and leave any entries
                // already added in place.
                SharpZipLibHelper.Extract(path, tempFolder, null);

                try
                {

                    String indexPath = System.IO.Path.Combine(tempFolder, INDEX_FILE_NAME);
                    if (System.IO.File.Exists(indexPath))
                        using (XmlReader reader = XmlReader.Create(indexPath))
                        {
                            Boolean insideConfigurations = false;
                            // The reader starts positioned before the first node, so the first
                            // pass matches nothing and the loop then advances with Read.
                            do
                            {
                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    if (reader.Name.Equals("Configurations"))
                                    {
                                        // An empty <Configurations/> element never enables
                                        // capture, so Configuration elements are taken only inside
                                        // a non-empty Configurations element.
                                        if (!reader.IsEmptyElement) insideConfigurations = true;
                                    }
                                    else if (reader.Name.Equals("Configuration") && insideConfigurations)
                                    {
                                        try
                                        {
                                            String guidString = reader["Id"];
                                            if (String.IsNullOrEmpty(guidString)) throw new InvalidOperationException("Unable to retrieve a proper GUID value");
                                            Guid guid = new Guid(guidString);

                                            // A missing Type attribute yields null, which the
                                            // entry constructor rejects, so such a record is
                                            // discarded like a bad Id.
                                            String type = reader["Type"];

                                            // An existing entry with the same GUID is replaced,
                                            // while entries with GUIDs not in the index are kept.
                                            m_PendingRegister[guid] = new ConfigurationEntry(type, System.IO.Path.Combine(tempFolder, GetConfigurationFileName(guid)));
                                        }
                                        catch (Exception) { /* Discard Entry */ }
                                    }
                                }

                                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("Configurations")) break;
                            }
                            while (reader.Read());
                        }
                }
                catch (Exception) { }

            }
        }
        /// <summary>
        /// After this runs, loaded entries that were never realized point at deleted files, so
        /// GetConfiguration for them falls back to defaults and Save adds their paths without files
        /// behind them.
        /// </summary>
        public void Cleanup()
        {
            using (var token = m_PendingRegister.Lock.CreateWriteToken())
            {
                token.Acquire();

                foreach (String folder in m_TempLoadFolders)
                    try { System.IO.Directory.Delete(folder, true); }
                    catch { }

                m_TempLoadFolders.Clear();
            }
        }
        #endregion
    }
}
