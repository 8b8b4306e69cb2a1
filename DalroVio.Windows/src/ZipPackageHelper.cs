using System.IO;
using System.IO.Compression;

namespace DalroVio.Windows
{
    /// <summary>
    /// Packs files into a zip package one at a time and unpacks a package into a folder.
    /// </summary>
    public static class ZipPackageHelper
    {
        /// <summary>
        /// Adds the file to the package under its own file name.
        /// </summary>
        public static void AddFileToZip(string zipPath, string file)
        {
            AddFileToZip(zipPath, file, Path.GetFileName(file));
        }

        /// <summary>
        /// Adds the file to the package under the entry name, creating the package when it does not
        /// exist; an entry of the same name already in the package is replaced.
        /// </summary>
        public static void AddFileToZip(string zipPath, string file, string entryName)
        {
            using (var archive = ZipFile.Open(zipPath, ZipArchiveMode.Update))
            {
                archive.GetEntry(entryName)?.Delete();
                archive.CreateEntryFromFile(file, entryName, CompressionLevel.Optimal);
            }
        }

        /// <summary>
        /// Extracts every entry of the package into the folder (created when missing), overwriting
        /// files of the same name.
        /// </summary>
        public static void Unzip(string zipPath, string folder)
        {
            Directory.CreateDirectory(folder);
            ZipFile.ExtractToDirectory(zipPath, folder, true);
        }
    }
}
