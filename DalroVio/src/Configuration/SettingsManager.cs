using System.IO;

namespace DalroVio.Configuration
{
    /// <summary>
    /// A wrapper around <see cref="ISettingsManagerSerializer"/> which handles file management and default configs
    /// </summary>
    /// <typeparam name="T">A type which will be used to handle and serialize the settings</typeparam>
    public class SettingsManager<T> where T : new()
    {
        private readonly string m_configFile;
        private readonly ISettingsManagerSerializer m_serializer;
        
        /// <summary>
        /// Get the loaded settings, after calling <see cref="Save"/> atomic changes are replicated to the disk
        /// </summary>
        public T Data { get; }

        /// <summary>
        /// Initialize the <see cref="SettingsManager{T}"/>, deserialize provided file if existing or create a new with default values
        /// </summary>
        /// <param name="filePath">The path for the config file</param>
        /// <param name="serializer">The serializer object that parses the config file</param>
        /// <param name="forceDefault">If true, the file will not be loaded and instead a default version is created in <see cref="Data"/></param>
        public SettingsManager(string filePath, ISettingsManagerSerializer serializer, bool forceDefault = false)
        {
            // The path is kept so that Save writes back to the same file that was read.
            m_configFile = filePath;
            m_serializer = serializer;
            // A missing file is not an error; defaults from the parameterless constructor are used
            // and nothing is written until Save is called.
            if (forceDefault || !File.Exists(m_configFile))
                Data = new T();
            else
                Data = m_serializer.ReadFile<T>(m_configFile);
        }

        /// <summary>
        /// Commits changes to <see cref="Data"/> to disk
        /// </summary>
        public void Save() => m_serializer.WriteFile(m_configFile, Data);
    }
}
