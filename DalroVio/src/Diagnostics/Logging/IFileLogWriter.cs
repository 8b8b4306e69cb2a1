namespace DalroVio.Diagnostics.Logging;

/// <summary>
/// Interface for writers that writes messages into a file
/// </summary>
public interface IFileLogWriter : ILogWriter
{
    /// <summary>
    /// Gets the directory path of the log file.
    /// </summary>
    string DirectoryPath { get; }

    /// <summary>
    /// Gets the path of the log file.
    /// </summary>
    string Path { get; }
}
