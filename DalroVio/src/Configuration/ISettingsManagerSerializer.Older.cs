namespace DalroVio.Configuration;

/// <summary>
/// Interface for writing or reading managed settings configuration.
/// </summary>
public interface ISettingsManagerSerializer
{
    /// <summary>
    /// Reads a file and parses it back into a setting
    /// </summary>
    /// <typeparam name="T">Setting serializable object type</typeparam>
    /// <param name="file">The file to read.</param>
    /// <returns>The parsed setting</returns>
    T ReadFile<T>(string file);

    /// <summary>
    /// Writes a setting to file
    /// </summary>
    /// <typeparam name="T">The setting type</typeparam>
    /// <param name="file">The file to parse to where setting will be parsed into.</param>
    /// <param name="data">The data to parse.</param>
    void WriteFile<T>(string file, T data);
}
