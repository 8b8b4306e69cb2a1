namespace DalroVio.Configuration
{
    /// <summary>
    /// An interface for readeing and writing settings instances to disk
    /// </summary>
    public interface ISettingsManagerSerializer
    {
        /// <summary>
        /// Serialize the <typeparamref name="T"/> instance <paramref name="data"/> into <paramref name="filePath"/>
        /// </summary>
        /// <typeparam name="T">The type to be serialized</typeparam>
        /// <param name="filePath">The destination path</param>
        /// <param name="data">The instance to be written to disk</param>
        void WriteFile<T>(string filePath, T data) where T : new();
        
        /// <summary>
        /// Deserialize the file at <paramref name="filePath"/> into an instance of <typeparamref name="T"/>
        /// </summary>
        /// <typeparam name="T">The type to be deserialized</typeparam>
        /// <param name="filePath">The path to read the file from</param>
        /// <returns>An instance of <typeparamref name="T"/> that was parsed from disk</returns>
        T ReadFile<T>(string filePath) where T : new();
    }
}
