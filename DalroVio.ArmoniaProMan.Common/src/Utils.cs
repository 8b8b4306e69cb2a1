using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DalroVio.ArmoniaProMan.Common
{
    /// <summary>
    /// File and folder helpers of the settings manager and the models
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Creates a new empty folder under the system's temporary folder and gives its path
        /// </summary>
        public static string GetTemporaryDirectory()
        {
            return DalroVio.IO.Directory.CreateTemporaryDirectory();
        }

        /// <summary>
        /// Copies a folder with all its files and subfolders into <paramref name="destination"/>, creating
        /// it. A missing source folder throws DirectoryNotFoundException; without
        /// <paramref name="overwrite"/> an existing file throws IOException.
        /// </summary>
        public static void DirectoryCopy(string source, string destination, bool overwrite)
        {
            var directory = new DirectoryInfo(source);
            if (!directory.Exists)
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + source);

            Directory.CreateDirectory(destination);

            foreach (var file in directory.GetFiles())
                file.CopyTo(Path.Combine(destination, file.Name), overwrite);

            foreach (var subDirectory in directory.GetDirectories())
                DirectoryCopy(subDirectory.FullName, Path.Combine(destination, subDirectory.Name), overwrite);
        }

        /// <summary>
        /// Names of the files of <paramref name="directory"/> that match <paramref name="searchPattern"/>,
        /// with or without their extension; empty when the folder does not exist
        /// </summary>
        public static List<string> FilesInDir(string directory, string searchPattern, bool withExtension)
        {
            return FilesInDirWithFullPath(directory, searchPattern)
                .Select(f => withExtension ? Path.GetFileName(f) : Path.GetFileNameWithoutExtension(f))
                .ToList();
        }

        /// <summary>
        /// Full paths of the files of <paramref name="directory"/> that match
        /// <paramref name="searchPattern"/>; empty when the folder does not exist
        /// </summary>
        public static List<string> FilesInDirWithFullPath(string directory, string searchPattern)
        {
            if (!Directory.Exists(directory))
                return new List<string>();

            return Directory.GetFiles(directory, searchPattern).OrderBy(f => f).ToList();
        }

        /// <summary>
        /// Names, without extension, of the matching files of the subfolder <paramref name="subDirectory"/>
        /// of <paramref name="root"/>
        /// </summary>
        public static List<string> FilesInSubDir(string root, string subDirectory, string searchPattern)
        {
            return FilesInDir(Path.Combine(root, subDirectory), searchPattern, false);
        }

        /// <summary>
        /// Full paths of the matching files of the subfolder <paramref name="subDirectory"/> of
        /// <paramref name="root"/>
        /// </summary>
        public static List<string> FilesInSubDirWithFullPath(string root, string subDirectory, string searchPattern)
        {
            return FilesInDirWithFullPath(Path.Combine(root, subDirectory), searchPattern);
        }
    }
}
