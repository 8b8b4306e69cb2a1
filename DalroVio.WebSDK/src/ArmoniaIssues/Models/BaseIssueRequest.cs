using Newtonsoft.Json;

namespace DalroVio.WebSDK.ArmoniaIssues.Models;

/// <summary>
/// What every report sent to the issues service carries: the application, its language, build and
/// operating system, and the files attached to the report.
/// </summary>
public abstract class BaseIssueRequest
{
    public string? ApplicationName { get; set; }

    public string? Language { get; set; }

    public string? Build { get; set; }

    public string? OsVersion { get; set; }

    public File[]? Files { get; set; }

    /// <summary>
    /// A file attached to a report: its name and its content (base64).
    /// </summary>
    public class File
    {
        /// <summary>
        /// Reads the file at <paramref name="path"/> into the attachment.
        /// </summary>
        public File(string path)
            : this(Path.GetFileName(path), Convert.ToBase64String(System.IO.File.ReadAllBytes(path)))
        {
        }

        [JsonConstructor]
        public File(string name, string content)
        {
            Name = name;
            Content = content;
        }

        public string Name { get; }

        public string Content { get; }
    }
}
